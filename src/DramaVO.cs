/// <summary>
/// One parsed drama: its scene, tag, reset flag and ordered steps.
/// </summary>
public class DramaVO {
    public string Scene;
    public string Tag;
    public bool ShouldReset;
    public DramaStepVO[] Steps;
}
