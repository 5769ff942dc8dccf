/*
 * Gives a letter cell that shows its letter as Text, with the same click, tip and state handling
 * as the sprite-based cell. SetLetter stores the data, removes an open tip, lets UpdateBackground
 * choose the visible parts and button sprites by colour state, then shows the letter. ShowTip adds one
 * LetterCellTip child for the current state. SetSize only resizes the rect, because the text needs
 * no separate scale.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class LetterTextCell : MonoBehaviour, ILetterCell
{
    [SerializeField]
    protected RectTransform myTransform;
    [SerializeField]
    protected Button clickButton;     //Buttons cells

    [SerializeField]
    protected Image bgImage;          //Background map
    [SerializeField]
    protected Text letterText;        //letter
    /// <summary>
    /// Indexed by state: 0 for empty, None and GRAY, 1 for GREEN, 2 for YELLOW, so at least three
    /// entries are needed.
    /// </summary>
    [SerializeField]
    protected ButtonStateSprites[] stateBgSprites;  //Background map of different button state
    [SerializeField]
    protected LetterCellTip tipPrefab;    //Alphabet color tips

    /// <summary>
    /// Holds at most one tip. After the tip destroys itself, Unity's null check sees this as null
    /// again.
    /// </summary>
    private LetterCellTip tip;

    public RectTransform MyTransform => myTransform;

    // Letter cell internal information
    public LetterInfo LetterInfo
    {
        get;
        protected set;
    }

    public int LetterIndex
    {
        get;
        set;
    }

    private void Awake()
    {
        // Clears Inspector listeners so only handlers added through RegisterListener fire.
        clickButton.onClick.RemoveAllListeners();
    }

    //Size setting letters
    public void SetSize(Vector2 size)
    {
        MyTransform.sizeDelta = size;
    }

    //No further Click
    public void SetClickable(bool clickable)
    {
        clickButton.interactable = clickable;
    }

    // Set up button triggers the event when clicked
    public void RegisterListener(UnityAction action)
    {
        clickButton.onClick.AddListener(action);
    }

    // Button cell is no longer listening for click events
    public void UnregisterListener(UnityAction action)
    {
        clickButton.onClick.RemoveListener(action);
    }


    // Letter cells color
    public void SetLetterColor(string htmlColor)
    {
        // A string that does not parse leaves the text colour unchanged.
        if (ColorUtility.TryParseHtmlString(htmlColor, out var color))
        {
            letterText.color = color;
        }
    }

    //Alphabet inside cells information
    public void SetLetter(LetterInfo info)
    {
        LetterInfo = info;
        // An open tip would describe the old state, so it goes before the new state is applied.
        if (null != tip)
        {
            tip.Dispose();
            tip = null;
        }
        UpdateBackground();
        if (LetterInfo != null)
        {
            letterText.text = LetterInfo.Letter.ToString();
            letterText.gameObject.SetActive(true);
        }
    }

    //Update background
    private void UpdateBackground()
    {
        // No letter: the cell shows only the empty background sprite set.
        if (LetterInfo == null)
        {
            letterText.gameObject.SetActive(false);
            bgImage.gameObject.SetActive(true);
            ChangeButtonState(stateBgSprites[0]);
            return;
        }

        UnityUtil.SetAlpha(bgImage, 1f);
        switch (LetterInfo.state)
        {
            case ColorState.None:
                letterText.gameObject.SetActive(false);
                bgImage.gameObject.SetActive(true);
                ChangeButtonState(stateBgSprites[0]);
                break;
            case ColorState.GREEN:
                letterText.gameObject.SetActive(true);
                bgImage.gameObject.SetActive(true);
                ChangeButtonState(stateBgSprites[1]);
                break;
            case ColorState.YELLOW:
                letterText.gameObject.SetActive(true);
                bgImage.gameObject.SetActive(true);
                ChangeButtonState(stateBgSprites[2]);
                break;
            case ColorState.GRAY:
                letterText.gameObject.SetActive(true);
                bgImage.gameObject.SetActive(true);
                ChangeButtonState(stateBgSprites[0]);
                break;
            // HINT hides the background and keeps whatever button sprites the previous state set.
            case ColorState.HINT:
                letterText.gameObject.SetActive(true);
                bgImage.gameObject.SetActive(false);
                break;
        }
    }

    //Cell state switching different images
    private void ChangeButtonState(ButtonStateSprites sprites)
    {
        bgImage.sprite = sprites.NormalSprite;

        // A fresh SpriteState ensures all of the button's press and hover images switch to the new
        // state together.
        SpriteState spriteState = new SpriteState();
        spriteState.highlightedSprite = sprites.HighlightedSprite;
        spriteState.pressedSprite = sprites.PressedSprite;
        spriteState.disabledSprite = sprites.DisabledSprite;
        clickButton.spriteState = spriteState;
    }

    //Display button was clicked, at the letter cells appear drop-down prompt
    public void ShowTip()
    {
        // Only one tip per cell. LetterInfo must be set, because its state picks the tip's look.
        if (null == tip)
        {
            tip = Instantiate(tipPrefab);
            tip.MyTransform.SetParent(MyTransform, false);
            // The height counts both the tip and half the cell: an 80-tall tip over a 100-tall
            // cell sits at 80 + 50 - 50 = 80.
            tip.MyTransform.anchoredPosition = new Vector2(0, tip.MyTransform.sizeDelta.y + MyTransform.sizeDelta.y * 0.5f - 50f);
            tip.SetState(LetterInfo.state);
        }
    }

    public void Dispose()
    {
        clickButton.onClick.RemoveAllListeners();
        if (null != tip)
        {
            tip.Dispose();
            tip = null;
        }
        // Hides the cell at once, because Destroy only applies at the end of the frame.
        gameObject.SetActive(false);
        GameObject.Destroy(gameObject);
    }
}
