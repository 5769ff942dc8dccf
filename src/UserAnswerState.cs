/*
 * One checked word of a level: the word, whether it is the answer, a wrong word or no word at all,
 * and the colour of each of its letters. Kept in LevelProgressInfo, which is saved by
 * BinaryFormatter, so it stays [Serializable].
 */
using System;

[Serializable]
public class UserAnswerState
{
    public string Word;
    public WordState WordState;
    public ColorState[] CharStates;

    public void PutCharState(int index, ColorState state)
    {
        if (CharStates == null)
        {
            CharStates = new ColorState[Word.Length];
        }
        CharStates[index] = state;
    }

    /// <summary>
    /// None for a letter that got no colour, as in a right answer, which is not coloured.
    /// </summary>
    public ColorState GetColorState(int index)
    {
        return CharStates != null && index < CharStates.Length ? CharStates[index] : ColorState.None;
    }
}
