/*
 * The drama dialog of the cell door; DramaDialog plays its steps.
 */
public class OpenDoorAnimDialog : DramaDialog
{
    public override DialogType DialogType
    {
        get { return DialogType.OpenDoorAnimDialog; }
    }
}
