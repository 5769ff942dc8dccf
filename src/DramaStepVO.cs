/// <summary>
/// One parsed drama step: which view child it affects, how, and what follows.
/// </summary>
public class DramaStepVO {
    public string DramaTag;
    public string Name;//开头有$表示需要加入refs，target是refs的value
    public string Target;
    public string Value; //非动画时为true或false，场景内元素的激活状态；动画时为动画片段名
    public bool Animated; //是否是动画，否则是直接激活元素
    public string SkipTo; //跳到另一个Drama
    public bool TriggerComplete;
}
