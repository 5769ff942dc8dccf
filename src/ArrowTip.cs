/*
 * Bobs an arrow image up and down as an endless tween sequence, and resets it to its resting
 * height when stopped.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ArrowTip : MonoBehaviour 
{
	[SerializeField] private Image barImage;
	[SerializeField] private Image arrowImage;

	private Sequence tweener;

	private void OnDestroy()
	{
		tweener.Kill();
		tweener = null;
	}

	public void PlayAnim()
	{
		// Builds the sequence only when none exists, so repeated calls don't stack animations;
		// each loop rises to y 35 and drops to 25 in 0.25 seconds each.
		if (tweener == null)
		{
			tweener = DOTween.Sequence();
			tweener.Append(arrowImage.rectTransform.DOAnchorPosY(35f, 0.25f));
			tweener.Append(arrowImage.rectTransform.DOAnchorPosY(25f, 0.25f));
			tweener.SetLoops(-1);
		}
	}

	public void StopAnim()
	{
		tweener.Kill();
		tweener = null;
		// Snaps back to y 25, the bottom of the loop, keeping the current x.
		arrowImage.rectTransform.anchoredPosition = new Vector2(arrowImage.rectTransform.anchoredPosition.x, 25f);
	}
}
