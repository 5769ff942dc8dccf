/*
 * Moves between scenes with an optional transition. GoHome and GoGame build a SceneContext and
 * call GotoScene, which disposes the current controller and starts LoadSceneAsync on the single
 * instance set in Awake. When the transition's enter finishes, guides and dialogs are cleared and
 * the scene loads. The coroutine waits for the new controller to register through ChangeScene,
 * initializes it, then plays the transition's exit, whose callback destroys the transition and
 * clears IsInTransition.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneNavigator : MonoBehaviour
{
    public static bool IsInTransition { get; private set; }

    private static SceneBaseController currentScene;

    private static SceneNavigator instance;

    private TransitionBase currentTransition;

    private void Awake()
    {
        instance = this;
    }

    public static void GoHome(bool isFirstEnter = false, TransitionType transitionType = TransitionType.None, MessageTracking messageTracking = null)
    {

        SceneContext context = new SceneContext("main", "Home", messageTracking);//游戏中的主界面
        // The transition is used only once all guides are completed; otherwise the switch is
        // immediate.
        GotoScene(context, GuideManager.IsAllGuidesCompleted ? transitionType : TransitionType.None);
    }

    public static void GoGame(TransitionType transitionType = TransitionType.None, MessageTracking messageTracking = null)
    {
        // The Synopsis branch uses the requested transition regardless of guide progress.
        if (ObjectManager.IsUnlockingObjectAtLevel(GameData.CurrentLevel)
            || UserStrategy.ShouldShowEscapeAnim())
        {
            var context = new SceneContext("main", "Synopsis", messageTracking);
            GotoScene(context, transitionType);
        }
        else
        {
            //关卡界面
            var context = new SceneContext("main", "Main", messageTracking);
            GotoScene(context, GuideManager.IsAllGuidesCompleted ? transitionType : TransitionType.None);
        }
    }

    private static void GotoScene(SceneContext context, TransitionType transitionType = TransitionType.None)
    {
        if (null != currentScene)
        {
            currentScene.Dispose();
            // Clearing this makes the WaitUntil in DoLoadActionAsync wait for the new scene's
            // controller instead of passing at once.
            currentScene = null;
        }
        instance.LoadSceneAsync(context, transitionType);
    }

    private void LoadSceneAsync(SceneContext context, TransitionType transitionType)
    {
        IsInTransition = true;

        // The prefab is loaded by enum name, so TransitionType.None looks for Transitions/None.
        // With no such prefab, the load starts right away.
        TransitionBase transPrefab = Resources.Load<TransitionBase>(string.Format("Transitions/{0}", transitionType));

        if (transPrefab != null)
        {
            currentTransition = Instantiate<TransitionBase>(transPrefab);
            // Kept across the scene load so the transition can cover the switch and play its exit
            // afterwards.
            DontDestroyOnLoad(currentTransition.gameObject);
            currentTransition.OnEnterDidFinish += (TransitionType transType) =>
            {
                OnTransitionEnterDidFinish(context);
            };
            currentTransition.OnExitDidFinish += OnTransitionExit;

            currentTransition.OnEnter();
        }
        else
        {
            OnTransitionEnterDidFinish(context);
        }
    }

    private void OnTransitionEnterDidFinish(SceneContext context)
    {
        GuideManager.Clear();
        DialogManager.Clear();
        StartCoroutine(DoLoadActionAsync(context));
    }

    private void OnTransitionExit(TransitionType transitionType)
    {
        if (null != currentTransition)
        {
            var trans = currentTransition;
            currentTransition = null;
            trans.DestroySelf();
        }
        IsInTransition = false;
    }

    private IEnumerator DoLoadActionAsync(SceneContext context)
    {
        AsyncOperation operation = SceneManager.LoadSceneAsync(context.BuildName);
        operation.allowSceneActivation = true;
        yield return new WaitUntil(() => null != currentScene);
        currentScene.Initialize(context);
        if (null != currentTransition)
        {
            currentTransition.OnExit();
        }
        else
        {
            // Without a transition there is no exit callback, so the flag is cleared here.
            IsInTransition = false;
        }
        yield break;
    }

    public static void ChangeScene(SceneBaseController scene)
    {
        currentScene = scene;
    }
}
