/*
 * The diamond shop. Each product names its SKU, its kind and how it is shown (Normal, Hot or Best);
 * the price is the platform's, a product that also removes ads shows the no-ads tag, and buy hands
 * the SKU to the platform's billing.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ShopDialog : DialogBase<DialogContext>
{
    [Serializable]
    public class Product
    {
        public string sku;
        public SkuType type;
        public SkuStateType state;
        public Text priceText;
        public Text stateText;
        public GameObject noAdsTag;
        public Button buyButton;
    }

    [SerializeField]
    private Product[] products;

    public override DialogType DialogType { get { return DialogType.ShopDialog; } }

    public override void Initialize(DialogContext context)
    {
        base.Initialize(context);

        foreach (var product in products)
        {
            var sku = product.sku;
            product.priceText.text = Reg.PlatformAPI.GetSkuPrice(sku);
            product.stateText.text = product.state == SkuStateType.Normal ? string.Empty : product.state.ToString().ToUpper();
            product.noAdsTag.SetActive(product.type == SkuType.RemoveAds || Reg.PlatformAPI.IsNoAdsPriceSku(sku));
            product.buyButton.onClick.AddListener(() => OnBuyClicked(sku));
        }
        Reg.PlatformAPI.ReportEvent("shop", "show", string.Empty);
    }

    protected override void WillClose()
    {
        foreach (var product in products)
        {
            product.buyButton.onClick.RemoveAllListeners();
        }
        base.WillClose();
    }

    private void OnBuyClicked(string sku)
    {
        SoundHelper.Button();
        Reg.PlatformAPI.BuyCoin(sku);
        UserBehaviorUtil.TrackUserBehavior("shop", "buy_" + sku, true);
    }

    public void OnCloseClicked()
    {
        SoundHelper.Button();
        Close();
        Reg.PlatformAPI.ReportEvent("shop", "close", string.Empty);
    }
}
