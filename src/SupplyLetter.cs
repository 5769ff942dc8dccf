/*
 * One entry of Configs/letters_appear: a letter that may fill a level's spare tiles, and its
 * chance relative to the other letters.
 */
using SimpleJSON;

public class SupplyLetter
{
    public string letter;
    public float chance;

    /// <summary>
    /// Null for an entry without a letter or without a chance above 0, which could never be drawn.
    /// </summary>
    public static SupplyLetter ParseInfo(JSONNode data)
    {
        string letter = data["letter"];
        float chance = data["chance"] != null ? data["chance"].AsFloat : 0;
        if (string.IsNullOrEmpty(letter) || chance <= 0)
        {
            return null;
        }
        return new SupplyLetter { letter = letter, chance = chance };
    }
}
