/*
 * Points a pulsing hand at the next letter box to tap when the player idles on levels 4 to 10
 * whose level data has no Hint. Update counts idle time, which every press and release resets, and
 * after the timeout calls CheckStatus once. CheckStatus finds the first empty preview cell, moves
 * the hand and halo over the matching box and loops a DOTween sequence. A press stops the
 * animation, Reset re-arms the guide, and isForce bypasses the level and CanShow checks until any
 * press or release clears it.
 */
using System.Collections.Generic;
using DG.Tweening;
using static Reg;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 当出现以下情况时展示：
/// 1. 关卡序列为4~10，且B服务提供的Hint为空
/// </summary>
public class WordOperationAnswerGuide : MonoBehaviour
{
    public bool CanShow { get; set; }

    [SerializeField]
    private Image hand;

    [SerializeField]
    private Image halo;

    [SerializeField]
    private OperatingZone operatingZone;

    [SerializeField]
    private WordPreviewer wordPreviewer;

    private Sequence tweener;
    private float accumulatedTime;

    private State currentState;

    private bool isForce;         //强制引导

    private void Awake()
    {
        hand.gameObject.SetActive(false);
        halo.gameObject.SetActive(false);
    }

    void OnDestroy()
    {
        tweener.Kill();
        tweener = null;
    }

    public void Dispose()
    {
        CanShow = false;
        isForce = false;
        if (hand != null)
        {
            hand.gameObject.SetActive(false);
            halo.gameObject.SetActive(false);
        }
        if (tweener != null)
        {
            tweener.Kill();
            tweener = null;
        }
    }

    public void Reset()
    {
        accumulatedTime = 0;
        currentState = State.None;
        CanShow = true;
        isForce = false;
        hand.gameObject.SetActive(false);
        halo.gameObject.SetActive(false);
    }

    private void Update()
    {
        // Unless forced, runs only while CanShow is true, the level is 4 to 10, and
        // IsDynamicAnswer is false for the level.
        if (!isForce)
            if (!CanShow || GameData.CurrentLevel <= 3 || GameData.CurrentLevel > 10 || UserStrategy.IsDynamicAnswer(GameData.CurrentLevel))
            {
                return;
            }
        if (!string.IsNullOrEmpty(GameData.CurrentLevelVo.Hint))
        {
            return;
        }
        if (Input.GetMouseButtonDown(0))       //点击时状态清除，下次开始按时间重新计算。
        {
            accumulatedTime = 0;
            currentState = State.None;
            hand.gameObject.SetActive(false);
            halo.gameObject.SetActive(false);
            isForce = false;
            tweener.Kill();
            tweener = null;
        }

        if(Input.GetMouseButtonUp(0))
        {
            accumulatedTime = 0;
            isForce = false;
        }

        // The 5 s timeout for levels 1 and 2 applies only when isForce lets those levels through.
        var timeValue = 15;
        if (GameData.CurrentLevel <= 2)
        {
            timeValue = 5;
        }
        // CheckStatus runs only from state None, so once the hand is shown it stays until a press
        // resets the state.
        if (accumulatedTime < timeValue)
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
        if (currentState != State.UseAnswer)
        {
            currentState = State.UseAnswer;
            var letterBoxes = operatingZone.letterBoxes;
            var answer = GameData.CurrentLevelVo.Answer;
            List<LetterBox> boxesOfSeq = new List<LetterBox>();
            // Lines up boxes with the answer letters in order. A letter that occurs more than once
            // adds every matching box each time, so boxesOfSeq can be longer than the answer.
            foreach (var c in answer)
            {
                foreach (var box in letterBoxes)
                {
                    if (box.LetterInfo.Letter.Equals(c))
                    {
                        boxesOfSeq.Add(box);
                    }
                }
            }
            var cells = wordPreviewer.letterCells;
            var index = -1;
            // Walks the preview cells left to right. A wrong entered letter ends the search with
            // no target, and the first empty cell becomes the target. A fully correct entry also
            // leaves index at -1.
            for (var i = 0; i < cells.Count; ++i)
            {
                var cell = cells[i];
                var truth = boxesOfSeq[i].LetterInfo.Letter.ToString();
                var enteredLetter = (cell.LetterInfo == null) ? string.Empty : cell.LetterInfo.Letter.ToString();
                var isEmpty = string.IsNullOrEmpty(enteredLetter);
                if (isEmpty || !enteredLetter.Equals(truth))
                {
                    if(!isEmpty && !enteredLetter.Equals(truth))
                    {
                        break;
                    }
                    if (isEmpty)
                    {
                        index = i;
                        break;
                    }
                }
            }
            if (index < 0)
            {
                // With nothing to point at, the guide resets; CanShow is true again, so it may
                // retry after another idle period.
                Reset();
                return;
            }
            hand.gameObject.SetActive(true);
            halo.gameObject.SetActive(true);
            // Small offset so the fingertip sits on the box; the halo is then placed relative to
            // the hand.
            hand.transform.position = boxesOfSeq[index].transform.position + new Vector3(1, -1);
            UnityUtil.SetAlpha(hand, 1);
            halo.rectTransform.anchoredPosition = hand.rectTransform.anchoredPosition + new Vector2(-75, 72);     
            halo.transform.localScale = Vector3.zero;
            UnityUtil.SetAlpha(halo, 1);
            // Two taps: each time the hand shrinks to 0.9 and back over 0.2 s while the halo grows
            // from zero to full size and fades out, then a 0.2 s pause. SetLoops(-1) repeats this
            // until the sequence is killed.
            tweener = DOTween.Sequence();
            tweener.Append(halo.DOFade(1, 0));
            tweener.Append(halo.transform.DOScale(Vector3.zero, 0));
            tweener.Append(hand.transform.DOScale(Vector3.one * 0.9F, 0.2F));
            tweener.Append(halo.transform.DOScale(Vector3.one * 1f, 0.2F));
            tweener.Join(halo.DOFade(0, 0.2F));
            tweener.Join(hand.transform.DOScale(Vector3.one, 0.2F));
            tweener.Append(halo.DOFade(1, 0));
            tweener.Append(halo.transform.DOScale(Vector3.zero, 0));
            tweener.Append(hand.transform.DOScale(Vector3.one * 0.9F, 0.2F));
            tweener.Append(halo.transform.DOScale(Vector3.one * 1f, 0.2F));
            tweener.Join(halo.DOFade(0, 0.2F));
            tweener.Join(hand.transform.DOScale(Vector3.one, 0.2F));
            tweener.AppendInterval(0.2f);
            tweener.SetLoops(-1);
        }
    }

    private enum State
    {
        None,
        UseAnswer,
    }
}
