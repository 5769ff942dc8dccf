/*
 * Keeps a CoinCanvas showing the diamond count. It starts at CurrencyManager.DiamondCount without
 * animation. On every DiamondCountChanged event it either jumps to a lower value or arms a 0.5 s
 * countdown that Update uses to step the shown number up toward numCoins.
 */
using DG.Tweening;
using UnityEngine;

public class CoinAnim : MonoBehaviour
{
    [SerializeField] private CoinCanvas coinCanvas;
    private float countDownTime;
    private float lastTime;
    private int numCoins;
    private float animationDuration = 0.5f;

    private void Awake()
    {
        if (null == this.coinCanvas)
        {
            this.coinCanvas = GetComponent<CoinCanvas>();
        }
        // The handler is found by its name string, so renaming OnDiamondCountChanged breaks the
        // subscription; OnDestroy removes it with the same arguments.
        Reg.EventDispatcher.AddEventListener(AppEventType.DiamondCountChanged, "OnDiamondCountChanged", this, false);
    }

    private void OnDestroy()
    {
        Reg.EventDispatcher.RemoveEventListener(AppEventType.DiamondCountChanged, "OnDiamondCountChanged", this, false);
    }

    public void SetCoins(int coins, bool animated = true)
    {
        this.numCoins = coins;
        this.lastTime = Time.realtimeSinceStartup;
        this.UpdateCoinCount(animated);
    }

    private void Start()
    {
        this.SetCoins(CurrencyManager.DiamondCount, false);
    }

    private void OnDiamondCountChanged(AppEvent<int> evt)
    {
        this.numCoins = evt.Data;
        this.UpdateCoinCount(true);
    }

    private void Update()
    {
        if (this.countDownTime > 0f)
        {
            Sequence seq = DOTween.Sequence();
            seq.AppendInterval(UserStrategy.CalculateAnimDiamond(this.numCoins) * 0.07f + 0.4f);
            seq.AppendCallback(() =>
            {
                float elapsed = Time.realtimeSinceStartup - this.lastTime;
                int coins = this.coinCanvas.GetValue();
                // Moves the remaining gap in proportion to elapsed time over the time left: with
                // 0.1 s elapsed, 0.5 s left, 50 shown and 100 wanted, value is 10, so 60 is shown.
                int value = (int)(elapsed / this.countDownTime * (this.numCoins - coins));
                this.countDownTime -= elapsed;
                if (this.countDownTime <= 0f)
                    this.coinCanvas.SetValue(this.numCoins, false);
                else
                    this.coinCanvas.SetValue(coins + value, false);
            });
        }
        this.lastTime = Time.realtimeSinceStartup;
    }

    private void UpdateCoinCount(bool animated)
    {
        if (!animated)
        {
            this.coinCanvas.SetValue(this.numCoins, false);
            return;
        }
        int value = this.coinCanvas.GetValue();
        // A drop in the count is never animated; only increases start the countdown.
        if (value > this.numCoins)
        {
            this.coinCanvas.SetValue(this.numCoins, false);
            return;
        }
        this.countDownTime = this.animationDuration;
    }
}
