/*
 * The letter sprites, each named after its letter, so GetSprite('A') gives the sprite named "A".
 */
using UnityEngine;

public class Alphabet : MonoSingleton<Alphabet>
{
    [SerializeField] private Sprite[] letterSprites;

    public Sprite GetSprite(char letter)
    {
        return CollectionHelper.Find(letterSprites, x => StringUtil.IsEqualToIgnoreCase(x.name, letter.ToString()));
    }
}
