/*
 * A clickable letter tile. It holds a LetterInfo, shows that letter's sprite from Alphabet and
 * picks background sprites by the letter's colour state. When clicked it dispatches ClickLetter,
 * and also a guide step while the current level is in a guide. Initialize must run before SetSize
 * because it records the base size and scale. The clickable flag gates OnClicked, and
 * Close/OpenButtonClicked switch button interactability with a grey or white tint.
 */
using static Reg;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class LetterBox : MonoBehaviour
{
    public RectTransform myRectTransform;
    public CanvasGroup CanvasGroup;

    [SerializeField]
    protected Image bgImage;
    [SerializeField]
    protected Image letterImage;
    [SerializeField]
    protected Button clickButton;
    [SerializeField]
    protected ButtonStateSprites[] stateBgSprites;
    private Vector2 originalSize;
    private Vector3 letterOriginalScale;
    private bool clickable = true;

    public LetterInfo LetterInfo
    {
        get;
        protected set;
    }

    public int Index
    {
        get;
        private set;
    }

    public void Initialize()
    {
        // Base values that SetSize scales from; the size they record must be non-zero in both
        // axes.
        originalSize = myRectTransform.sizeDelta;
        letterOriginalScale = letterImage.rectTransform.localScale;
    }

    public void Dispose()
    {
        clickable = false;
    }

    public void SetSize(Vector2 size)
    {
        myRectTransform.sizeDelta = size;
        // Scales the letter by the same ratio as the tile. With an original size of 100×100 and
        // scale 1, a size of 150×80 gives a scale of (1.5, 0.8, 1).
        letterImage.rectTransform.localScale = new Vector3(letterOriginalScale.x * size.x / originalSize.x, letterOriginalScale.y * size.y / originalSize.y, letterOriginalScale.z);
    }

    public void SetLetterColor(string htmlColor)
    {
        letterImage.SetColor(htmlColor);
    }

    public void SetLetter(LetterInfo info)
    {
        LetterInfo = info;
        letterImage.sprite = Alphabet.Instance.GetSprite(LetterInfo.Letter);
        UpdateUI();
    }

    public void SetIndex(int index)
    {
        Index = index;
    }

    public void OnClicked()
    {
        if (clickable)
        {
            int level = GameData.CurrentLevel;
            // ClickLetter is always sent when clickable. The guide argument is 0 for the
            // operation-zone guide and 1 for the how-to-play guide, and the operation zone is
            // checked first.
            EventDispatcher.DispatchEvent(AppEventType.ClickLetter, LetterInfo);
            if (UserStrategy.IsGuideInOperationZone(level))
            {
                EventDispatcher.DispatchEvent(AppEventType.MoveNextGuideLetter, 0);
            }
            else if (UserStrategy.IsGuideInHowPlay(level))
            {
                EventDispatcher.DispatchEvent(AppEventType.MoveNextGuideLetter, 1);
            }
        }
    }

    public void UpdateUI()
    {
        // GRAY uses the second sprite set and every other state uses the first, so stateBgSprites
        // needs at least two entries.
        if(LetterInfo.state == ColorState.GRAY)
        {
            ChangeButtonState(stateBgSprites[1]);
        }
        else
        {
            ChangeButtonState(stateBgSprites[0]);
        }
    }

    private void ChangeButtonState(ButtonStateSprites sprites)
    {
        bgImage.sprite = sprites.NormalSprite;

        // A fresh SpriteState replaces every transition sprite at once, so no sprite from the
        // previous set is left behind.
        SpriteState spriteState = new SpriteState();
        spriteState.highlightedSprite = sprites.HighlightedSprite;
        spriteState.pressedSprite = sprites.PressedSprite;
        spriteState.disabledSprite = sprites.DisabledSprite;
        clickButton.spriteState = spriteState;
    }

    public void SetClickable(bool enable)
    {
        clickable = enable;
    }

    public void CloseButtonClicked()
    {
        // Turns off the button and greys the letter and background; the clickable flag stays as it
        // was.
        clickButton.interactable = false;
        Color c;
        ColorUtility.TryParseHtmlString("#C8C8C8", out c);
        letterImage.color = c;
        bgImage.color = c;
    }

    public void OpenButtonClicked()
    {
        clickButton.interactable = true;
        Color c;
        ColorUtility.TryParseHtmlString("#FFFFFF", out c);
        letterImage.color = c;
        bgImage.color = c;
    }
}
