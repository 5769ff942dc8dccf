/*
 * Runs one word-guessing puzzle screen: it builds each level from GameData, collects clicked
 * letters into an answer, and grades a full answer as correct, wrong or not in the word list.
 * Initialize must run first, because it sets up the child zones, registers the event handlers and
 * calls EnterLevel; Dispose undoes this. Input flows from OnLetterClicked into inputAnswer and,
 * after a short timer, into HandleUserAnswer, which colors each letter of a wrong word green,
 * yellow or gray, rewards new wrong guesses and reports wins. Two flags gate this flow: _freeze
 * blocks letter input during animations and hints, and _isHandlingInput stops a full answer from
 * being graded twice. Hints, shuffle, backspace, free-coin ads and the lucky spin button are
 * driven by the same event handlers.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;
using Random = System.Random;


public class GameView : MonoBehaviour
{
    [SerializeField] protected CanvasGroup bgCanvasGroup;
    [SerializeField] protected RectTransform contentTransform;
    [SerializeField] protected ExtraWordsZone extraWordsZone;
    [SerializeField] protected WordPreviewer wordPreviewer;
    [SerializeField] protected OperatingZone operatingZone;
    [SerializeField] protected GuideOperatingZone guideOperatingZone2;
    [SerializeField] protected GameHUD hud;
    [SerializeField] protected RectTransform wordPreviewerContainer;
    [SerializeField] protected WordOperationGuide operationGuide;
    [SerializeField] protected WordOperationAnswerGuide operationAnswerGuide;
    /// <summary>
    /// Static, so it is shared by every GameView and survives scene reloads; the first-operation
    /// report is sent at most once while it keeps its value.
    /// </summary>
    private static bool isFirstOperation = true;

    private bool isFreeCoinRewarded;
    protected LevelVO currentLevelVo;
    protected int currentLevelOrder;
    protected LevelProgressInfo progressInfo;
    protected AnswerInfo inputAnswer;
    /// <summary>
    /// While true, OnLetterClicked ignores clicks; it is set during the synopsis intro, after the
    /// last slot fills and while a hint is revealed.
    /// </summary>
    private bool _freeze;
    /// <summary>
    /// Stops HandleUserAnswer from grading twice; only the wrong and illegal animation callbacks
    /// and EnterLevel clear it.
    /// </summary>
    private bool _isHandlingInput;
    private int currentLevelWrongNum;
    /// <summary>
    /// Failed-guess count at which the lucky spin button appears; it starts at 5 to 7 per level and
    /// is raised in CheckShowLucky.
    /// </summary>
    private int luckySpinShowCondition;

    /// <summary>
    /// Captured once in Initialize so Setup works from the same base size on every level.
    /// </summary>
    private Vector2 originalWordPreviewerSize;

    private bool isSynopsis;
    private MessageTracking messageTracking;

    public void Initialize(bool isSynopsis, MessageTracking messageTracking)
    {
        this.isSynopsis = isSynopsis;
        this.messageTracking = messageTracking;
        originalWordPreviewerSize = wordPreviewer.MyTransform.sizeDelta;

        // 清空输入内容
        inputAnswer = new AnswerInfo(false);

        // 初始化线索区，谜面区，游戏按钮，HUD
        extraWordsZone.Initialize();
        wordPreviewer.Initialize();
        operatingZone.Initialize();
        hud.Initialize();
        guideOperatingZone2.Initialize();

        // 绑定事件
        RegEvents();

        // 初始化/恢复 当前关卡
        EnterLevel();
    }

    /// <summary>
    /// Counterpart to Initialize: unregisters every handler added in RegEvents, then disposes the
    /// guides and zones.
    /// </summary>
    public void Dispose()
    {
        // 取消事件
        RemoveEvents();
        operationGuide.Dispose();
        operationAnswerGuide.Dispose();
        guideOperatingZone2.Dispose();
        extraWordsZone.Dispose();
        wordPreviewer.Dispose();
        operatingZone.Dispose();
        hud.Dispose();
    }

    private void Setup()
    {
        var wordPreviewerTransform = wordPreviewer.MyTransform;
        var extraWordsTransform = extraWordsZone.MyTransform;
        var size = originalWordPreviewerSize;
        var count = GameData.LevelProgressInfo.LengthOfAnswer;
        var spaceWidth = 10f;
        var width = (size.x - (count - 1) * spaceWidth) / count;
        width = Mathf.Min(size.y, width);
        size.y = width;

        // Puts the clue zone just above the previewer container with a 10-unit gap, e.g. previewer
        // y 100, container height 200, clue height 80 gives 100 + 100 + 40 + 10 = 250.
        var p = extraWordsTransform.anchoredPosition;
        p.y = wordPreviewerTransform.anchoredPosition.y + wordPreviewerContainer.sizeDelta.y * 0.5f + extraWordsTransform.sizeDelta.y * 0.5f + 10;
        extraWordsTransform.anchoredPosition = p;
    }

    /// <summary>
    /// Handlers are named by string together with this instance, so each entry needs a matching
    /// RemoveEventListener call in RemoveEvents.
    /// </summary>
    private void RegEvents()
    {
        /**
         * 谜题区事件
         */
        Reg.EventDispatcher.AddEventListener(AppEventType.ClickLetter, "OnLetterClicked", this);
        Reg.EventDispatcher.AddEventListener(AppEventType.ClickShuffle, "OnShuffleClicked", this);
        Reg.EventDispatcher.AddEventListener(AppEventType.ClickHint, "OnHintClicked", this);
        /**
         * 单词展示区事件
         */
        Reg.EventDispatcher.AddEventListener(AppEventType.LetterBackSpace, "OnLetterBackSpace", this);
        /**
         * 获胜页面事件
         */
        Reg.EventDispatcher.AddEventListener(AppEventType.NextLevelClick, "OnGotoNextLevel", this);
        /**
         * 免费钻石获取事件
         */
        Reg.EventDispatcher.AddEventListener(AppEventType.ClickFreeHint, "OnFreeHintClicked", this);
        Reg.EventDispatcher.AddEventListener(AppEventType.UseHintFree, "OnUseHintFree", this);
        Reg.EventDispatcher.AddEventListener(AppEventType.DialogOpened, "OnDialogOpened", this);
        Reg.EventDispatcher.AddEventListener(AppEventType.DialogCleared, "OnDialogCleared", this);
        Reg.EventDispatcher.AddEventListener(AppEventType.FreeHintLoaded, "OnFreeHintLoaded", this);
        Reg.EventDispatcher.AddEventListener(AppEventType.FreeHintRewarded, "OnFreeHintRewarded", this);
        Reg.EventDispatcher.AddEventListener(AppEventType.FreeHintClosed, "OnFreeHintClosed", this);
    }

    /// <summary>
    /// Mirror of RegEvents; event type, handler name and target must match for each listener to be
    /// removed.
    /// </summary>
    private void RemoveEvents()
    {
        /**
         * 谜题区事件
         */
        Reg.EventDispatcher.RemoveEventListener(AppEventType.ClickLetter, "OnLetterClicked", this);
        Reg.EventDispatcher.RemoveEventListener(AppEventType.ClickShuffle, "OnShuffleClicked", this);
        Reg.EventDispatcher.RemoveEventListener(AppEventType.ClickHint, "OnHintClicked", this);
        /**
         * 单词展示区事件
         */
        Reg.EventDispatcher.RemoveEventListener(AppEventType.LetterBackSpace, "OnLetterBackSpace", this);
        /**
         * 获胜页面事件
         */
        Reg.EventDispatcher.RemoveEventListener(AppEventType.NextLevelClick, "OnGotoNextLevel", this);
        /**
         * 免费钻石获取事件
         */
        Reg.EventDispatcher.RemoveEventListener(AppEventType.ClickFreeHint, "OnFreeHintClicked", this);
        Reg.EventDispatcher.RemoveEventListener(AppEventType.UseHintFree, "OnUseHintFree", this);
        Reg.EventDispatcher.RemoveEventListener(AppEventType.DialogOpened, "OnDialogOpened", this);
        Reg.EventDispatcher.RemoveEventListener(AppEventType.DialogCleared, "OnDialogCleared", this);
        Reg.EventDispatcher.RemoveEventListener(AppEventType.FreeHintLoaded, "OnFreeHintLoaded", this);
        Reg.EventDispatcher.RemoveEventListener(AppEventType.FreeHintRewarded, "OnFreeHintRewarded", this);
        Reg.EventDispatcher.RemoveEventListener(AppEventType.FreeHintClosed, "OnFreeHintClosed", this);
    }

    /// <summary>
    /// Resets all per-level state and rebuilds every zone for GameData's current level; it is
    /// called from Initialize and again from OnGotoNextLevel when the next level stays in this
    /// view.
    /// </summary>
    private void EnterLevel()
    {
        // 免费钻石获取状态初始化
        isFreeCoinRewarded = false;
        // Unity's integer Random.Range excludes its upper bound, so the first lucky spin threshold
        // is 5, 6 or 7 failed guesses.
        luckySpinShowCondition = UnityEngine.Random.Range(5, 8);
        currentLevelWrongNum = 0;

        // 1. 更新关卡标题与序号
        currentLevelOrder = GameData.CurrentLevel;

        // 2. 计算显示当前关卡数据：包括：谜底、线索和要显示的字母
        currentLevelVo = GameData.CurrentLevelVo;
        progressInfo = GameData.LevelProgressInfo;
        // Saved progress is kept unless it names a different answer, compared ignoring case; an
        // empty saved answer counts as matching.
        if (!string.IsNullOrEmpty(progressInfo.Answer) && !StringUtil.IsEqualToIgnoreCase(progressInfo.Answer, currentLevelVo.Answer))
        {
            // 发现用户已有进度与关卡数据不一致，则重新以新数据构造用户进度
            progressInfo = LevelProgressInfo.GenerateInfo(currentLevelOrder, currentLevelVo);
        }

        // 3. 清空上一个关卡的数据
        inputAnswer.Clear();

        // 4. 重置进度条
        hud.SetData(currentLevelOrder); //显示关卡

        // 5. 初始化与当前关卡匹配的谜题区cells
        operatingZone.SetInfo(progressInfo, !isSynopsis);
        operatingZone.gameObject.SetActive(true);

        // 6. 初始化线索显示
        extraWordsZone.SetInfo(progressInfo);

        // 7. 初始化单词展示区
        wordPreviewer.SetInfo(progressInfo);

        // On guide levels backspace is disabled and the operating-zone guide is prepared; the
        // guide itself starts later in OnAllReady.
        bool isGuideInOperationZone = UserStrategy.IsGuideInOperationZone(currentLevelOrder);
        if (isGuideInOperationZone)
        {
            wordPreviewer.SetEnableBackSpace(false);
            guideOperatingZone2.SetInfo(progressInfo);
        }
        else
        {
            // 9. 设置返回按钮
            wordPreviewer.SetEnableBackSpace(true);
        }

        // 10. 按照新关卡的数据更新界面布局
        Setup();

        // 11. 释放冻结
        _isHandlingInput = false;

        // 12. 配置当前关卡 Hint
        operationGuide.IsActive = UserStrategy.ShouldShowHintBtn(currentLevelOrder);

        // 13. 配置操作 guide
        operationAnswerGuide.Reset();

        // Listeners get this before any intro animation; LevelIsReady follows in OnAllReady once
        // input is open.
        Reg.EventDispatcher.DispatchEvent(AppEventType.EnterLevel, currentLevelOrder);

        // In synopsis mode input stays frozen while the background fades in and the content and
        // nav bar slide from off-screen to y 0; OnAllReady runs only after the 0.8-second slide
        // ends.
        if (isSynopsis)
        {
            _freeze = true;
            bgCanvasGroup.alpha = 0;
            bgCanvasGroup.gameObject.SetActive(true);

            var contentPosition = contentTransform.anchoredPosition;
            contentPosition.y = Reg.ScreenSize.y;
            contentTransform.anchoredPosition = contentPosition;

            var navBarPosition = hud.navBarTransform.anchoredPosition;
            navBarPosition.y = hud.navBarTransform.sizeDelta.y;
            hud.navBarTransform.anchoredPosition = navBarPosition;

            // Puzzle
            var seq = DOTween.Sequence();
            seq.Append(bgCanvasGroup.DOFade(1, 0.3f));
            seq.Join(contentTransform.DOAnchorPosY(0, 0.8f).SetEase(Ease.InOutCirc));
            seq.Join(hud.navBarTransform.DOAnchorPosY(0, 0.8f).SetEase(Ease.InOutCirc));
            seq.OnComplete(() =>
            {
                hud.StartAnimation(true);
                OnAllReady(isGuideInOperationZone);
            });
        }
        else
        {
            // Without synopsis there is no intro, so the level opens for input at once.
            bgCanvasGroup.gameObject.SetActive(false);

            hud.StartAnimation(true);
            OnAllReady(isGuideInOperationZone);
        }
    }

    /// <summary>
    /// Last step of entering a level: it unfreezes input, starts the guides and the rate prompt,
    /// and reports the level entry.
    /// </summary>
    private void OnAllReady(bool isGuideInOperationZone)
    {
        _freeze = false;

        if (isGuideInOperationZone)
        {
            // The operating-zone guide starts half a second later and points at operatingZone's
            // letter boxes.
            Timer.Schedule(0.5f, () =>
            {
                guideOperatingZone2.StartGuide(operatingZone.letterBoxes);
            }, this);
        }

        GuideManager.TriggerGuide();

        Reg.EventDispatcher.DispatchEvent(AppEventType.LevelIsReady, currentLevelOrder);
        TryShowRateUs();

        LoadAd();

        // 埋点
        string levelName = GameData.GetLevelName(currentLevelOrder);
        Reg.PlatformAPI.ReportRealTimeEvent("level_enter", levelName, String.Empty);
        UserBehaviorUtil.TrackUserBehavior("game", "level_enter", levelName);
    }

    private void TryShowRateUs()
    {
        if (!UserStrategy.IsShowRateUs(currentLevelOrder))
        {
            return;
        }

        // A missing is_guide_rateus preference counts as true; the same key is handed to the
        // dialog context.
        if (!CPlayerPrefs.GetBool("is_guide_rateus", true)) {
            return;
        }
        // The prompt appears one second after the level is ready, with the STACK show option.
        Timer.Schedule(1.0f, () =>
        {
            var context = new RateUsDialogContext("is_guide_rateus");
            DialogManager.ShowDialog(DialogType.RateUsDialog, context, DialogShowOption.STACK);
        }, this);
    }

    private void LoadAd()
    {
    }

    private UserAnswerState CheckUserAnswer(AnswerInfo userAnswer, string correctAnswer)
    {
        return CheckUserAnswer(userAnswer.Value, correctAnswer);
    }
    
    /// <summary>
    /// The dictionary check runs first, so a word outside the list never consumes a level's dynamic
    /// answer.
    /// </summary>
    private UserAnswerState CheckUserAnswer(string userAnswer, string correctAnswer)
    {
        var result = new UserAnswerState {Word = userAnswer};
        var dictionary = GameData.WordListVO;
        if (!dictionary.Words.Contains(userAnswer))
        {
            result.WordState = WordState.ILLEGAL_WORD;
            return result;
        }

        if (UserStrategy.IsDynamicAnswer(currentLevelOrder))
        {
            // On dynamic levels the target for this guess comes from UserStrategy instead of the
            // level answer, and the dynamic state is marked done.
            correctAnswer = UserStrategy.GetDynamicAnswer(currentLevelOrder, userAnswer);
            UserStrategy.DoneDynamicAnswer(currentLevelOrder);
        }

        // string.Equals is ordinal and case-sensitive.
        if (userAnswer.Equals(correctAnswer))
        {
            result.WordState = WordState.CORRECT_ANSWER;
            return result;
        }

        result.WordState = WordState.WRONG_ANSWER;
        CheckUserAnswerChar(userAnswer, correctAnswer, result);
        return result;
    }

    /// <summary>
    /// Colors each position green (right place), yellow (in the answer elsewhere) or gray, and
    /// passes gray letters to the operating zone. It indexes correctAnswer by userAnswer's
    /// positions, so both strings must have the same length.
    /// </summary>
    private void CheckUserAnswerChar(string userAnswer, string correctAnswer, UserAnswerState result)
    {
        // 对答案中重复字母做处理。对使用次数大于答案中含有该字母的次数的字母(完全匹配部分)作统一处理。
        var userInputCharList = userAnswer.GroupBy(x => x)
            .Where(c => c.Count() > 1).Select(y => y.Key).ToList();

        // The first pass handles letters typed more than once whose typed count is at least their
        // count in the answer, so surplus copies turn gray instead of all turning yellow.
        var allCorrectLetter = new List<char>();
        foreach (var letter in userInputCharList)
        {
            var userInputLetterCount = userAnswer.Count(c => c == letter);
            var correctAnswerLetterCount = correctAnswer.Count(c => c == letter);
            if (userInputLetterCount >= correctAnswerLetterCount)
            {
                var inputCorrectLetterIndexs = Enumerable.Range(0, userAnswer.Count())
                    .Where(k => userAnswer[k] == letter).ToList();
                
                var allAnswerLetterIndexs = Enumerable.Range(0, userAnswer.Count())
                    .Where(k => correctAnswer[k] == letter).ToList();

                // This expression reduces to the typed positions that are also answer positions,
                // that is, the exact matches.
                var perfectMatchIndexs = inputCorrectLetterIndexs
                    .Except(inputCorrectLetterIndexs
                        .Except(inputCorrectLetterIndexs.Intersect(allAnswerLetterIndexs))).ToList();

                foreach (var k in perfectMatchIndexs)
                {
                    result.PutCharState(k, ColorState.GREEN);
                }

                // Yellows left equal the answer copies not matched exactly. Example: answer APPLE,
                // guess PAPPY has P at 0, 2 and 3, and the answer has P at 1 and 2; position 2 is
                // green, one yellow remains, so 0 is yellow and 3 gray.
                var yellowCount = allAnswerLetterIndexs.Count() - perfectMatchIndexs.Count();
                foreach (var k in inputCorrectLetterIndexs.Except(allAnswerLetterIndexs))
                {
                    if (yellowCount > 0)
                    {
                        result.PutCharState(k, ColorState.YELLOW);
                        yellowCount--;
                    }
                    else
                    {
                        result.PutCharState(k, ColorState.GRAY);
                    }
                }
                // Marked as handled so that the second pass skips every position of this letter.
                allCorrectLetter.Add(letter);
            }
        }

        string uselessLetters = string.Empty;
        for (int i = 0; i < userAnswer.Length; i++)
        {
            // A handled letter absent from the answer was already set to gray above; it is added
            // to the useless letters once per typed copy.
            if (allCorrectLetter.Contains(userAnswer[i]))
            {
                if (!correctAnswer.Contains(userAnswer[i]))
                {
                    uselessLetters += userAnswer[i];
                }

                continue;
            }

            // Remaining letters are colored one position at a time; in APPLE against PAPPY, A at 1
            // is yellow and Y at 4 is gray and useless.
            if (userAnswer[i] == correctAnswer[i])
            {
                result.PutCharState(i, ColorState.GREEN);
            }
            else if (correctAnswer.Contains(userAnswer[i].ToString()))
            {
                result.PutCharState(i, ColorState.YELLOW);
            }
            else
            {
                result.PutCharState(i, ColorState.GRAY);
                uselessLetters += userAnswer[i];
            }
        }

        if (!string.IsNullOrEmpty(uselessLetters))
        {
            operatingZone.SetUselessLetters(uselessLetters);
        }
    }

    /// <summary>
    /// Appends a clicked letter until the answer length is reached; the full answer is graded 0.1 s
    /// later with input frozen.
    /// </summary>
    private void OnLetterClicked(AppEvent<LetterInfo> evt)
    {
        // This runs before the freeze check, so even a click ignored during an animation counts as
        // the first operation.
        if (isFirstOperation)
        {
            isFirstOperation = false;
            Reg.PlatformAPI.ReportFirstOperationFromNtf();
        }

        if (_freeze)
        {
            return;
        }

        if (inputAnswer.NumLetters >= currentLevelVo.Answer.Length)
        {
            return;
        }

        var info = evt.Data;
        inputAnswer.AddLetters(info);
        wordPreviewer.Append(info);

        // Freezing here keeps further clicks from landing between filling the last slot and the
        // scheduled grading.
        if (inputAnswer.NumLetters == currentLevelVo.Answer.Length)
        {
            _freeze = true;
            operatingZone.LetterBoxCloseClicked();
            Timer.Schedule(0.1f, HandleUserAnswer, this);
        }
    }

    /// <summary>
    /// Grades the typed answer and routes it to the matching handler; wrong and illegal words also
    /// count toward the lucky spin.
    /// </summary>
    private void HandleUserAnswer()
    {
        // A correct answer leaves this flag set until the next EnterLevel, so any further
        // scheduled call is dropped.
        if (_isHandlingInput)
        {
            return;
        }

        _isHandlingInput = true;

        var answerState = CheckUserAnswer(inputAnswer, currentLevelVo.Answer);
        switch (answerState.WordState)
        {
            case WordState.CORRECT_ANSWER:
                HandleCorrectAnswerWord(answerState);
                break;

            case WordState.WRONG_ANSWER:
                HandleWrongAnswerWord(answerState);
                CheckShowLucky();
                break;

            case WordState.ILLEGAL_WORD:
                HandleIllegalWord();
                SoundHelper.Illegal();
                CheckShowLucky();
                break;
        }
    }

    /// <summary>
    /// Counts failed guesses on the level and decides when to call the rewarded-ad check and when
    /// to show the lucky spin button.
    /// </summary>
    private void CheckShowLucky()
    {
        // 累计关卡错误总数
        currentLevelWrongNum++;

        // Both the ad call and the button require fewer than 300 diamonds.
        var showLuckySpin = CurrencyManager.DiamondCount < 300;

        // 在玩到luckySpinShowCondition - 3 时， 如果玩家钻石少于300， 开始加载广告
        if (currentLevelWrongNum == luckySpinShowCondition - 3 && showLuckySpin)
        {
            AdManager.Instance.isloadreward();
        }

        // 如果错误次数达到了luckySpinShowCondition,显示LuckySpinBtn
        if (currentLevelWrongNum >= luckySpinShowCondition && currentLevelOrder > 3 && showLuckySpin)
        {
            hud.ShowLuckySpinButton();
            // The count resets only when the button shows; on levels 1 to 3, or with 300 or more
            // diamonds, it keeps rising.
            currentLevelWrongNum = 0;

            // 设置新的展示基数
            var floor = ((luckySpinShowCondition - 1) / 10 + 1) * 10 + 1;
            var ceiling = floor + 10;
            luckySpinShowCondition = UnityEngine.Random.Range(floor, ceiling);
        }
    }

    /// <summary>
    /// Saves the solved answer first; after the previewer's success animation it records the win,
    /// reports analytics and dispatches Win. Input stays frozen until the next EnterLevel.
    /// </summary>
    private void HandleCorrectAnswerWord(UserAnswerState answerState)
    {
        progressInfo.AddUserAnswer(answerState);
        GameData.SaveProgress();

        operationGuide.IsActive = false;
        guideOperatingZone2.Clear();

        SoundHelper.CorrectWord();
        wordPreviewer.PlayCorrectAnswerAnim(() =>
        {
            // 播放"赢了"音效
            SoundHelper.Win();

            OnGameOverAnaly();
            GameData.Win(currentLevelOrder);

            operationAnswerGuide.Dispose();
            hud.StartAnimation(false);

            // In synopsis mode Win waits until the content slides back up and the background
            // fades, reversing the intro in EnterLevel.
            if (isSynopsis)
            {
                // Puzzle
                var seq = DOTween.Sequence();
                seq.AppendCallback(() =>
                {
                    hud.StartAnimation(false);
                });
                seq.Join(contentTransform.DOAnchorPosY(Reg.ScreenSize.y, 0.5f).SetEase(Ease.InCirc));
                seq.Join(hud.navBarTransform.DOAnchorPosY(hud.navBarTransform.sizeDelta.y, 0.25f).SetEase(Ease.InCirc));
                seq.Join(bgCanvasGroup.DOFade(0, 0.3f));
                seq.OnComplete(() =>
                {
                    Reg.EventDispatcher.DispatchEvent(AppEventType.Win, currentLevelOrder);
                });
            }
            else
            {
                Reg.EventDispatcher.DispatchEvent(AppEventType.Win, currentLevelOrder);
            }
        });
    }

    /// <summary>
    /// Reports the level's illegal, wrong and hint counts to two analytics channels, then resets
    /// UserBehaviour, so all reads must come before Reset.
    /// </summary>
    void OnGameOverAnaly()
    {
        //  ntf 埋点 
        string labels = string.Format("{0}@{1}@{2}", UserBehaviour.Instance.GetIllegalCount(currentLevelOrder),
            UserBehaviour.Instance.GetWrongCount(currentLevelOrder),
            UserBehaviour.Instance.GetUseHintCount(currentLevelOrder));
        // The labels follow the illegal@wrong@hint format, e.g. 2@3@1.
        Reg.PlatformAPI.ReportRealTimeEvent("level_finish", GameData.GetLevelName(currentLevelOrder), labels);
        // firebase 埋点
        JSONObject extra = new JSONObject();
        extra.Add("level_name", GameData.GetLevelName(currentLevelOrder));
        extra.Add("illegal", UserBehaviour.Instance.GetIllegalCount(currentLevelOrder));
        extra.Add("wrong", UserBehaviour.Instance.GetWrongCount(currentLevelOrder));
        extra.Add("use_hint_count", UserBehaviour.Instance.GetUseHintCount(currentLevelOrder));
        FirebaseAnalyticsUtil.SendEvent(FireBaseEventName.EVENT_LEVEL_FINISH, extra.ToString());
        UserBehaviour.Instance.Reset();
    }

    /// <summary>
    /// Stores a new wrong guess and pays one diamond for it past level 12, then clears the typing;
    /// after the wrong-word animation it shows the guess in the clue zone and reopens input.
    /// </summary>
    private void HandleWrongAnswerWord(UserAnswerState answerState)
    {
        // A repeated guess is neither stored again nor rewarded.
        if (!progressInfo.Contains(answerState.Word))
        {
            progressInfo.AddUserAnswer(answerState);
        
            //非新手保护关卡才会有奖励
            if (currentLevelOrder > 12) {
                WrongWordAddDiaAnim.AddDiamonds(1, hud.GetCoinImagePosition());
            }
        }

        // Progress is saved even when the guess was a repeat.
        GameData.SaveProgress();

        // 清除历史操作
        inputAnswer.Clear();

        wordPreviewer.PlayWrongAnswerAnim(() =>
        {
            extraWordsZone.AppendAnswer(answerState);
            // Input reopens only once the animation ends; the typed answer was already cleared
            // above.
            _freeze = false;
            operatingZone.LetterBoxOpenClicked();
            _isHandlingInput = false;

            SoundHelper.DialogAppear();

            // At most one guide is shown, and the color dialog, placed at the clue zone's height,
            // takes precedence over the color-click guide.
            if (UserStrategy.ShouldShowCluesAreaGuide(currentLevelOrder, answerState))
            {
                Timer.Schedule(0.3f, () =>
                {
                    var context = new ColorGuideDialogContext()
                    {
                        positionY = extraWordsZone.MyTransform.anchoredPosition.y
                    };
                    DialogManager.ShowDialog(DialogType.ColorGuideDialog, context, DialogShowOption.STACK);
                }, this);
            }
            else if (UserStrategy.ShouldShowColorClickGuide(currentLevelOrder))
            {
                guideOperatingZone2.StartColorClickGuide();
            }
        });
        // These run at once, not after the animation.
        UserBehaviour.Instance.RecordWrongLevel(currentLevelOrder);
        hud.ResetHintShakeAnim();
    }

    /// <summary>
    /// Illegal words are not stored in progress; typing is cleared and input reopens after the
    /// illegal-word animation, while haptic feedback and the clue dialog fire immediately.
    /// </summary>
    private void HandleIllegalWord()
    {
        // 清除历史操作
        inputAnswer.Clear();

        wordPreviewer.PlayIllegalWordAnim(() =>
        {
            _freeze = false;
            operatingZone.LetterBoxOpenClicked();
            _isHandlingInput = false;
        });
        Reg.PlatformAPI.PerformHapticFeedback();

        var context = new ClueDialogContext("Not a legal word!");
        DialogManager.ShowDialog(DialogType.Clue, context, DialogShowOption.STACK);
        UserBehaviour.Instance.RecordIllegalLevel(currentLevelOrder);
    }

    /// <summary>
    /// The operation guide pauses while a dialog is open and resumes when DialogCleared is raised.
    /// </summary>
    private void OnDialogOpened(AppEvent<DialogType> evt)
    {
        operationGuide.IsPaused = true;
    }

    private void OnDialogCleared(AppEvent evt)
    {
        operationGuide.IsPaused = false;
    }

    /**
     * 随机
     */
    private void OnShuffleClicked(AppEvent evt)
    {
        if (operatingZone != null)
        {
            operatingZone.Shuffle();
        }

        Reg.PlatformAPI.ReportEvent("game_page", "shuffle", currentLevelOrder.ToString());
        UserBehaviorUtil.TrackUserBehavior("game", "shuffle", true);
    }

    /**
     * 提示
     */
    private void OnUseHintFree(AppEvent evt)
    {
        // Free hints skip the diamond cost; this path and the paid one both stop once the hint
        // count reaches the answer length.
        if (progressInfo.HintLetter.Length < progressInfo.LengthOfAnswer)
        {
            DisplayHint();
        }
    }

    /// <summary>
    /// A paid hint costs 60 diamonds; without enough diamonds the shop dialog opens and nothing is
    /// revealed.
    /// </summary>
    private void OnHintClicked(AppEvent<Vector3> evt)
    {
        if (progressInfo.HintLetter.Length >= progressInfo.LengthOfAnswer)
        {
            return;
        }

        /**
         * 播放按钮音效
         */
        SoundHelper.Button();
        if (CurrencyManager.DiamondCount >= 60)
        {
            // The hint starts before the diamonds are taken, within the same call.
            DisplayHint();
            /**
             * 扣钱
             */
            CurrencyManager.SubDiamond(60);
            Reg.PlatformAPI.ReportEvent("game_page", "hint", GameData.CurrentLevel.ToString());
            UserBehaviorUtil.TrackUserBehavior("game", "use_hint", true);
            Reg.PlatformAPI.RecordFbAppEvent("hints");
        }
        else
        {
            Reg.PlatformAPI.ReportEvent("game_page", "hint", "lack");
            DialogManager.ShowDialog(DialogType.ShopDialog,new DialogContext("main"), DialogShowOption.STACK);
        }
    }

    /// <summary>
    /// Reveals the next unhinted letter, counting hints per letter rather than per position.
    /// Example: for answer BOOK with hints O it reveals B; with hints BO it reveals the second O,
    /// because O occurs twice up to index 2 but only once in the hints.
    /// </summary>
    private void DisplayHint()
    {
        for (var i = 0; i < progressInfo.Answer.Length; i++)
        {
            var letter = progressInfo.Answer[i];
            var numOfLetterInAnswer = progressInfo.Answer.Substring(0, i + 1).Count(c => c == letter);
            var numOfLetterHints = progressInfo.HintLetter.Count(c => c == letter);
            if (numOfLetterHints < numOfLetterInAnswer)
            {
                // Input stays frozen until AfterHintDisplay; the letter flies in from the hint
                // button once the previewer reports its slot index.
                _freeze = true;
                wordPreviewer.AppendHintLetter(letter, index =>
                {
                    wordPreviewer.RevealHint(index, hud.GetHintButtonPosition(), AfterHintDisplay);
                });
                // Records one hint use per call; if no letter is left to hint, nothing is frozen
                // or recorded.
                UserBehaviour.Instance.RecordUseHint(currentLevelOrder);
                break;
            }
        }
    }

    /// <summary>
    /// Runs after the reveal animation: it discards any partly typed letters, redraws the previewer
    /// and unfreezes input.
    /// </summary>
    private void AfterHintDisplay()
    {
        // 清空上一个操作结果
        inputAnswer.Clear();
        wordPreviewer.Reset();
        wordPreviewer.UpdateCursor();
        _freeze = false;
    }

    /// <summary>
    /// Indexes at or past the typed length are ignored; this handler changes only inputAnswer.
    /// </summary>
    private void OnLetterBackSpace(AppEvent<int> eve)
    {
        int idx = eve.Data;
        if (idx < inputAnswer.NumLetters)
        {
            inputAnswer.BackSpace(idx);

            Reg.PlatformAPI.ReportEvent("game_page", "undo", currentLevelOrder.ToString());
            UserBehaviorUtil.TrackUserBehavior("game", "back_space", true);
        }
    }

    /// <summary>
    /// If the synopsis flag equals whether the now-current level unlocks an object, the next level
    /// loads in this view; otherwise the game scene reopens with a flash transition, passing
    /// messageTracking on.
    /// </summary>
    private void OnGotoNextLevel(AppEvent evt)
    {
        if (isSynopsis == ObjectManager.IsUnlockingObjectAtLevel(GameData.CurrentLevel))
        {
            EnterLevel();
        }
        else
        {
            SceneNavigator.GoGame(TransitionType.Flash, messageTracking);
        }
    }

    /// <summary>
    /// The reward flag is cleared before the video, so coins depend on a FreeHintRewarded event
    /// that arrives after this click.
    /// </summary>
    private void OnFreeHintClicked(AppEvent evt)
    {
        if (AdManager.Instance.isloadreward())
        {
            MonoSingleton<FreeCoinRewardUtil>.Instance.AdjustCounterOnWatching();
            isFreeCoinRewarded = false;
            VideoController.Instance.TryLookVideo("free_coins");
        }
        else
        {
            Reg.PlatformAPI.ShowToast("Ads Not Ready!");
        }
    }

    private void OnFreeHintLoaded(AppEvent evt)
    {
        MonoSingleton<FreeCoinRewardUtil>.Instance.OnFreeHintLoaded();
        hud.TryShowFreeButton();
    }

    private void OnFreeHintRewarded(AppEvent evt)
    {
        isFreeCoinRewarded = true;
        Reg.PlatformAPI.ReportEvent("game_page", "freehint", "rewarded");
    }

    private void OnFreeHintClosed(AppEvent evt)
    {
        // Coins are granted only when the ad closes after a reward event; the flag is then cleared
        // so a second close grants nothing.
        if (isFreeCoinRewarded)
        {
            // 1. reward
            int rewardNum = MonoSingleton<FreeCoinRewardUtil>.Instance.GetRewardNum();
            WrongWordAddDiaAnim.AddDiamonds(rewardNum);
            isFreeCoinRewarded = false;
            
            Reg.PlatformAPI.RecordFbAppEvent("free_reward_video");
        }
    }
}
