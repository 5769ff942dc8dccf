/*
 * Drives the in-level hand tutorial over a set of letter boxes. Each MoveNextGuideLetter event
 * advances a step index, locks every box except those holding that step's letter, and pulses a
 * hand over a box; once the index reaches the answer length, the panel fades and all boxes unlock.
 * A MoveNextGuide event either switches to a fixed step order with a tip text or hides the guide.
 * All hand animation shares one sequence, which each new animation replaces. SetInfo must run
 * before any step, since steps read progressInfo.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GuideOperatingZone : MonoBehaviour
{
    public CanvasGroup panel;
    public Image guideHand;
    public Image guideHand2;
    public Text guideTipText;
    protected LevelProgressInfo progressInfo;

    public List<LetterBox> letterBoxes;

    private int guideStep = -1;
    private bool isCustomHandSequence = false;
    private Sequence tweener;

    public virtual void Initialize()
    {
        // Listeners are registered by method name, and Dispose must remove the same pairs.
        Reg.EventDispatcher.AddEventListener(AppEventType.MoveNextGuideLetter, "MoveToNextGuideLetter", this, false);
        Reg.EventDispatcher.AddEventListener(AppEventType.MoveNextGuide, "MoveToNextGuide", this, false);
    }

    public virtual void Dispose()
    {
        Reg.EventDispatcher.RemoveEventListener(AppEventType.MoveNextGuideLetter, "MoveToNextGuideLetter", this, false);
        Reg.EventDispatcher.RemoveEventListener(AppEventType.MoveNextGuide, "MoveToNextGuide", this, false);
    }

    public void Clear()
    {
        tweener.Kill();
        tweener = null;
    }

    public void SetInfo(LevelProgressInfo info)
    {
        this.progressInfo = info;
    }

    public void StartGuide(List<LetterBox> boxes)
    {
        if (tweener != null)
        {
            // Complete jumps a running animation to its end before the guide restarts.
            tweener.Complete();
            tweener = null;
        }
        // -1 makes the first step below land on index 0.
        this.guideStep = -1;
        this.letterBoxes = boxes;
        this.guideHand.gameObject.SetActive(true);
        this.guideHand2.gameObject.SetActive(false);
        MoveToNextGuideLetter(null);
    }

    public void StartColorClickGuide()
    {
        if (tweener != null)
        {
            tweener.Complete();
            tweener = null;
        }

        this.panel.gameObject.SetActive(true);
        this.panel.alpha = 1;
        this.guideHand.gameObject.SetActive(false);
        StartClickHand(guideHand2);
        // The color guide is recorded as done as soon as it is shown.
        UserStrategy.DoneColorClickGuide();
    }


    public void MoveToNextGuide(AppEvent<int> eve)
    {
        // A null event counts as step 0.
        int step = eve == null ? 0 : eve.Data;
        if (step == 1)
        {
            this.panel.gameObject.SetActive(true);
            this.panel.alpha = 1;
            this.guideStep = -1;
            StartTipText("Two yellow squares with wrong place, so swap them.");
            isCustomHandSequence = true;
            // In the custom order, this call moves guideStep from -1 to 1.
            MoveToNextGuideLetter(null);
        }
        else if (step == (int)GuideModule.OperatingTipsClicked)
        {
            HideGuide();
        }
    }

    public void MoveToNextGuideLetter(AppEvent<int> eve)
    {
        // Skips work once any referenced UI object has been destroyed.
        if (panel == null || guideHand2 == null || guideHand == null)
            return;

        int step = eve == null ? 0 : eve.Data;
        if (step == 1)
        {
            this.guideHand2.gameObject.SetActive(false);
            this.panel.gameObject.SetActive(false);
            return;
        }

        // The custom order visits indices 1, 0, 2, then 3, recording the clues-area guide as done
        // on reaching 3. After that, guideStep stays at 3 while this mode is on.
        if (isCustomHandSequence)
        {
            if (guideStep == -1)
            {
                guideStep = 1;
            }
            else if (guideStep == 1)
            {
                guideStep = 0;
            }
            else if (guideStep == 0)
            {
                guideStep = 2;
            }
            else if (guideStep == 2)
            {
                guideStep++;
                UserStrategy.DoneCluesAreaGuide();
            }
        }
        else
        {
            guideStep++;
        }
        
        // Answer.Length bounds the steps, while Letters supplies the letter to match.
        if (guideStep < progressInfo.Answer.Length)
        {
            this.panel.gameObject.SetActive(true);
            this.panel.alpha = 1;
            foreach (var box in letterBoxes)
            {
                box.SetClickable(false);
                // Every box holding that letter stays clickable. The hand goes to
                // letterBoxes[guideStep] by list position. If no box matches, all boxes stay
                // locked and no hand pulses.
                if (box.LetterInfo.Letter == progressInfo.Letters[guideStep])
                {
                    box.SetClickable(true);
                    SetHandPosition(guideHand, guideStep);
                    StartClickHand(guideHand);
                }
            }
        }
        else
        {
            HideGuide();
        }
    }

    private void HideGuide()
    {
        // Fading only from a fully shown panel keeps repeated hides from starting a second fade.
        if (this.panel.gameObject.activeSelf && this.panel.alpha == 1)
        {
            tweener.Kill();
            tweener = null;

            tweener = DOTween.Sequence();
            tweener.Append(this.panel.DOFade(0, 0.1f));

            tweener.OnComplete(() =>
            {
                // Boxes unlock only after the fade, when the panel is switched off.
                foreach (var box in letterBoxes)
                {
                    box.SetClickable(true);
                }
                this.panel.gameObject.SetActive(false);
            });
        }
    }


    private void StartTipText(string msg)
    {
        guideTipText.gameObject.SetActive(true);
        TextUpdateAnimation textUpdateAnimation = guideTipText.GetComponent<TextUpdateAnimation>();
        textUpdateAnimation.StartEffect(msg, () => { });
    }

    private void SetHandPosition(Image hand, int index)
    {
        var rect = letterBoxes[index].myRectTransform;
        // Places the hand 1 unit right of and 1 unit below the box, in world space.
        hand.rectTransform.position = rect.position + new Vector3(1f, -1f);
    }

    private void StartClickHand(Image hand)
    {
        tweener.Kill();
        tweener = null;

        hand.gameObject.SetActive(true);
        // Making the hand the last sibling draws it above its siblings.
        hand.transform.SetAsLastSibling();
        hand.transform.localScale = Vector3.one;

        tweener = DOTween.Sequence();
        // One pulse: shrink to 0.8 over 0.5 s, hold 0.2 s, grow back over 0.5 s, repeated without
        // end.
        tweener.Append(hand.rectTransform.DOScale(0.8f, 0.5f));
        tweener.AppendInterval(0.2f);
        tweener.Append(hand.rectTransform.DOScale(1f, 0.5f));
        tweener.SetLoops(-1);
    }
}
