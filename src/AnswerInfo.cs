/*
 * Holds one answer as an ordered list of letter objects plus a correctness flag. Value joins each
 * letter's Letter in order.
 */
using System.Collections.Generic;
using System.Text;

public class AnswerInfo 
{
	public AnswerInfo(bool isCorrect = false, params LetterInfo[] letters) 
	{
		this.IsCorrect = isCorrect;
		this.Letters = new List<LetterInfo>(letters);
	}

	public List<LetterInfo> Letters { get; protected set; }

	public bool IsCorrect { get; protected set; }

	public int NumLetters { get { return Letters != null ? Letters.Count : 0; } }

	public string Value
	{
		get
		{
			if (Letters == null)
				return null;

			StringBuilder sb = new StringBuilder();
			Letters.ForEach(x => sb.Append(x.Letter));
			return sb.ToString();
		}
	}

	public LetterInfo this[int index]
	{ 
		get
		{
			// Only indexes at or past the end return null; they do not throw.
			return index < NumLetters ? Letters[index] : null;
		}
	}

	public void AddLetters(params LetterInfo[] letters)
	{
		Letters.AddRange(letters);
	}

	public void Clear()
	{
		Letters.Clear();
		IsCorrect = false;
	}

	/// <summary>
	/// Drops letters from the end until leftLetterNum remain; for example, 5 letters with
	/// BackSpace(2) keeps the first two, and a count at or above the length changes nothing.
	/// </summary>
	public void BackSpace(int leftLetterNum)
	{
		while(Letters.Count > leftLetterNum)
		{
			Letters.RemoveAt(Letters.Count - 1);
		}
	}
}
