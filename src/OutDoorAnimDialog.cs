/*
 * The drama dialog of the prison yard; DramaDialog plays its steps.
 */
public class OutDoorAnimDialog : DramaDialog
{
    public override DialogType DialogType
    {
        get { return DialogType.OutDoorAnimDialog; }
    }
}
