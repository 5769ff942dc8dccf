/*
 * Drives one clickable letter cell that shows its letter as a sprite. SetLetter stores the letter
 * data and drops any open tip. UpdateBackground then maps the colour state to the visible parts
 * and to the button's sprite set. ShowTip spawns a LetterCellTip child that explains that state.
 * Click handlers come only through RegisterListener, because Awake clears the button's listeners,
 * and Dispose clears them again before destroying the cell.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class LetterImageCell : MonoBehaviour, ILetterCell
{
    [SerializeField]
    protected RectTransform myTransform;
    [SerializeField]
    protected Button clickButton;         //Buttons cells

    [SerializeField]
    protected Image bgImage;              //Background map
    [SerializeField]
    protected Image letterImage;          //Letter pictures
    [SerializeField]
    protected ButtonStateSprites[] stateBgSprites;  //Background map of different states button
    [SerializeField]
    protected LetterCellTip tipPrefab;    //Alphabet color tips

    /// <summary>
    /// Holds at most one tip at a time. After the tip destroys itself, Unity's null comparison
    /// treats this reference as null, so ShowTip can create a new one.
    /// </summary>
    private LetterCellTip tip;            //It represents a tip

    /// <summary>
    /// Captured in Awake as the reference size that SetSize scales the letter sprite against.
    /// </summary>
    private Vector2 originalSize;         //Size
    private Vector3 letterOriginalScale;  //The original pictures scale European letters

    public RectTransform MyTransform => myTransform;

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
        // Removes any listeners set up in the Inspector, so only handlers added through
        // RegisterListener fire.
        clickButton.onClick.RemoveAllListeners();
        originalSize = MyTransform.sizeDelta;
        letterOriginalScale = letterImage.rectTransform.localScale;
    }



    //Size setting letters
    public void SetSize(Vector2 size)
    {
        // Relies on Awake having already stored originalSize and letterOriginalScale.
        MyTransform.sizeDelta = size;
        // Scales the letter sprite by the same ratio as the cell: an original 100x100 cell at
        // scale 1 resized to 150x120 gives a scale of 1.5 by 1.2, with z unchanged.
        letterImage.rectTransform.localScale = new Vector3(letterOriginalScale.x * size.x / originalSize.x, letterOriginalScale.y * size.y / originalSize.y, letterOriginalScale.z);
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
        // A string that does not parse leaves the current colour unchanged.
        if (ColorUtility.TryParseHtmlString(htmlColor, out var color))
        {
            letterImage.color = color;
        }
    }

    //Alphabet inside cells information
    public void SetLetter(LetterInfo info)
    {
        LetterInfo = info;
        // An open tip describes the old state, so it is removed before the cell changes.
        if (null != tip)
        {
            tip.Dispose();
            tip = null;
        }
        UpdateBackground();
        // A null letter leaves the cell as the empty background that UpdateBackground set.
        if (LetterInfo != null)
        {
            letterImage.sprite = Alphabet.Instance.GetSprite(LetterInfo.Letter);
            // Runs after UpdateBackground, so the letter sprite is also shown for None, which
            // UpdateBackground had hidden.
            letterImage.gameObject.SetActive(true);
        }
    }

    //Update background 
    private void UpdateBackground()
    {
        if (LetterInfo == null)
        {
            letterImage.gameObject.SetActive(false);
            bgImage.gameObject.SetActive(true);
            ChangeButtonState(stateBgSprites[0]);
            return;
        }

        switch (LetterInfo.state)
        {
            case ColorState.None:
                letterImage.gameObject.SetActive(false);
                bgImage.gameObject.SetActive(true);
                ChangeButtonState(stateBgSprites[0]);
                break;
            case ColorState.GREEN:
                letterImage.gameObject.SetActive(true);
                bgImage.gameObject.SetActive(true);
                ChangeButtonState(stateBgSprites[1]);
                break;
            case ColorState.YELLOW:
                letterImage.gameObject.SetActive(true);
                bgImage.gameObject.SetActive(true);
                ChangeButtonState(stateBgSprites[2]);
                break;
            case ColorState.GRAY:
                letterImage.gameObject.SetActive(true);
                bgImage.gameObject.SetActive(true);
                ChangeButtonState(stateBgSprites[0]);
                break;
            // HINT hides the background and keeps the button sprites from the previous state.
            case ColorState.HINT:
                letterImage.gameObject.SetActive(true);
                bgImage.gameObject.SetActive(false);
                break;
        }
    }

    //Cell state switching different images
    private void ChangeButtonState(ButtonStateSprites sprites)
    {
        bgImage.sprite = sprites.NormalSprite;

        // A fresh SpriteState ensures the highlighted, pressed and disabled images all follow the
        // new state together.
        SpriteState spriteState = new SpriteState();
        spriteState.highlightedSprite = sprites.HighlightedSprite;
        spriteState.pressedSprite = sprites.PressedSprite;
        spriteState.disabledSprite = sprites.DisabledSprite;
        clickButton.spriteState = spriteState;
    }

    //Display button was clicked, at the letter cells appear drop-down prompt
    public void ShowTip()
    {
        // Only one tip per cell, so taps while a tip is showing do nothing. LetterInfo must
        // already be set, because its state is read.
        if (null == tip)
        {
            tip = Instantiate(tipPrefab);
            tip.MyTransform.SetParent(MyTransform, false);
            // Places the tip at the cell's height less 10: in a 100-tall cell it sits at y 90.
            tip.MyTransform.anchoredPosition = new Vector2(0, MyTransform.sizeDelta.y - 10);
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
        // Deactivating first hides the cell at once, because Destroy only takes effect at the end
        // of the frame.
        gameObject.SetActive(false);
        GameObject.Destroy(gameObject);
    }
}


/// <summary>
/// Plain serializable data for one letter: the character, its position and its colour state. Create
/// defaults the state to None.
/// </summary>
[Serializable]
public class LetterInfo
{
    public char Letter;
    public int Index;
    public ColorState state;

    public static LetterInfo Create(char letter, int index, ColorState state = ColorState.None)
    {
        return new LetterInfo { Letter = letter, Index = index, state = state };
    }
}
