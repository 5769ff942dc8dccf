/*
 * Shows the final escape dialog. On open it fades in two messages in turn, then after a pause
 * scales up the continue button. Pressing continue stores the escaped flag in preferences, closes
 * this dialog and opens the level clear dialog for the context's level.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class EscapeSuccessDialog : DialogBase<DramaContext> {

    [SerializeField]
    private Button continueButton;

    [SerializeField]
    private CanvasGroup msg1;

    [SerializeField]
    private CanvasGroup msg2;

    public override DialogType DialogType { get { return global::DialogType.EscapeSuccessDialog; } }

    public override void Initialize(DialogContext context) {
        dialogContext = context as DramaContext;
        continueButton.onClick.AddListener(OnContinueClicked);
    }

    protected override void WillClose() {
        base.WillClose();
        continueButton.onClick.RemoveAllListeners();
    }

    private void OnContinueClicked() {
        CPlayerPrefs.SetBool(PrefKeys.PREF_KEY_ESCAPED, true);
        this.Close();
        var from = dialogContext.From;
        LevelClearDialogContext context = new LevelClearDialogContext(dialogContext.CurrentLevelOrder, GameData.IsLastLevel(dialogContext.CurrentLevelOrder), from);
        DialogManager.ShowDialog(global::DialogType.LevelClearDialog, context);
    }

    protected override void DoOpenAction() {
        // The sequence runs 3.8 seconds in all: a 0.5 s fade, a 0.3 s pause, a 0.5 s fade, a 2 s
        // pause, then a 0.5 s button scale.
        var sequence = DOTween.Sequence();
        sequence.Append(msg1.DOFade(1f, 0.5f));
        sequence.AppendInterval(0.3f);
        sequence.Append(msg2.DOFade(1f, 0.5f));
        sequence.AppendInterval(2f);
        sequence.Append(continueButton.transform.DOScale(1f, 0.5f));
    }
}
