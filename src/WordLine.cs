/*
 * Builds and positions one row of letter cells for an answer word inside a parent RectTransform.
 * Call SetParent first, since Initialize sizes the cells from the parent width, then Initialize,
 * then SetAnswer to create the cells, then Layout to place them. FillAnswer later writes letters
 * into the existing cells, and Dispose tears them down so the row can be reused. Clicking a filled
 * cell shows its tip and reports the click to the guide system and to user tracking.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 单词区（线索区）
/// </summary>
public class WordLine : MonoBehaviour
{
	public RectTransform MyTransform;

	protected RectTransform parentTransform;
	protected GameObject letterCellPrefab;

	public List<LetterImageCell> letterCells = new List<LetterImageCell>();

	public int NumOfCells { get; protected set; }

	public Vector2 CellSize { get; protected set; }

	public float Gap { get; protected set; }

    [SerializeField]
    protected float gapCoef = 0.05f;

    private float deltaY = 8;                               //LetterCell修改以来，不添加该值最后一排以及倒数第二排可能会缺一块。

    /// <summary>
    /// 是否已经展示过（SetAnswer过）
    /// </summary>
    public bool HasFilled { get; protected set; }

	public void Initialize(GameObject prefab, int cells)
	{
		letterCellPrefab = prefab;
		NumOfCells = cells;

		Gap = 10f;
		// Fits NumOfCells cells into the parent width, reserving Gap plus deltaY per gap and one
		// more deltaY, then adds deltaY to the height. A width of 500 with 5 cells gives (500 -
		// 4*18 - 8) / 5 = 84, so each cell is 84 by 92.
		var width = (parentTransform.rect.width - (NumOfCells - 1) * (deltaY + Gap) - deltaY) / NumOfCells;
		CellSize = new Vector2(width, width + deltaY);
    }

    public void Dispose()
    {
        letterCells.ForEach((LetterImageCell x) => 
        {
            x.Dispose();
        });
        letterCells.Clear();
        letterCellPrefab = null;
        HasFilled = false;
    }

	public void SetParent(RectTransform parent)
	{
		parentTransform = parent;
		MyTransform.SetParent(parentTransform, false);
	}

	/// <summary>
	/// Instantiates a fresh cell for each index and appends it, so calling this twice without
	/// Dispose leaves extra cells in letterCells. With a null answerState the cells are created
	/// empty and HasFilled stays false.
	/// </summary>
	public void SetAnswer(UserAnswerState answerState)
	{
		for (int i = 0; i < NumOfCells; ++i)
		{
			var cell = Instantiate(letterCellPrefab).GetComponent<LetterImageCell>();
			
			cell.MyTransform.SetParent(MyTransform, false);
			cell.SetSize(CellSize);

            cell.SetClickable(true);

			if(answerState != null)
			{
				var colorState = answerState.GetColorState(i);
                cell.SetLetterColor("#FFFFFF");

				// 字母 transform.SetParent后，立即创建字母粗体描边文字，
				// 字母描边没对齐字母（原因：创建后再设置父节点，粗体描边未重算）
				cell.SetLetter(LetterInfo.Create(answerState.Word[i], i, colorState));
			}
            else
            {
                cell.SetLetter(null);
            }
            cell.RegisterListener(() => { OnCellClicked(cell); });

            letterCells.Add(cell);
		}
		
        HasFilled = !ReferenceEquals(null, answerState);
	}

    /// <summary>
    /// 调用形式为第一次后面调FillAnswer，包括第一次SetAnswer都是空调用的。
    /// </summary>
    /// <param name="answerState"></param>
	public void FillAnswer(UserAnswerState answerState)
	{
		// Expects the cells created by SetAnswer and a non-null answerState whose Word has at
		// least NumOfCells letters.
		for(int i = 0; i < NumOfCells; ++i)
		{
			var colorState = answerState.GetColorState(i);
            letterCells[i].SetLetterColor("#FFFFFF");
			letterCells[i].SetLetter(LetterInfo.Create(answerState.Word[i], i, colorState));
		}
        HasFilled = true;
    }

	public void Layout()
	{
		// Centers the row on x = 0: with cell width 84, 5 cells and gap 10, the first center is
		// (84 - 420 - 40) / 2 = -188 and the rest follow every 94 up to 188. y is half the cell
		// height.
		var singleLineLeftBoundary = (CellSize.x - CellSize.x * NumOfCells - Gap * (NumOfCells - 1)) * 0.5f;
        for (int i = 0; i < NumOfCells; ++i)
		{
			var cell = letterCells[i];
			cell.MyTransform.anchoredPosition = new Vector2(singleLineLeftBoundary + i * (CellSize.x + Gap), CellSize.y * 0.5f);
		}
	}

    private void OnCellClicked(ILetterCell cell)
    {
        // Clicks on empty cells are ignored.
        if (null == cell || null == cell.LetterInfo)
        {
            return;
        }
        cell.ShowTip();
        Reg.EventDispatcher.DispatchEvent<int>(AppEventType.MoveNextGuide, (int)GuideModule.OperatingTipsClicked);
        UserBehaviorUtil.TrackUserBehavior("game", PageEventName.EVENT_TAP_CLUE, true);
    }
}
