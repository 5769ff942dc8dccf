/*
 * Carries the arguments of WrongWordAddDiaAnim.AddDiamonds to the dialog's Initialize. The
 * constructor used fixes IsUseCoinCanvasPosition. The one without a position sets it true and
 * leaves TargetPosition at its default. The one with a position stores it and sets it false.
 */
using UnityEngine;

public class WrongWordAddDiaAnimContext:DialogContext
{
    public int Diamonds { get; protected set; }
    
    public bool IsUseCoinCanvasPosition { get; protected set; }
    
    public Vector3 TargetPosition { get; protected set; }
    
    public DG.Tweening.TweenCallback Callback { get; protected set; }
    
    public string SortingLayerName { get; protected set; }

    /// <summary>
    /// from goes to DialogContext's MessageTracking constructor; null leaves From null.
    /// </summary>
    public WrongWordAddDiaAnimContext(int diamonds, DG.Tweening.TweenCallback callback, string sortingLayerName = null, MessageTracking from = null) : base(from)
    {
        Diamonds = diamonds;
        Callback = callback;
        SortingLayerName = sortingLayerName;
        IsUseCoinCanvasPosition = true;
    }

    public WrongWordAddDiaAnimContext(int diamonds, Vector3 targetPosition, DG.Tweening.TweenCallback callback, string sortingLayerName = null, MessageTracking from = null) : base(from)
    {
        Diamonds = diamonds;
        TargetPosition = targetPosition;
        Callback = callback;
        SortingLayerName = sortingLayerName;
        IsUseCoinCanvasPosition = false;
    }
}
