/*
 * One cell of the answer row: a sprite letter cell that also holds the blinking cursor which marks
 * where the next letter goes (WordPreviewer starts and stops it).
 */
using UnityEngine;

public class PreviewLetterCell : LetterImageCell
{
    [SerializeField]
    protected Cursor cursor;

    public Cursor Cursor => cursor;
}
