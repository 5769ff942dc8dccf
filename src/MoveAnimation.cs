/*
 * Slides a UI element in from one side and back out. Awake records the resting x or y for the
 * chosen direction and parks the element length units beyond it. Show plays a bounce-in sequence
 * and Dismiss slides the element out. Each first kills any running sequence, so only one drives
 * the transform.
 */
using DG.Tweening;
using UnityEngine;

public class MoveAnimation : MonoBehaviour
{
	public enum Direction
	{
		Left,
		Right,
		Bottom,
		Top,
	}

	public float length = 190f;
	public float distance = 30f;
	public float delayTime = 0.4f;
	[SerializeField]
	RectTransform myTransform;
	public Direction direction;
	float originValue;

	Sequence sequence;

	void Awake()
	{
		if (null == myTransform)
		{
			myTransform = GetComponent<RectTransform>();
		}

		// direction is read only here. originValue holds x for Left and Right and y for Bottom and
		// Top, so changing direction after Awake would mix axes.
		switch (direction)
		{
			case Direction.Left:
				originValue = myTransform.anchoredPosition.x;
				myTransform.anchoredPosition = new Vector2(
					originValue - length,
					myTransform.anchoredPosition.y);
				break;
			case Direction.Right:
				originValue = myTransform.anchoredPosition.x;
				myTransform.anchoredPosition = new Vector2(
					originValue + length,
					myTransform.anchoredPosition.y);
				break;
			case Direction.Bottom:
				originValue = myTransform.anchoredPosition.y;
				myTransform.anchoredPosition = new Vector2(
					myTransform.anchoredPosition.x,
					originValue - length);
				break;
			case Direction.Top:
				originValue = myTransform.anchoredPosition.y;
				myTransform.anchoredPosition = new Vector2(
					myTransform.anchoredPosition.x,
					originValue + length);
				break;
		}
	}

	void OnDestroy()
	{
		sequence.Kill(false);
		sequence = null;
	}

	public void Show()
	{
		// Killing without completing leaves the element where it stopped. The zero-length first
		// step then jumps it offscreen, so Show always starts from the same spot.
		sequence.Kill(false);
		sequence = null;

		sequence = DOTween.Sequence();
		switch (direction)
		{
			case Direction.Left:
				sequence.Append(myTransform.DOAnchorPosX(originValue - length, 0f));
				// With the defaults the steps total delayTime. It takes 0.2 s to overshoot to
				// origin + 30, 0.1 s back to origin - 10 and 0.1 s to settle, entering from origin
				// - 190.
				sequence.Append(myTransform.DOAnchorPosX(originValue + distance, delayTime / 4f * 2)
					.SetEase(Ease.OutQuart));
				sequence.Append(myTransform.DOAnchorPosX(originValue - distance / 3f, delayTime / 4f)
					.SetEase(Ease.InOutCubic));
				sequence.Append(myTransform.DOAnchorPosX(originValue, delayTime / 4f)
					.SetEase(Ease.InQuad));
				break;

			case Direction.Right:
				sequence.Append(myTransform.DOAnchorPosX(originValue + length, 0f));
				// Right, Bottom and Top repeat these steps, mirrored for their side and axis.
				sequence.Append(myTransform.DOAnchorPosX(originValue - distance, delayTime / 4f * 2)
					.SetEase(Ease.OutQuart));
				sequence.Append(myTransform.DOAnchorPosX(originValue + distance / 3f, delayTime / 4f)
					.SetEase(Ease.InOutCubic));
				sequence.Append(myTransform.DOAnchorPosX(originValue, delayTime / 4f)
					.SetEase(Ease.InQuad));
				break;

			case Direction.Bottom:
				sequence.Append(myTransform.DOAnchorPosY(originValue - length, 0f));
				sequence.Append(myTransform.DOAnchorPosY(originValue + distance, delayTime / 4f * 2)
					.SetEase(Ease.OutQuart));
				sequence.Append(myTransform.DOAnchorPosY(originValue - distance / 3f, delayTime / 4f)
					.SetEase(Ease.InOutCubic));
				sequence.Append(myTransform.DOAnchorPosY(originValue, delayTime / 4f)
					.SetEase(Ease.InQuad));
				break;

			case Direction.Top:
				sequence.Append(myTransform.DOAnchorPosY(originValue + length, 0f));
				sequence.Append(myTransform.DOAnchorPosY(originValue - distance, delayTime / 4f * 2)
					.SetEase(Ease.OutQuart));
				sequence.Append(myTransform.DOAnchorPosY(originValue + distance / 3f, delayTime / 4f)
					.SetEase(Ease.InOutCubic));
				sequence.Append(myTransform.DOAnchorPosY(originValue, delayTime / 4f)
					.SetEase(Ease.InQuad));
				break;
		}
	}

	public void Dismiss(TweenCallback callback = null)
	{
		sequence.Kill(false);
		sequence = null;
		sequence = DOTween.Sequence();

		switch (direction)
		{
			case Direction.Left:
				// The exit takes the whole delayTime and ends at the offscreen spot Awake chose.
				sequence.Append(myTransform.DOAnchorPosX(originValue - length, delayTime));
				break;

			case Direction.Right:
				sequence.Append(myTransform.DOAnchorPosX(originValue + length, delayTime));
				break;

			case Direction.Bottom:
				sequence.Append(myTransform.DOAnchorPosY(originValue - length, delayTime));
				break;

			case Direction.Top:
				sequence.Append(myTransform.DOAnchorPosY(originValue + length, delayTime));
				break;
		}

		// Runs only if this exit completes; a later Show or Dismiss kills it without completing,
		// which skips OnComplete.
		if (null != callback)
		{
			sequence.OnComplete(callback);
		}
	}
}
