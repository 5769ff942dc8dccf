/// <summary>
/// Display states of a letter cell; WordPreviewer turns HINT letters GREEN once they are entered.
/// </summary>
public enum ColorState
{
    None = 0,
    GREEN,
    YELLOW,
    GRAY,
    HINT
}
