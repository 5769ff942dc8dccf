/*
 * Base class for scene drama dialogs. On initialize it can first apply the scene's default drama
 * steps, activates only the escape tool matching the level's tool id and the items found in
 * ObjectManager.CurrentItems, and prepares the progress bar and skip button. Opening plays the
 * context drama's steps: each step finds a child of the view by path and either toggles it or
 * plays an animation, whose completion, counted through a DramaCallback, can start nested steps. A
 * step that triggers completion either jumps to another drama through DramaManager or, after the
 * progress animation, closes this dialog and opens the level clear dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public abstract class DramaDialog : DialogBase<DramaContext> {

    [SerializeField]
    protected GameProgress gameProgress;

    [SerializeField]
    protected Button quickButton;

    [SerializeField]
    private Tool[] escapeTools;

    [SerializeField]
    private Item[] escapeItems;

    protected int currentLevelOrder;
    protected bool ignoreProgress;
    private Sequence progressTweener;
    private bool isPlaying = false;
    private bool isSkipping = false;

    protected DramaDialog() : base() {
    }

    public override void Initialize(DialogContext context) {
        base.Initialize(context);
        this.currentLevelOrder = dialogContext.CurrentLevelOrder;
        this.ignoreProgress = dialogContext.IgnoreProgress;
        // Applies the default drama's steps at once when the drama asks for a reset, before its
        // own steps play on open.
        if (dialogContext.CurrentDrama.ShouldReset) {
            var defaultDrama = DramaManager.GetDefaultDramaVo(dialogContext.CurrentDrama.Scene);
            this.PlayDramas(defaultDrama.Steps);
        }
        var toolId = ObjectManager.GetToolId(this.currentLevelOrder);
        if (!CollectionHelper.IsNullOrEmpty(escapeTools)) {
            foreach (var tool in escapeTools) {
                tool.gameObject.SetActive(toolId == tool.Id);
            }
        }
        if (!CollectionHelper.IsNullOrEmpty(escapeItems)) {
            foreach (var item in escapeItems) {
                item.gameObject.SetActive(ObjectManager.CurrentItems.Exists(x => x.Id == item.Id));
            }
        }
        // The progress bar stays hidden until a completing step reveals it; the skip button is
        // wired only when progress is used.
        gameProgress.gameObject.SetActive(false);
        if (!ignoreProgress) {
            var toolVo = ObjectManager.GetToolVoById(toolId);
            gameProgress.SetData(toolVo);
            
            quickButton.onClick.AddListener(this.OnSkipClicked);
        }
    }

    protected override void WillClose() {
        if (progressTweener != null) {
            progressTweener.Kill();
            progressTweener = null;
        }
        quickButton.onClick.RemoveAllListeners();
        // With isSkipping set, an animation that finishes after closing returns early in
        // OnDramaCompleted and does not open another dialog.
        isSkipping = true;
        base.WillClose();
    }

    protected override void DoOpenAction() {
        // Only the first open action plays the drama; later calls return at once.
        if (isPlaying) {
            return;
        }
        isPlaying = true;

        PlayDramas(dialogContext.CurrentDrama.Steps);
    }

    protected override void DoCloseAction() {
        DidClose();
    }

    private void PlayDramas(params DramaStepVO[] values) {
        for (int i = 0; i < values.Length; ++i) {
            var vo = values[i];
            // Target is a path under the view. A step whose path finds nothing is skipped, along
            // with any completion it would trigger.
            var child = this.viewRectTransform.Find(vo.Target);
            if (null != child) {
                if (vo.Animated) {
                    var animator = child.GetComponent<Animator>();
                    // If no controller asset is found, the animator keeps its current controller.
                    var controller = Resources.Load<RuntimeAnimatorController>(DramaManager.GetAnimControllerAssetName(vo));
                    if (null != controller) {
                        animator.runtimeAnimatorController = controller;
                    }
                    var callback = animator.GetComponent<DramaCallback>();
                    if (null != callback) {
                        // The counter starts at -1, so the first report makes it 0. If every
                        // report passes loops as 2, it goes 0, 1, 2 and completion runs on the
                        // third report.
                        int count = -1;
                        callback.OnDramaStepCompleted = (loops) => {
                            ++count;
                            if (count == loops) {
                                // Detaching the handler keeps completion to a single run, even if
                                // the animation keeps reporting.
                                callback.OnDramaStepCompleted = null;
                                callback = null;
                                // Nested steps start only after this animation completes, while
                                // sibling steps all start together in the loop.
                                var setVo = vo as DramaStepSetVO;
                                if (null != setVo) {
                                    PlayDramas(setVo.NextDramas);
                                }
                                if (vo.TriggerComplete) {
                                    OnDramaCompleted(vo);
                                }
                            }
                        };
                    }
                    child.gameObject.SetActive(true);
                    animator.Play(vo.Value);
                }
                else {
                    // Value must parse as a bool, "true" or "false" in any case; otherwise
                    // bool.Parse throws.
                    child.gameObject.SetActive(bool.Parse(vo.Value));
                    if (vo.TriggerComplete) {
                        OnDramaCompleted(vo);
                    }
                }
            }
        }
    }

    private void OnDramaCompleted(DramaStepVO dramaStepVo) {
        if (isSkipping) {
            return;
        }
        // With no SkipTo the drama ends here: level clear is shown at once when progress is
        // ignored, and otherwise after the progress appear sequence completes.
        if (string.IsNullOrEmpty(dramaStepVo.SkipTo)) {
            if (ignoreProgress) {
                ShowLevelClearDialog();
            }
            else {
                gameProgress.gameObject.SetActive(true);
                this.progressTweener = gameProgress.PlayAppearAnim(() => {
                    quickButton.onClick.RemoveAllListeners();
                });
                this.progressTweener.OnComplete(ShowLevelClearDialog);
            }
        }
        else {
            // Links the tracking so the next drama's context records this dialog's source as its
            // parent.
            var nextFrom = new MessageTracking(null, null) {
                Name = "game",
                Parent = dialogContext.From
            };
            var skipVo = DramaManager.GetDramaVoByTag(dramaStepVo.SkipTo);
            // This dialog is closed from the transition's enter callback, just before the next
            // drama dialog is shown.
            DramaManager.ShowDramaAnimDialog(new DramaContext(this.currentLevelOrder, skipVo, this.ignoreProgress, nextFrom), () => {
                this.Close();
            });
        }
    }

    private void ShowLevelClearDialog() {
        var from = dialogContext.From;
        this.Close();
        LevelClearDialogContext context = new LevelClearDialogContext(this.currentLevelOrder, GameData.IsLastLevel(this.currentLevelOrder), from);
        DialogManager.ShowDialog(global::DialogType.LevelClearDialog, context);
    }

    private void OnSkipClicked() {
        // Killing the tween keeps its OnComplete from opening a second level clear dialog.
        if (progressTweener != null) {
            progressTweener.Kill();
            progressTweener = null;
        }
        quickButton.onClick.RemoveAllListeners();
        isSkipping = true;
        ShowLevelClearDialog();
    }

    public override bool Closable() {
        return false;
    }

    /// <summary>
    /// Returning false makes DialogManager.TryToCloseDialog report escape as unhandled while this
    /// dialog is on top.
    /// </summary>
    public override bool ShouldCloseOnEscape() {
        return false;
    }
}
