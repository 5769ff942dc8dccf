/// <summary>
/// Drama step with child steps, parsed from a config step's next array.
/// </summary>
public class DramaStepSetVO : DramaStepVO {
    public DramaStepVO[] NextDramas;
}
