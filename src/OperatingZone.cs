/*
 * The letter tiles of a level: one LetterBox per letter under the container, whose layout places
 * them in child order, which is letterBoxes' order (at first the order of the level's letters).
 * A tap on a tile reports itself (LetterBox.OnClicked); the zone closes every tile while a full
 * answer is checked and opens them again after, greys the tiles of letters known not to be in the
 * answer, and shuffles the tiles where the level allows it.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;

public class OperatingZone : MonoBehaviour
{
    [SerializeField] protected RectTransform containerTransform;
    [SerializeField] protected LetterBox letterBoxPrefab;

    public List<LetterBox> letterBoxes;

    protected LevelProgressInfo progressInfo;

    public void Initialize()
    {
        letterBoxes = new List<LetterBox>();
    }

    public void Dispose()
    {
        foreach (var box in letterBoxes)
        {
            box.Dispose();
            // Hides the tile at once, because Destroy only applies at the end of the frame.
            box.gameObject.SetActive(false);
            Destroy(box.gameObject);
        }
        letterBoxes.Clear();
    }

    public void SetInfo(LevelProgressInfo info, bool animated)
    {
        Dispose();
        progressInfo = info;
        for (int i = 0; i < progressInfo.NumLetters; ++i)
        {
            var box = Instantiate(letterBoxPrefab);
            box.transform.SetParent(containerTransform, false);
            box.Initialize();
            box.SetIndex(i);
            box.SetLetter(LetterInfo.Create(progressInfo.Letters[i], i));
            if (animated)
            {
                box.CanvasGroup.alpha = 0;
                box.CanvasGroup.DOFade(1, 0.3f);
            }
            letterBoxes.Add(box);
        }

        // Letters of earlier wrong words that are not in the answer stay grey.
        foreach (var answerState in progressInfo.UserAnswerStates)
        {
            SetUselessLetters(new string(answerState.Word.Where(c => !progressInfo.Answer.Contains(c)).ToArray()));
        }
    }

    public void Shuffle()
    {
        if (progressInfo.KeepLetterOrder || !UserStrategy.ShouldShuffle(progressInfo.LevelOrder) || letterBoxes.Count < 2)
        {
            return;
        }

        // Shuffles until the tiles really change places.
        var before = new List<LetterBox>(letterBoxes);
        do
        {
            letterBoxes.Shuffle();
        } while (letterBoxes.SequenceEqual(before));

        for (int i = 0; i < letterBoxes.Count; ++i)
        {
            letterBoxes[i].SetIndex(i);
            letterBoxes[i].transform.SetAsLastSibling();
        }
    }

    public void SetUselessLetters(string letters)
    {
        foreach (var box in letterBoxes)
        {
            if (letters.Contains(box.LetterInfo.Letter))
            {
                box.SetLetter(LetterInfo.Create(box.LetterInfo.Letter, box.LetterInfo.Index, ColorState.GRAY));
            }
        }
    }

    // The answer row is full: no tile can be tapped while the answer is checked.
    public void LetterBoxCloseClicked()
    {
        letterBoxes.ForEach(x => x.CloseButtonClicked());
    }

    // A wrong or illegal word has been shown: the tiles can be tapped again.
    public void LetterBoxOpenClicked()
    {
        letterBoxes.ForEach(x => x.OpenButtonClicked());
    }
}
