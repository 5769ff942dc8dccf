/*
 * Moves its view to the context's positionY, keeping x, and closes on the continue button; closing
 * clears that button's listeners before the step event is sent, so later taps do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 线索区指引：第3关首个错词后，在线索行的高度展示；关闭时通知 GuideOperatingZone 开始“交换”指引（step 1）
/// </summary>
public class ColorGuideDialog : DialogBase<ColorGuideDialogContext>
{
    [SerializeField]
    private Button continueBtn;

    public override DialogType DialogType
    {
        get { return global::DialogType.ColorGuideDialog; }
    }

    public override void Initialize(DialogContext context)
    {
        base.Initialize(context);

        Vector2 pos = this.viewRectTransform.anchoredPosition;
        pos.y = this.dialogContext.positionY;
        this.viewRectTransform.anchoredPosition = pos;
        this.continueBtn.onClick.AddListener(Close);
    }

    protected override void WillClose()
    {
        this.continueBtn.onClick.RemoveAllListeners();
        base.WillClose();
        // This is sent after base.WillClose, as the close animation starts rather than when it
        // ends.
        Reg.EventDispatcher.DispatchEvent<int>(AppEventType.MoveNextGuide, 1);
    }
}
