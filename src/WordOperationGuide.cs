/*
 * From level 11 on, after 10 seconds without a press, points a hand at the hint button, or at the
 * free hint button when the player has fewer than 120 diamonds and that button is visible.
 * IsActive and IsPaused are set from outside; when either turns the guide off, Update clears the
 * state and hides the hand. Any press resets the timer and hides the hand, so the hint is
 * suggested only to an idle player.
 */
using DG.Tweening;
using static Reg;
using UnityEngine;

/// <summary>
/// 10关后的字母操作指引, 单独抽出来是因为可能会出现：张三第一次进入关卡，尝试使用shuffle，然后再玩一会；第二次再玩的话这个指引仍然继续展示的情况
/// </summary>
public class WordOperationGuide : MonoBehaviour
{
    public bool IsActive { get; set; }

    public bool IsPaused { get; set;}

    [SerializeField]
    private HandAnim handAnim;

    [SerializeField]
    private Transform hintObj;

    [SerializeField]
    private GameObject freehint;

    private Sequence tweener;
    private float accumulatedTime;

    private State currentState;

    private void Awake()
    {
        handAnim.SetActive(false);
    }

    void OnDestroy()
    {
        tweener.Kill();
        tweener = null;
    }

    public void Dispose()
    {
        IsActive = false;
        IsPaused = false;
    }

    private void Update()
    {
        // Skips levels 1 to 10 unless IsDynamicAnswer is true for the level.
        if (GameData.CurrentLevel <= 10 && !UserStrategy.IsDynamicAnswer(GameData.CurrentLevel))
            return;

        if (!IsActive || IsPaused)
        {
            if (currentState != State.None)
            {
                accumulatedTime = 0;
                currentState = State.None;
                handAnim.SetActive(false);
            }
            return;
        }

        if (Input.GetMouseButtonDown(0))       //点击时状态清除，下次开始按时间重新计算。
        {
            accumulatedTime = 0;
            currentState = State.None;
            handAnim.SetActive(false);
        }
        if (Input.GetMouseButtonUp(0))
        {
            accumulatedTime = 0;
        }
        // CheckStatus runs once per idle period, because it moves the state away from None.
        if (accumulatedTime < 10)
        {
            accumulatedTime += Time.deltaTime;
        }
        else if (currentState == State.None)
        {
            CheckStatus();
        }
    }

    private void CheckStatus()
    {
        // At 120 diamonds or more the hand points at the paid hint. Below that, the free hint is
        // chosen only when its object is active; otherwise the paid hint is still used.
        if (CurrencyManager.DiamondCount >= 120)
        {
            if (currentState != State.UseHint)
            {
                currentState = State.UseHint;
                handAnim.PlayHandClickAnim(hintObj.position);
            }
        }
        else if ((CurrencyManager.DiamondCount < 120) && freehint.activeSelf)
        {
            if (currentState != State.UseFreeHint)
            {
                currentState = State.UseFreeHint;
                handAnim.PlayHandClickAnim(freehint.transform.position);
            }
        }
        else 
        {
            if (currentState != State.UseHint)
            {
                currentState = State.UseHint;
                handAnim.PlayHandClickAnim(hintObj.position);
            }
        }
    }

    private enum State
    {
        None,
        UseHint,
        UseFreeHint,
        UseShuffle,
    }
}
