/// <summary>
/// Carries the level order, the drama to play, and the flag that bypasses the progress bar into a
/// drama dialog; both constructors set all three.
/// </summary>
public class DramaContext : DialogContext {

    public int CurrentLevelOrder {
        get;
        protected set;
    }

    public DramaVO CurrentDrama {
        get;
        protected set;
    }

    public bool IgnoreProgress {
        get;
        protected set;
    }

    public DramaContext(int currentLevelOrder, DramaVO dramaVo, bool ignoreProgress = false, MessageTracking messageTracking = null)
        : base (messageTracking) {
        this.CurrentLevelOrder = currentLevelOrder;
        this.CurrentDrama = dramaVo;
        this.IgnoreProgress = ignoreProgress;
    }

    /// <summary>
    /// Differs only in handing the base context a source string.
    /// </summary>
    public DramaContext(int currentLevelOrder, DramaVO dramaVo, bool ignoreProgress = false, string from = null)
        : base(from) {
        this.CurrentLevelOrder = currentLevelOrder;
        this.CurrentDrama = dramaVo;
        this.IgnoreProgress = ignoreProgress;
    }

}
