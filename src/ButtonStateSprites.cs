/*
 * Groups the sprites for a button's normal, highlighted, pressed and disabled states into one
 * class Unity can serialize.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using DG.Tweening;

[System.Serializable]
public class ButtonStateSprites
{
	public Sprite NormalSprite;
	public Sprite HighlightedSprite;
	public Sprite PressedSprite;
	public Sprite DisabledSprite;
}
