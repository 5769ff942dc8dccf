/*
 * Shows the player's answer in progress as a row of letter cells, one per answer character, with
 * revealed hint letters already placed. SetInfo rebuilds the row from a LevelProgressInfo.
 * allLetterInfos keeps the baseline for each position, either a hint or empty, while the cells
 * show what is currently on screen, and currentLetterIndex counts the filled cells. Append adds
 * typed letters. Clicking a filled cell dispatches LetterBackSpace, which this same object handles
 * to cut the input back, and Reset restores the baseline. Initialize must run before SetInfo, and
 * Dispose releases the cells and the listener.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;

public class WordPreviewer : MonoBehaviour
{
    public RectTransform MyTransform;
    [SerializeField] protected RectTransform containerTransform;
    [SerializeField] protected RectTransform effectContainerTransform;
    [SerializeField] protected GameObject letterCellPrefab;
    [SerializeField] protected HintAnim hintAnimPrefab;
    protected Vector2 containerOriginalSize;
    protected LevelProgressInfo progressInfo;
    protected Vector2 cellSize;
    protected float gap;
    [SerializeField] protected float gapCoef = 0.1f;

    public List<PreviewLetterCell> letterCells = new List<PreviewLetterCell>();
    /// <summary>
    /// Number of leading cells the player has filled, and therefore the index of the cell that
    /// shows the cursor; it equals letterCells.Count when the row is full.
    /// </summary>
    int currentLetterIndex;
    /// <summary>
    /// Baseline for each answer position: a HINT LetterInfo where a hint has been revealed,
    /// otherwise null. Reset and backspace restore cells from it.
    /// </summary>
    List<LetterInfo> allLetterInfos;
    /// <summary>
    /// Most recently started sequence from any of the animation methods.
    /// </summary>
    Sequence tweener;
    Cursor cursorObj;
    /// <summary>
    /// Must run before SetInfo, which clears the list created here. containerOriginalSize is
    /// captured once, so repeated SetInfo calls size the cells from the original container and not
    /// from the resized one.
    /// </summary>
    public void Initialize()
    {
        allLetterInfos = new List<LetterInfo>();
        containerOriginalSize = containerTransform.sizeDelta;
        // Registered with the handler's name as a string, which must match the RemoveEventListener
        // call in Dispose.
        Reg.EventDispatcher.AddEventListener(AppEventType.LetterBackSpace, "OnLetterBackSpace", this, false);
    }


    public void Dispose()
    {
        if (cursorObj != null)
        {
            cursorObj.Dispose();
            cursorObj = null;
        }

        letterCells.ForEach(x => { x.Dispose(); });
        letterCells.Clear();
        allLetterInfos.Clear();
        Reg.EventDispatcher.RemoveEventListener(AppEventType.LetterBackSpace, "OnLetterBackSpace", this, false);
    }


    /// <summary>
    /// Rebuilds the row for a new answer: it destroys the old cells, empties the baseline and
    /// restarts input at index 0.
    /// </summary>
    public void SetInfo(LevelProgressInfo info)
    {
        letterCells.ForEach(x => { x.Dispose(); });
        letterCells.Clear();
        allLetterInfos.Clear();
        currentLetterIndex = 0;
        progressInfo = info;
        var count = progressInfo.LengthOfAnswer;
        for(int i = 0; i < count; ++i)
        {
            allLetterInfos.Add(null);
        }

        // Each distinct hint letter is placed in the first k answer positions that hold it, where
        // k is how often it occurs in HintLetter. For example, Answer APPLE with HintLetter PP
        // fills positions 1 and 2, and hasAddString makes the second P skip.
        var hintChars = progressInfo.HintLetter;

        var hasAddString = string.Empty;


        for (int x = 0; x < hintChars.Length; x++)
        {
            var letter = hintChars[x];
            if (!hasAddString.Contains(letter))
            {
                var needSetCharCount = progressInfo.Answer.Count(c => c == letter);

                var alreadyCount = progressInfo.HintLetter.Count(c => c == letter);

                if (needSetCharCount > 0)
                {
                    var tempPos = -1;
                    tempPos = progressInfo.Answer.IndexOf(letter, tempPos + 1);

                    // Stops when the answer has no more of that letter, so extra copies in
                    // HintLetter are ignored.
                    while (tempPos >= 0 && alreadyCount > 0)
                    {
                        allLetterInfos[tempPos] = LetterInfo.Create(letter, tempPos, ColorState.HINT);

                        tempPos = progressInfo.Answer.IndexOf(letter, tempPos + 1);

                        alreadyCount--;
                    }
                }


                hasAddString += letter;
            }

        }
        // Width shares the container width with 10-unit gaps and is capped at the container
        // height; gap is then recomputed so the row fills the original width. For a 600x80
        // container and 5 letters: (600-40)/5=112, capped to 80, height 88, gap (600-400)/4=50.
        float cellWidth = (containerOriginalSize.x - (count - 1) * 10) / count;
        cellWidth = Mathf.Min(containerOriginalSize.y, cellWidth);
        var cellHeight = cellWidth + 8;
        gap = (containerOriginalSize.x - cellWidth * count) / (count - 1);
        cellSize = new Vector2(cellWidth, cellHeight);
        for (int i = 0; i < count; ++i)
        {
            var cell = Instantiate(letterCellPrefab).GetComponent<PreviewLetterCell>();
            cell.MyTransform.SetParent(containerTransform, false);
            cell.SetSize(cellSize);
            cell.SetClickable(true);
            cell.LetterIndex = i;
            cell.SetLetter(allLetterInfos[i]);
            // cell is declared inside the loop, so each closure reports its own cell.
            cell.RegisterListener(() =>
            {
                OnCellClicked(cell);
            });

            letterCells.Add(cell);
        }
        // By the way gap was derived, this width equals the original container width.
        containerTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, cellWidth * count + gap * (count - 1));
        containerTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, cellHeight);
        Layout();
        UpdateCursor();
    }

    /// <summary>
    /// Places the cells symmetrically about x = 0. The first sits at (w - total)/2 and each next
    /// one w + gap further on; with w=80, gap=50 and 5 cells this gives -260, -130, 0, 130 and 260.
    /// </summary>
    public void Layout()
    {
        var count = letterCells.Count;
        var offset = (cellSize.x - cellSize.x * count - gap * (count - 1)) * .5f;
        for (int i = 0; i < count; ++i)
        {
            var cell = letterCells[i];
            cell.MyTransform.anchoredPosition = new Vector2(offset + i * (cellSize.x + gap), 0);
        }
    }

    /// <summary>
    /// Updates data only; the cell is not redrawn here. It picks the first position of the letter
    /// in the answer whose slot is empty or holds a non-HINT entry, stores a HINT there and in
    /// progressInfo, then passes the index to callback. For APPLE with position 1 already a P hint,
    /// 'P' lands at 2. If the letter is absent or every occurrence is already a hint, it returns
    /// without calling callback.
    /// </summary>
    public void AppendHintLetter(char letter, Action<int> callback = null)
    {
        var index = -1;
        while (true)
        {
            index = progressInfo.Answer.IndexOf(letter, index + 1);

            if (index >= 0 && (allLetterInfos[index] == null || allLetterInfos[index].state != ColorState.HINT))
            {
                break;
            }

            if (index < 0)
            {
                return;
            }
        }

        allLetterInfos[index] = LetterInfo.Create(letter, index, ColorState.HINT);

        progressInfo.AppendHintLetters(letter);


        if (callback != null)
        {
            callback(index);
        }
    }

    /// <summary>
    /// Copies the baseline entry at index into its cell, so the cell shows whatever
    /// AppendHintLetter stored there.
    /// </summary>
    void ShowLevelHint(int index = 0,Action callback = null)
    {
        letterCells[index].SetLetter(allLetterInfos[index]);
        if (callback != null)
        {
            callback();
        }
    }


    /// <summary>
    /// Moves the cursor first, then animates the cell just filled, which is the old index.
    /// </summary>
    public void Append(LetterInfo info)
    {
        currentLetterIndex++;

        UpdateCursor();

        ShowLetterAnim(currentLetterIndex - 1, info);
    }

    void ShowLetterAnim(int idx, LetterInfo info)
    {
        if (idx >= letterCells.Count || idx < 0)
        {
            return;
        }

        var letterCell = letterCells[idx];

        // If the typed letter matches a hint already shown there, the cell turns GREEN; a matching
        // non-hint letter is left as it is.
        if (letterCell.LetterInfo == null)
        {
            letterCell.SetLetter(info);
        }
        else if (letterCell.LetterInfo.Letter != info.Letter)
        {
            letterCell.SetLetter(info);
        }
        else if (letterCell.LetterInfo.state == ColorState.HINT)
        {
            letterCell.SetLetter(CopyFromLetterInfo(letterCell.LetterInfo, ColorState.GREEN));
        }

        // Pop effect: the cell starts at 1.3x and 0.1 world units lower, then tweens back over 0.1
        // s. SetUpdate(true) makes it run regardless of Time.timeScale.
        letterCell.MyTransform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
        var origPos = letterCell.MyTransform.position;
        letterCell.MyTransform.position = new Vector3(origPos.x, origPos.y - 0.1f, origPos.z);

        tweener = DOTween.Sequence();
        tweener.Append(letterCell.MyTransform.DOScale(Vector3.one, 0.1f));
        tweener.Join(letterCell.MyTransform.DOMove(origPos, 0.1f).SetEase(Ease.InQuart));
        tweener.SetUpdate(true);
    }

    /// <summary>
    /// Flies a HintAnim the size of a cell from fromPosition to the target cell, then redraws that
    /// cell from allLetterInfos and calls callback. The slot should be filled first, for example
    /// with the index AppendHintLetter passes to its callback.
    /// </summary>
    public void RevealHint(int index,Vector3 fromPosition,Action callback)
    {
        var hintAnim = Instantiate(hintAnimPrefab);
        hintAnim.MyTransform.SetParent(effectContainerTransform, false);
        hintAnim.MyTransform.sizeDelta = cellSize;

        hintAnim.StartWith(fromPosition, letterCells[index].MyTransform.position, () =>
        {
            ShowLevelHint(index,callback);
        });

    }
    /// <summary>
    /// Drops typed letters by restoring every cell to its baseline and puts input back at the
    /// start. It does not move the cursor, so callers follow it with UpdateCursor.
    /// </summary>
    public void Reset()
    {
        for(int i = 0; i < allLetterInfos.Count; ++i)
        {
            letterCells[i].SetLetter(allLetterInfos[i]);
        }
        currentLetterIndex = 0;
    }

    /// <summary>
    /// Stops the old cursor and starts the one on the cell at currentLetterIndex; when the row is
    /// full, no cursor is shown.
    /// </summary>
    public void UpdateCursor()
    {
        if (null != cursorObj)
        {
            cursorObj.StopAnim();
            cursorObj = null;
        }
        if (currentLetterIndex < letterCells.Count)
        {
            cursorObj = letterCells[currentLetterIndex].Cursor;
            cursorObj.StartAnim();
        }
    }

    /// <summary>
    /// Data is the clicked cell's index. Clicking an unfilled cell does nothing, and clicking a
    /// filled one erases it and everything after it. For example, with 4 letters typed, clicking
    /// cell 1 restores cells 1 to 3 to the baseline and puts the cursor on cell 1.
    /// </summary>
    public void OnLetterBackSpace(AppEvent<int> eve)
    {
        var index = eve.Data;

        if (index >= currentLetterIndex)
        {
            return;
        }
        var lastIndex = currentLetterIndex;
        currentLetterIndex = index;

        for (var i = index; i < lastIndex; i++)
        {
            letterCells[i].SetLetter(allLetterInfos[i]);
        }

        UpdateCursor();

        // The cell that held the cursor before is redrawn with its own letter info now that the
        // cursor has left it.
        if (lastIndex < letterCells.Count)
        {
            var dirty = letterCells[lastIndex];
            dirty.SetLetter(dirty.LetterInfo);
        }
    }
    /// <summary>
    /// All cells shake for 0.4 s, dip 0.2 units at 0.55 s and come back at 0.65 s. Reset runs when
    /// the first cell's dip ends, and completeCallback and then UpdateCursor run when the whole
    /// sequence ends.
    /// </summary>
    public void PlayIllegalWordAnim(TweenCallback completeCallback)
    {
        var y = containerTransform.position.y;
        tweener = DOTween.Sequence();
        for (int i = 0; i < letterCells.Count; ++i)
        {
            var cell = letterCells[i];

            tweener.Insert(0, cell.MyTransform.DOShakePosition(0.4f, 10, 10, 90, false, true));

            if (i == 0)
            {
                tweener.Insert(0.55f, cell.MyTransform.DOMoveY(y - 0.2f, 0.1f).OnComplete(()=> { Reset(); }));
            }
            else
            {
                tweener.Insert(0.55f, cell.MyTransform.DOMoveY(y - 0.2f, 0.1f));
            }
            tweener.Insert(0.65f, cell.MyTransform.DOMoveY(y, 0.1f));
        }

        tweener.OnComplete(() =>
        {
            completeCallback();
            UpdateCursor();
        });
        tweener.SetUpdate(true);
    }

    /// <summary>
    /// Cells pulse to 1.1x between 0.1 s and 0.5 s and move up 0.2 units from 0.5 s. Unlike the
    /// illegal-word animation, Reset and completeCallback run when the first cell's rise finishes,
    /// before the sequence ends and UpdateCursor runs.
    /// </summary>
    public void PlayWrongAnswerAnim(TweenCallback completeCallback)
    {
        var y = containerTransform.position.y;
        tweener = DOTween.Sequence();
        for (int i = 0; i < letterCells.Count; ++i)
        {
            var cell = letterCells[i];

            tweener.Insert(0.1f, cell.MyTransform.DOScale(1.1f, 0.2f));
            tweener.Insert(0.3f, cell.MyTransform.DOScale(1, 0.2f));
            if (i == 0)
            {
                tweener.Insert(0.5f, cell.MyTransform.DOMoveY(y + 0.2f, 0.2f).OnComplete(() =>
                {
                    Reset();
                    completeCallback();
                }));
            }
            else
            {
                tweener.Insert(0.5f, cell.MyTransform.DOMoveY(y + 0.2f, 0.2f));
            }
            tweener.Insert(0.6f, cell.MyTransform.DOMoveY(y, 0.1f));
        }

        tweener.OnComplete(() =>
        {
            UpdateCursor();
        });
        tweener.SetUpdate(true);
    }

    /// <summary>
    /// Each cell scales up from 0.1 s, turns GREEN when that finishes at 0.3 s, then scales back.
    /// Every cell needs a LetterInfo here because CopyFromLetterInfo reads it. completeCallback
    /// runs when the sequence ends.
    /// </summary>
    public void PlayCorrectAnswerAnim(TweenCallback completeCallback)
    {

        tweener = DOTween.Sequence();
        for (int i = 0; i < letterCells.Count; ++i)
        {
            var cell = letterCells[i];

            tweener.Insert(0.1f, cell.MyTransform.DOScale(1.1f, 0.2f).OnComplete(() =>
            {
                cell.SetLetter(CopyFromLetterInfo(cell.LetterInfo, ColorState.GREEN));
            }));
            tweener.Insert(0.3f, cell.MyTransform.DOScale(1, 0.2f));
        }


        tweener.OnComplete(completeCallback);
        tweener.SetUpdate(true);
    }

    /// <summary>
    /// Clicking a cell is what triggers backspace, so this turns backspace on or off for the whole
    /// row.
    /// </summary>
    public void SetEnableBackSpace(bool enable)
    {
        letterCells.ForEach(x => { x.SetClickable(enable); });
    }

    /// <summary>
    /// Reads letters from the first cell up to the first empty one, turns any HINT among them
    /// GREEN, and moves the input index to the result's length. For example, cells A, P, empty, L
    /// give AP and index 2.
    /// </summary>
    public string GetCurrentUserInput()
    {
        string answer = string.Empty;

        foreach (var cell in letterCells)
        {
            if (cell == null || cell.LetterInfo == null)
            {
                break;
            }

            answer += cell.LetterInfo.Letter.ToString();
            if (cell.LetterInfo.state == ColorState.HINT)
            {
                cell.SetLetter(CopyFromLetterInfo(cell.LetterInfo,ColorState.GREEN));
            }
           
        }

        currentLetterIndex = answer.Length;

        return answer;
    }

    /// <summary>
    /// Broadcasts LetterBackSpace with the cell index. This object's own OnLetterBackSpace receives
    /// it through the listener added in Initialize, as do any other listeners.
    /// </summary>
    private void OnCellClicked(ILetterCell cell)
    {
        if (cell != null)
        {
            Reg.EventDispatcher.DispatchEvent(AppEventType.LetterBackSpace, cell.LetterIndex);

            UserBehaviorUtil.TrackUserBehavior("game", "back_space", true);
        }
    }

    /// <summary>
    /// Returns a new LetterInfo with the same letter and index and the given state, leaving the
    /// given object unchanged.
    /// </summary>
    private LetterInfo CopyFromLetterInfo(LetterInfo info, ColorState state)
    {
        return LetterInfo.Create(info.Letter, info.Index, state);
    }
}
