/*
 * Shows the answers as a scrolling column of word lines, one line per answer, with cells sized
 * from the answer length. SetInfo destroys the old lines, resizes the zone, builds a line for each
 * stored answer, lays them out and jumps to the latest one. AppendAnswer then fills the next line,
 * creating one when needed, and animates the container to it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ExtraWordsZone : MonoBehaviour {

    public RectTransform MyTransform;

    [SerializeField]
    protected RectTransform containerTransform;

    [SerializeField]
    protected WordLine wordLinePrefab;

    [SerializeField]
    protected Text descriptionText;

    [SerializeField]
    protected GameObject letterCellPrefab;

    /// <summary>
    /// Index of the line holding the latest answer; -1 when there are no answers.
    /// </summary>
    protected int currentIndex;

    protected int maxLines;

    public List<WordLine> lines = new List<WordLine>();

    protected LevelProgressInfo progressInfo;

    protected Sequence tweener;

    public void Initialize() {
    }

    public void Dispose() {
    }

    public void SetInfo(LevelProgressInfo info) {
        foreach (var item in lines) {
            item.Dispose();
            GameObject.Destroy(item.gameObject);
        }
        lines.Clear();
        if (tweener != null) {
            tweener.Kill();
            tweener = null;
        }
        // Scrolling is reset to the top before rebuilding.
        containerTransform.anchoredPosition = new Vector2(containerTransform.anchoredPosition.x, 0f);

        this.progressInfo = info;
        var gap = 8f;
        var innerGap = 10f;
        // Fits LengthOfAnswer cells across the width, with gap plus innerGap between neighbours
        // and one extra gap. E.g. width 400 and length 5: (400 - 4*18 - 8) / 5 = 64.
        var cellWidth = (MyTransform.rect.width - ((progressInfo.LengthOfAnswer - 1) * (gap + innerGap)) - gap) / progressInfo.LengthOfAnswer;
        Vector2 charSize = new Vector2(cellWidth, cellWidth + gap);
        // The height fits LengthOfAnswer - 1 rows: with 64-wide cells and length 5, charSize.y is
        // 72, so the height is 72 + 3*82 = 318.
        MyTransform.sizeDelta = new Vector2(MyTransform.sizeDelta.x, charSize.y + (progressInfo.LengthOfAnswer - 2) * (charSize.y + innerGap));
        this.Build();
        this.Layout();
        TryUpdatePosition(false);
    }

    private void Build() {
        currentIndex = progressInfo.NumberOfUserAnswers - 1;
        maxLines = progressInfo.NumberOfUserAnswers;
        if (null != descriptionText) {
            // The description shows only while there are no answers.
            descriptionText.gameObject.SetActive(progressInfo.NumberOfUserAnswers <= 0);
        }
        for (int i = 0; i < maxLines; ++i) {
            UserAnswerState answerState = progressInfo.GetUserAnswer(i);
            var line = UnityEngine.Object.Instantiate(wordLinePrefab);
            line.SetParent(this.containerTransform);
            line.Initialize(letterCellPrefab, progressInfo.LengthOfAnswer);
            line.SetAnswer(answerState);
            lines.Add(line);
        }
    }

    private void Layout() {
        for (int i = 0; i < lines.Count; ++i) {
            PlaceLine(i);
        }
    }

    private void PlaceLine(int index) {
        var line = lines[index];
        if (null == line) return;
        // Lines stack downward: line i sits i times (cell height + gap) below the top.
        float offsetY = index * (line.CellSize.y + line.Gap);
        line.MyTransform.anchoredPosition = new Vector2(0, -offsetY);
        line.Layout();
    }

    private void TryUpdatePosition(bool animated) {
        if (tweener != null) {
            tweener.Kill();
            tweener = null;
        }
        if (lines.Count <= 0)
            return;
        var y = currentIndex * (lines[0].CellSize.y + lines[0].Gap);
        if (animated) {
            tweener = DOTween.Sequence();
            tweener.Append(containerTransform.DOAnchorPosY(y, 0.2f));
        }
        else {
            containerTransform.anchoredPosition = new Vector2(containerTransform.anchoredPosition.x, y);
        }
    }

    public void AppendAnswer(UserAnswerState answerState) {
        ++currentIndex;

        // Past the last built line a new line is created and placed; otherwise the existing line
        // at that index is filled.
        if (currentIndex >= maxLines) {
            ++maxLines;
            var line = UnityEngine.Object.Instantiate(wordLinePrefab);
            line.SetParent(this.containerTransform);
            line.Initialize(letterCellPrefab, progressInfo.LengthOfAnswer);
            line.SetAnswer(answerState);
            lines.Add(line);
            this.PlaceLine(currentIndex);
        }
        else {
            lines[currentIndex].FillAnswer(answerState);
        }
        // Runs a 0.2 s animated scroll and kills any scroll already running.
        TryUpdatePosition(true);
        if (null != descriptionText) {
            descriptionText.gameObject.SetActive(false);
        }
    }
}
