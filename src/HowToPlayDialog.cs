/*
 * Shows three looping how-to-play animations, one at a time. Each is an endless DOTween sequence
 * that moves a finger pointer and switches images on and off. Opening the dialog starts the first
 * animation and plays a scale-and-fade entrance. After that, an app event carrying a 0-based page
 * index picks which sequence to rebuild and kills the others. The listener is added in Initialize
 * and removed in WillClose, which also kills all three sequences.
 */
using DG.Tweening;
using static Reg;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class HowToPlayDialog : DialogBase<DialogContext>
{
    [SerializeField]
    private GameObject[] letterImages;
    [SerializeField]
    private GameObject[] wrongLetterImages;
    [SerializeField]
    private GameObject promptImage;
    [SerializeField]
    private GameObject[] recallImages;
    [SerializeField]
    private GameObject[] writeCurrectImages;
    [SerializeField]
    private GameObject[] greenCurrectImages;
    [SerializeField]
    private GameObject finger1;
    [SerializeField]
    private GameObject finger2;
    [SerializeField]
    private GameObject finger3;
    /// <summary>
    /// One sequence per tutorial page. Only one is meant to run at a time, and the event handler
    /// kills a sequence before it rebuilds it.
    /// </summary>
    private Sequence tweenerOne;
    private Sequence tweenerTwo;
    private Sequence tweenerThree;
    /// <summary>
    /// Page whose animation is running. It starts at 0, matching the sequence DoOpenAction starts,
    /// so a first event for page 0 does not rebuild that sequence.
    /// </summary>
    private int index;
    /// <summary>
    /// Page index carried by the most recent event.
    /// </summary>
    private int animIndex;

    public override DialogType DialogType
    {
        get
        {
            return DialogType.HowToPlayDialog;
        }
    }

    public void OnCloseClicked()
    {
        Close();
    }

    public override void Initialize(DialogContext context)
    {
        base.Initialize(context);
        // Subscribes to the page-change event; WillClose removes this same registration.
        EventDispatcher.AddEventListener(AppEventType.WhichHowToPlayAnimToPlay, "WhichHowToPlayAnimToPlay", this, false);
    }

    protected override void WillClose()
    {
        // Unsubscribes before killing the sequences, so a later page event cannot build a new loop
        // after the dialog closes.
        EventDispatcher.RemoveEventListener(AppEventType.WhichHowToPlayAnimToPlay, "WhichHowToPlayAnimToPlay", this, false);
        // These loops repeat forever, so they keep running unless they are killed here.
        tweenerOne.Kill();
        tweenerTwo.Kill();
        tweenerThree.Kill();
        base.WillClose();
    }

    protected override void DoOpenAction()
    {
        // Starts the first page's loop at once, matching the page the pager begins on.
        HowToPlayAnimOne(tweenerOne);

        // The view starts squashed at 0.25×0.3. It fades in while widening to full width for 0.15
        // s, then grows to full height for 0.15 s. SetUpdate(true) runs the tween on unscaled
        // time, so it plays even when the time scale is 0.
        viewRectTransform.localScale = new Vector3(0.25f, 0.3f, 1f);
        tweener = DOTween.Sequence();
        tweener.Append(canvasGroup.DOFade(1f, 0.15f))
            .Join(viewRectTransform.DOScale(new Vector3(1f, 0.3f, 1f), 0.15f))
            .Append(viewRectTransform.DOScale(Vector3.one, 0.15f))
            .SetUpdate(true);
    }

    protected override void DoCloseAction()
    {
        tweener = DOTween.Sequence();
        // Reverses the entrance: the view flattens to 0.3 height, then fades out while narrowing
        // to 0.25. OnComplete belongs to the whole sequence, so DidClose runs only after both
        // steps finish.
        tweener.Append(viewRectTransform.DOScale(new Vector3(1f, 0.3f, 1f), 0.15f))
            .Append(canvasGroup.DOFade(0f, 0.15f)).OnComplete(DidClose)
            .Join(viewRectTransform.DOScale(new Vector3(0.25f, 0.3f), 0.15f))
            .SetUpdate(true);
    }

    private void HowToPlayAnimOne(Sequence sequence)
    {
        // Zero-length joins snap the finger to full scale at its start position, undoing where the
        // last loop left it.
        tweenerOne = DOTween.Sequence();
            tweenerOne.Join(finger1.transform.DOScale(1f, 0f));
            tweenerOne.Join(finger1.transform.DOLocalMove(new Vector3(-60, -54f, 0), 0f));

            // Each pass begins with all four letters and wrong-letter marks hidden. Copying i into
            // a local gives each closure its own index instead of the final loop value.
            for (int i = 0; i < 4; i++)
            {
                int index = i;
                tweenerOne.AppendCallback(() => wrongLetterImages[index].SetActive(false));
                tweenerOne.AppendCallback(() => letterImages[index].SetActive(false));
            }

            // Each tap has the same shape: scale to 0.8 (press), show a letter, scale back to 1
            // (release), drop to y -135, slide to the next x, then rise to y -54. Letters 0 to 3
            // light up at x -60, 230, 351 and -209.
            tweenerOne.AppendInterval(0.5f)
                .Append(finger1.transform.DOScale(0.8f, 0.2f)).AppendCallback(() => letterImages[0].SetActive(true))
                .Append(finger1.transform.DOScale(1f, 0.2f))
                .Append(finger1.transform.DOLocalMoveY(-135, 0.1f))
                .Append(finger1.transform.DOLocalMoveX(230, 0.5f))
                .Append(finger1.transform.DOLocalMoveY(-54, 0.1f))
                .Append(finger1.transform.DOScale(0.8f, 0.2f)).AppendCallback(() => letterImages[1].SetActive(true))
                .Append(finger1.transform.DOScale(1f, 0.2f))
                .Append(finger1.transform.DOLocalMoveY(-135, 0.1f))
                .Append(finger1.transform.DOLocalMoveX(351, 0.5f))
                .Append(finger1.transform.DOLocalMoveY(-54, 0.1f))
                .Append(finger1.transform.DOScale(0.8f, 0.2f)).AppendCallback(() => letterImages[2].SetActive(true))
                .Append(finger1.transform.DOScale(1f, 0.2f))
                .Append(finger1.transform.DOLocalMoveY(-135, 0.1f))
                .Append(finger1.transform.DOLocalMoveX(-209, 0.5f))
                .Append(finger1.transform.DOLocalMoveY(-54, 0.1f))
                .Append(finger1.transform.DOScale(0.8f, 0.2f)).AppendCallback(() => letterImages[3].SetActive(true))
                .Append(finger1.transform.DOScale(1f, 0.2f));

            // Pauses after the fourth tap, then swaps every letter for its wrong-letter image.
            tweenerOne.AppendInterval(0.7f);

            for (int i = 0; i < 4; i++)
            {
                int index = i;
                tweenerOne.AppendCallback(() => wrongLetterImages[index].SetActive(true));
                tweenerOne.AppendCallback(() => letterImages[index].SetActive(false));
            }
            // Waits 1 s more, then the whole sequence repeats forever (-1 loops).
            tweenerOne.AppendInterval(1f)
                .SetLoops(-1);
    }

    private void HowToPlayAnimTwo()
    {
            tweenerTwo = DOTween.Sequence();
            // Restores the finger's scale and slides the prompt back from y 287, where the last
            // pass left it, to 267 before hiding it.
            tweenerTwo.Join(finger2.transform.DOScale(1f, 0f));
            tweenerTwo.Join(promptImage.transform.DOLocalMoveY(267f, 0.2f));
            tweenerTwo.AppendCallback(() => promptImage.SetActive(false));
            // After 0.5 s the finger presses and releases, and the prompt appears. It stays for
            // 1.7 s, then rises 20 units and hides before the 0.5 s gap that ends the loop.
            tweenerTwo.AppendInterval(0.5f)
                .Append(finger2.transform.DOScale(0.8f, 0.2f))
                .Append(finger2.transform.DOScale(1f, 0.2f)).AppendCallback(() => promptImage.SetActive(true))
                .AppendInterval(1.7f)
                .Append(promptImage.transform.DOLocalMoveY(287f, 0.2f)).AppendCallback(() => promptImage.SetActive(false))
                .AppendInterval(0.5f)
                .SetLoops(-1);
    }

    private void HowToPlayAnimThree()
    {
        tweenerThree = DOTween.Sequence();
        // Snaps the third finger to (6, 158) at full scale.
        tweenerThree.Join(finger3.transform.DOLocalMove(new Vector3(6, 158, 0), 0f));
        tweenerThree.Join(finger3.transform.DOScale(1f, 0f));

        // Sets the loop's starting state: the three recall images are shown, and green marks 0 to
        // 3 and written marks 0 to 3 are hidden. So greenCurrectImages and writeCurrectImages need
        // at least four entries each.
        for (int i = 0; i < 3; i++)
        {
            int index = i;
            tweenerThree.AppendCallback(() => recallImages[index].SetActive(true));
            tweenerThree.AppendCallback(() => greenCurrectImages[index + 1].SetActive(false));
            tweenerThree.AppendCallback(() => greenCurrectImages[0].SetActive(false));
            tweenerThree.AppendCallback(() => writeCurrectImages[index].SetActive(false));
        }
        tweenerThree.AppendCallback(() => writeCurrectImages[3].SetActive(false));
        // After 0.9 s the finger presses, the recall images vanish and the first written mark
        // appears.
        tweenerThree.AppendInterval(0.9f)
            .Append(finger3.transform.DOScale(0.8f, 0.2f));

        for (int i = 0; i < 3; i++)
        {
            int index = i;
            tweenerThree.AppendCallback(() => recallImages[index].SetActive(false));
        }
        // The finger moves to (-209, -57) for mark 1. It then hops along y -135 to x 85 for mark 2
        // and to x 230 for mark 3, pressing and releasing each time.
        tweenerThree.AppendCallback(() => writeCurrectImages[0].SetActive(true))
            .Append(finger3.transform.DOScale(1f, 0.2f)).Append(finger3.transform.DOLocalMove(new Vector3(-209f, -57f, 0), 0.3f))
            .Append(finger3.transform.DOScale(0.8f, 0.2f)).AppendCallback(() => writeCurrectImages[1].SetActive(true))
            .Append(finger3.transform.DOScale(1f, 0.2f))
            .Append(finger3.transform.DOLocalMoveY(-135, 0.1f))
            .Append(finger3.transform.DOLocalMoveX(85, 0.5f))
            .Append(finger3.transform.DOLocalMoveY(-54, 0.1f))
            .Append(finger3.transform.DOScale(0.8f, 0.2f)).AppendCallback(() => writeCurrectImages[2].SetActive(true))
            .Append(finger3.transform.DOScale(1f, 0.2f))
            .Append(finger3.transform.DOLocalMoveY(-135, 0.1f))
            .Append(finger3.transform.DOLocalMoveX(230, 0.5f))
            .Append(finger3.transform.DOLocalMoveY(-54, 0.1f))
            .Append(finger3.transform.DOScale(0.8f, 0.2f)).AppendCallback(() => writeCurrectImages[3].SetActive(true))
            .Append(finger3.transform.DOScale(1f, 0.2f))
            .AppendInterval(0.4f);

        // Swaps each written mark for its green version and holds them for 1.3 s.
        for (int i = 0; i < 4; i++)
        {
            int index = i;
            tweenerThree.AppendCallback(() => writeCurrectImages[index].SetActive(false));
            tweenerThree.AppendCallback(() => greenCurrectImages[index].SetActive(true));
        }
        tweenerThree.AppendInterval(1.3f);

        // Shows the recall images again and hides the greens, which is the same state the loop
        // starts from, so the repeat begins cleanly.
        for (int i = 0; i < 3; i++)
        {
            int index = i;
            tweenerThree.AppendCallback(() => recallImages[index].SetActive(true));
            tweenerThree.AppendCallback(() => greenCurrectImages[index + 1].SetActive(false));
            tweenerThree.AppendCallback(() => greenCurrectImages[0].SetActive(false));
        }
        tweenerThree.SetLoops(-1);
    }

    /// <summary>
    /// Runs for the pager's event. 0 rebuilds loop one, 1 rebuilds loop two, and any other value
    /// rebuilds loop three. Moving from page 2 to page 0 kills three, rebuilds one, then kills two
    /// and three. Repeating the same page does nothing.
    /// </summary>
    private void WhichHowToPlayAnimToPlay(AppEvent<int> evt)
    {
        animIndex = evt.Data;
        if (animIndex != index)
        {
            index = animIndex;
            if (animIndex == 0)
            {
                tweenerThree.Kill();
                HowToPlayAnimOne(tweenerOne);
                tweenerTwo.Kill();
                tweenerThree.Kill();
            }
            else if (animIndex == 1)
            {
                tweenerTwo.Kill();
                HowToPlayAnimTwo();
                tweenerOne.Kill();
                tweenerThree.Kill();
            }
            else
            {
                tweenerThree.Kill();
                HowToPlayAnimThree();
                tweenerOne.Kill();
                tweenerTwo.Kill();
            }
        }
    }
}
