/*
 * Holds a player's progress on one level: the answer, the letter pool offered, the hint letters
 * revealed so far and every word entered. GenerateInfo builds it from a LevelVO, either taking the
 * level's given letters or deriving them from the answer. Callers then add entered words and hint
 * letters as play goes on, and ask whether the answer or a given word was already entered.
 */
using System;
using System.Collections.Generic;
using System.Text;

[Serializable]
public class LevelProgressInfo
{
	public bool KeepLetterOrder { get; private set; }

	public int LevelOrder;
	public string Letters;
	public string Answer;
	public string HintLetter;

	// 已经记录的用户输入词
	public List<UserAnswerState> UserAnswerStates;

	public LevelProgressInfo(int order, string answer, string letters, string hintLetter, bool keepOrder)
	{
		LevelOrder = order;
		Answer = answer;
		Letters = letters;
		HintLetter = hintLetter;
		KeepLetterOrder = keepOrder;

		UserAnswerStates = new List<UserAnswerState>();
	}

	public int NumLetters
	{
		get { return !string.IsNullOrEmpty(Letters) ? Letters.Length : 0; }
	}

	public int LengthOfAnswer
	{
		get { return !string.IsNullOrEmpty(Answer) ? Answer.Length : 0; }
	}

	public int NumberOfUserAnswers
	{
		get { return UserAnswerStates.Count <= 0 ? 0 : UserAnswerStates.Count; }
	}

	public UserAnswerState GetUserAnswer(int index)
	{
		// An index at or past the end yields null instead of throwing, but the index must not be
		// negative.
		return index >= UserAnswerStates.Count ? null : UserAnswerStates[index];
	}

	public void AddUserAnswer(UserAnswerState answerState)
	{
		UserAnswerStates.Add(answerState);
	}

	public void AppendHintLetters(params char[] letters)
	{
		if (letters.Length > 0)
		{
			// A null HintLetter seeds an empty builder, so the first hint works on a level with
			// none. An empty call leaves HintLetter untouched.
			var sb = new StringBuilder(HintLetter);
			foreach (var letter in letters)
			{
				sb.Append(letter);
			}
			HintLetter = sb.ToString();
		}
	}

	public bool IncludeCorrectAnswer()
	{
		// Uses an ordinal, case-sensitive match against each stored Word. An empty or null list
		// gives false.
		return !CollectionHelper.IsNullOrEmpty(UserAnswerStates) && UserAnswerStates.Exists(x => Answer.Equals(x.Word));
	}

	public bool Contains(string word)
	{
		// AddUserAnswer does no such check, so duplicates are kept unless the caller tests here
		// first.
		return !CollectionHelper.IsNullOrEmpty(UserAnswerStates) && UserAnswerStates.Exists(x => word.Equals(x.Word));
	}

	public static LevelProgressInfo GenerateInfo(int levelOrder, LevelVO levelVO)
	{
		// Letters
		if (string.IsNullOrEmpty(levelVO.GiveLetters))
		{
			// The pool starts from the answer's unique letters and is padded up to LettersNum. For
			// example, 4 unique letters with LettersNum 7 appends 3 letters, each chosen by
			// GameData.GetSupplyLetter from the pool so far. A LettersNum that is not larger adds
			// nothing.
			var letters = StringUtil.UniqueLetters(levelVO.Answer);
			var supplyCount = levelVO.LettersNum - letters.Length;
			for (int i = 0; i < supplyCount; i++)
			{
				letters += GameData.GetSupplyLetter(letters);
			}

			return new LevelProgressInfo(levelOrder, levelVO.Answer, letters, levelVO.Hint, levelVO.KeepLetters);
		}

		// Given letters are used exactly as stored, and LettersNum is ignored.
		return new LevelProgressInfo(levelOrder, levelVO.Answer, levelVO.GiveLetters, levelVO.Hint, levelVO.KeepLetters);
	}
}
