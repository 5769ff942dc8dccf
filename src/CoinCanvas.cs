/*
 * Shows a coin count in a UI Text and keeps a static list of coin-image positions for each
 * instance that does not set ignorePosition. OnCreate registers the position and pushes the
 * starting value, and OnDestroy removes that instance's entry by instance id. GetCoinPosition
 * returns the most recently added position.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;

public class CoinCanvas : MonoBehaviour
{
	[SerializeField]
	protected Image CoinImage;

    [SerializeField]
    protected Text CoinCountText;

    [SerializeField]
    protected int currentValue;
    
    [SerializeField]
    protected bool ignorePosition;

    private class Pair
    {
        public int instanceId;
        public Vector3 position;
    }

    private static List<Pair> CoinPositions { get; set; }
    public static Vector3 GetCoinPosition()
    {
        // IsNullOrEmpty also covers a list not yet created; the fallback is screen center, 50
        // pixels below the top edge, converted through the main camera.
        if (CoinPositions.IsNullOrEmpty())
        {
            return Camera.main.ScreenToWorldPoint(new Vector3(Screen.width * 0.5f, Screen.height - 50f));
        }
        return CoinPositions.Last().position;
    }

    private void OnCreate()
    {
        if (CoinPositions == null)
        {
            CoinPositions = new List<Pair>();
        }

        if (!ignorePosition)
        {
            CoinPositions.Add(new Pair()
            {
                instanceId = GetInstanceID(),
                position = CoinImage.transform.position
            });
        }
        
        SetValue(currentValue, true);
    }

    private void OnDestroy()
    {
        if (!ignorePosition)
        {
            if (!CoinPositions.IsNullOrEmpty())
            {
                var instanceId = GetInstanceID();
                var index = CoinPositions.FindIndex(x => x.instanceId == instanceId);
                if (index >= 0)
                {
                    CoinPositions.RemoveAt(index);
                }
            }
        }
    }

	public void SetValue(int value, bool force = false)
	{
		// force rewrites the text even when the value is unchanged, as OnCreate does with the
		// serialized starting value.
		if (value != currentValue || force)
		{
			currentValue = value;

			if (CoinCountText != null)
			{
				CoinCountText.text = FormatCoinCount();
			}
		}
	}

	public int GetValue()
	{
		return currentValue;
	}

	string FormatCoinCount()
	{
        return Formatter.FormatCoins(currentValue);
    }
}
