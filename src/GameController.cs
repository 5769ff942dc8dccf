/*
 * Scene controller for gameplay. Initialize subscribes to level-entry and win events, sets up the
 * game view and shows the escape background when the escaped flag is saved; Dispose undoes these
 * steps. The level number delivered with EnterLevel is kept, and OnWin later uses it to choose
 * between a drama dialog and the level-clear dialog. Player status is recorded when the app pauses
 * or quits.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GameController : SceneBaseController<SceneContext>
{
    [SerializeField]
    protected GameView gameView;

    [SerializeField]
    protected Image successEscapeBg;

    private int currentLevelOrder;

    private Sequence moveUpTweener;

    private bool isEscapeFinish;

    public override void Initialize(SceneContext context)
    {
        base.Initialize(context);

        // The handler names passed as strings match the private methods below and must stay
        // identical to the ones removed in Dispose.
        Reg.EventDispatcher.AddEventListener(AppEventType.EnterLevel, "OnEnterLevel", this);
        Reg.EventDispatcher.AddEventListener(AppEventType.Win, "OnWin", this);
        this.gameView.Initialize(isSynopsis: this.sceneContext.BuildName == "Synopsis", messageTracking:this.sceneContext.MessageTracking);
        this.isEscapeFinish = CPlayerPrefs.GetBool("pref_key_escaped", false);
        this.successEscapeBg.gameObject.SetActive(this.isEscapeFinish);
    }

    public override void Dispose()
    {
        this.gameView.Dispose();

        Reg.EventDispatcher.RemoveEventListener(AppEventType.EnterLevel, "OnEnterLevel", this);
        Reg.EventDispatcher.RemoveEventListener(AppEventType.Win, "OnWin", this);
        base.Dispose();
    }

    private void OnEnterLevel(AppEvent<int> evt)
    {
        this.currentLevelOrder = evt.Data;
    }

    /// <summary>
    /// The event's own data is ignored. The level comes from the last EnterLevel event, so that
    /// event must have fired first.
    /// </summary>
    private void OnWin(AppEvent<int> evt)
    {
        Debug.Log("win");
        MessageTracking messageTracking = new MessageTracking(null, null){ Name = "game", Parent = this.sceneContext.MessageTracking };
        int toolId = ObjectManager.GetToolId(this.currentLevelOrder);
        var toolVo = ObjectManager.GetToolVoById(toolId);
        // A drama animation replaces the level-clear dialog only when the level has a tool and its
        // drama tag resolves to a drama.
        if(toolVo != null)
        {
            LevelVO level = GameData.GetLevelInfoById(this.currentLevelOrder);
            var drama = DramaManager.GetDramaVoByTag(level.DramaTag);
            if(drama != null)
            {
                DramaManager.ShowDramaAnimDialog(new DramaContext(this.currentLevelOrder, drama, false, messageTracking));
                return;
            }
        }
        DialogManager.ShowDialog(DialogType.LevelClearDialog, new LevelClearDialogContext(this.currentLevelOrder, GameData.IsLastLevel(this.currentLevelOrder), messageTracking));
        
    }

    protected override void GoBack()
    {
        AdManager.Instance.ShowInterstitial();
        SceneNavigator.GoHome(isFirstEnter: false, transitionType: TransitionType.None);
        UserBehaviorUtil.TrackUserBehavior("game", "back_key", true);
    }

    private void OnApplicationQuit()
    {
        UserBehaviour.Instance.RecordCurrentStatus();
    }

    private void OnApplicationPause(bool pause)
    {
        // Only the transition into pause records status; resuming does nothing.
        if (pause)
        {
            UserBehaviour.Instance.RecordCurrentStatus();
        }
    }
}
