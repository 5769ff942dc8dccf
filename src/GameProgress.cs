using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GameProgress : MonoBehaviour
{
    [SerializeField] private Image todayProgress;

    [SerializeField] private Image overallProgress;

    [SerializeField] private Text todayProgressText;

    [SerializeField] private Text overallProgressText;

    [SerializeField] private Text estimatedTimeText;

    /// <summary>
    /// Whole days left to finish the tunnel, rounded up by SetData.
    /// </summary>
    private float transitTime;

    private string todayProgressStr;
    private string overallProgressStr;
    private string estimatedTimeStr;

    private float peopleImageSizeX;
    /// <summary>
    /// Base Y for the bars' vertical moves in both animations; the bars land 457 and 597 below it.
    /// </summary>
    private float tunnelMovePointY;

    /// <summary>
    /// Call before either animation, since both only display the three strings built here.
    /// </summary>
    public void SetData(ToolVO toolVo)
    {
        var remainLength = ObjectManager.TotalTunnelLength - ObjectManager.CurrentTunnelLength;
        // Ceil rounds up a partial day: 100 left at speed 30 gives 3.33, shown as 4 days.
        transitTime = Mathf.Ceil(remainLength / toolVo.Speed);
        var unit = string.Empty;
        float speed;
        float passedLength;

        // Lengths are stored in inches; levels up to 41 show inches, 42 to 71 feet (divide by 12),
        // and higher levels yards (divide by 36).
        if (GameData.MaxPassedLevel <= 41)
        {
            unit = "inch";
            speed = toolVo.Speed;
            passedLength = ObjectManager.CurrentTunnelLength;
        }
        else if (GameData.MaxPassedLevel <= 71)
        {
            unit = "feet";
            speed = toolVo.Speed / 12;
            passedLength = ObjectManager.CurrentTunnelLength / 12;
        }
        else
        {
            unit = "yard";
            speed = toolVo.Speed / 36;
            passedLength = ObjectManager.CurrentTunnelLength / 36;
        }

        // At speed 50 in the feet range, 50 / 12 = 4.1666 is shown as 4.17.
        speed = (float) System.Math.Round(speed, 2);
        // Whole units only; Math.Round rounds an exact .5 to the nearest even number.
        passedLength = (float) System.Math.Round(passedLength);
        todayProgressStr = string.Format("Today's progress: <color=#3befff>{0}</color> {1}.", speed, unit);
        overallProgressStr = string.Format("Overall progress: <color=#fdd906>{0}</color> {1}.", passedLength, unit);
        estimatedTimeStr = string.Format("Estimated: <color=#b082e9>{0}</color> days complete.", transitTime);
    }

    /// <summary>
    /// Slides in and types out today's bar, then the overall bar, so the steps play one after
    /// another.
    /// </summary>
    public Sequence PlayAppearAnim(TweenCallback callback = null)
    {
        todayProgress.GetComponent<CanvasGroup>().alpha = 1;
        overallProgress.GetComponent<CanvasGroup>().alpha = 1;

        var seq = DOTween.Sequence();
        seq.Append(todayProgress.transform.DOLocalMoveX(8, 0.2f).SetEase(Ease.InQuad));
        // Rich text is on, so the color tags are applied rather than typed out letter by letter.
        seq.Append(todayProgressText.DOText(todayProgressStr, 0.8f, true));
        seq.Append(overallProgress.transform.DOLocalMoveX(8, 0.2f).SetEase(Ease.InQuad));
        seq.Append(overallProgressText.DOText(overallProgressStr, 0.8f, true));
        
        if(callback != null)
            seq.AppendCallback(callback);

        // The two Y moves are joined to this 0.2 s interval, so both run together after the
        // callback.
        seq.AppendInterval(0.2f);
        seq.Join(todayProgress.transform.DOLocalMoveY(tunnelMovePointY - 457, 0.3f));
        seq.Join(overallProgress.transform.DOLocalMoveY(tunnelMovePointY - 597, 0.3f));

        return seq;
    }

    /// <summary>
    /// Text durations are zero, so labels fill instantly; this is the only method that shows the
    /// estimated-days text.
    /// </summary>
    public Sequence PlayDisappearAnim(TweenCallback callback = null)
    {
        todayProgress.GetComponent<CanvasGroup>().alpha = 1;
        overallProgress.GetComponent<CanvasGroup>().alpha = 1;

        var seq = DOTween.Sequence();
        seq.Append(todayProgress.transform.DOLocalMoveX(8, 0.1f).SetEase(Ease.InQuad));
        seq.Join(todayProgressText.DOText(todayProgressStr, 0, true));
        seq.Append(overallProgress.transform.DOLocalMoveX(8, 0.1f).SetEase(Ease.InQuad));
        seq.Join(overallProgressText.DOText(overallProgressStr, 0, true));
        seq.Join(estimatedTimeText.DOText(estimatedTimeStr, 0, true));
        seq.Join(todayProgress.transform.DOLocalMoveY(tunnelMovePointY - 457, 0.1f));
        seq.Join(overallProgress.transform.DOLocalMoveY(tunnelMovePointY - 597, 0.1f));

        // OnComplete runs only after every tween in the sequence has finished.
        if(callback != null)
            seq.OnComplete(callback);

        return seq;
    }
}
