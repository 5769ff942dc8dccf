/*
 * Level definition read by LevelProgressInfo.GenerateInfo. An empty GiveLetters makes the letter
 * pool come from Answer and LettersNum.
 */
using System;

[Serializable]
public class LevelVO
{
	public int Id;
	public int LettersNum;
	public string Answer;
	public string Hint;
	public string GiveLetters;
	// 关卡内字母不乱序
	public bool KeepLetters;
	public string DramaTag;

	// Helper property
	public int LengthOfAnswer
	{
		get { return !string.IsNullOrEmpty(Answer) ? Answer.Length : 0; }
	}
}
