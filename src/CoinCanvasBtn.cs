/*
 * Hooks the button's click to an empty handler in Start and removes every listener on that button
 * when destroyed.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinCanvasBtn : MonoBehaviour
{
	[SerializeField]
	public Button CoinBtn;
	void Start()
	{
		CoinBtn.onClick.AddListener(OnBtnClicked);
	}

	void OnDestroy()
	{
		CoinBtn.onClick.RemoveAllListeners();
	}

	void OnBtnClicked()
	{

	}
}
