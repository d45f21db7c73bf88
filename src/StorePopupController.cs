/*
 * A store popup. In Awake it fills six gem rows with each product's localized title and price from
 * IAPManager. It forwards purchase clicks to IAPManager by product id and can replace itself with
 * the exchange popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class StorePopupController : MonoBehaviour {

    public Text BlueHeader, BluePrice,
    RedHeader, RedPrice,
    GreenHeader, GreenPrice,
    PinkHeader, PinkPrice,
    YellowHeader, YellowPrice,
    PurpleHeader, PurplePrice;

    /// <summary>
    /// The prefab that GoExchange instantiates.
    /// </summary>
    public GameObject Exchange;

    private void Awake ()
    {
        // All six rows reuse headerText, and each row looks its product up twice: once for the
        // title and once for the price.
        string headerText;

        headerText = IAPManager.Instance.GetProductWithId(Gems.BLUE_GEM).metadata.localizedTitle;
        // A title is cut before its first opening parenthesis when it has one. For example, "Small
        // Pack (X)" becomes "Small Pack " and keeps its trailing space. A title without a
        // parenthesis is used whole.
        BlueHeader.text = headerText.IndexOf("(") == -1 ? headerText : headerText.Substring(0, headerText.IndexOf("("));
        BluePrice.text = IAPManager.Instance.GetProductWithId(Gems.BLUE_GEM).metadata.localizedPriceString;

        headerText = IAPManager.Instance.GetProductWithId(Gems.RED_GEM).metadata.localizedTitle;
        RedHeader.text = headerText.IndexOf("(") == -1 ? headerText : headerText.Substring(0, headerText.IndexOf("("));
        RedPrice.text = IAPManager.Instance.GetProductWithId(Gems.RED_GEM).metadata.localizedPriceString;

        headerText = IAPManager.Instance.GetProductWithId(Gems.GREEN_GEM).metadata.localizedTitle;
        GreenHeader.text = headerText.IndexOf("(") == -1 ? headerText : headerText.Substring(0, headerText.IndexOf("("));
        GreenPrice.text = IAPManager.Instance.GetProductWithId(Gems.GREEN_GEM).metadata.localizedPriceString;

        headerText = IAPManager.Instance.GetProductWithId(Gems.PINK_GEM).metadata.localizedTitle;
        PinkHeader.text = headerText.IndexOf("(") == -1 ? headerText : headerText.Substring(0, headerText.IndexOf("("));
        PinkPrice.text = IAPManager.Instance.GetProductWithId(Gems.PINK_GEM).metadata.localizedPriceString;

        headerText = IAPManager.Instance.GetProductWithId(Gems.YELLOW_GEM).metadata.localizedTitle;
        YellowHeader.text = headerText.IndexOf("(") == -1 ? headerText : headerText.Substring(0, headerText.IndexOf("("));
        YellowPrice.text = IAPManager.Instance.GetProductWithId(Gems.YELLOW_GEM).metadata.localizedPriceString;

        headerText = IAPManager.Instance.GetProductWithId(Gems.PURPLE_GEM).metadata.localizedTitle;
        PurpleHeader.text = headerText.IndexOf("(") == -1 ? headerText : headerText.Substring(0, headerText.IndexOf("("));
        PurplePrice.text = IAPManager.Instance.GetProductWithId(Gems.PURPLE_GEM).metadata.localizedPriceString;
    }

    public void DisposePopup ()
    {
        Destroy(gameObject);
    }

    public void BuyAttempt (string id)
    {
        IAPManager.Instance.OnPurchaseClicked(id);
    }

    public void GoExchange ()
    {
        // The exchange popup is created before this one is destroyed, so the swap happens within a
        // single click.
        Instantiate(Exchange);
        DisposePopup();
    }
}
