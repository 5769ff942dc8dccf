/*
 * The drama dialog of the prison cell, where the tunnel starts; DramaDialog plays its steps.
 */
public class PrisonAnimDialog : DramaDialog
{
    public override DialogType DialogType
    {
        get { return DialogType.PrisonAnimDialog; }
    }
}
