/*
 * Covers the store: gem names and prices, purchases completed through the UnityPurchasing test
 * hook, and the diamond-to-coin exchange with its cap at the diamond balance.
 */
using UnityEngine.Purchasing;
using Xunit;

public class StoreTests : Play
{
    static int Diamonds => MainScripts<DiamondManager>().Diamond;

    [Fact]
    public void StoreShowsGemTitlesCutBeforeTheBracketAndPrices()
    {
        Start();
        string shown = Do("click Store", "show");
        // Each title is cut before its bracket, which leaves the trailing space seen in the
        // expected text.
        string[] gems = { "Blue", "Red", "Green", "Pink", "Yellow", "Purple" }, prices = { "0.99", "1.99", "3.99", "6.99", "14.99", "24.99" };
        for (int i = 0; i < 6; i++)
            Assert.Contains($"Text {gems[i]}Name: {gems[i]} Gem \nText {gems[i]}Price: ${prices[i]}\n", shown);
    }

    [Fact]
    public void UnpaidPurchaseKeepsDiamondsAndPaidOneAddsTheGems()
    {
        Start("{\"UserDiamond\":5}");
        // Without a paid purchase, the balance stays at 5.
        Do("click AddDiamonds", "click BuyBlue");
        Assert.Equal(5, Diamonds);
        // Makes the next purchase succeed, so buying Red adds 25 and the balance goes from 5 to
        // 30.
        UnityPurchasing.PayNextPurchaseForTest();
        Assert.Contains("Text Diamonds: 30\n", Do("click BuyRed", "show"));
    }

    [Fact]
    public void ExchangeGivesTwentyCoinsPerDiamondCappedAtTheBalance()
    {
        Start("{\"UserCoin\":100,\"UserDiamond\":7}");
        // Three diamonds at 20 coins each give 60, taking coins from 100 to 160 and diamonds from
        // 7 to 4.
        Do("click Store", "click GoExchange", "type DiamondsToGive 3");
        Assert.Contains("Text CoinsToGet: 60\n", Do("show"));
        Do("click Exchange");
        Assert.Equal((160, 4), (MainScripts<CoinManager>().Coin, Diamonds));
        Assert.DoesNotContain("ExchangePopupTitle", Do("show"));
        // Typing 9 while holding 4 caps the field at 4, which gives 80 coins.
        Assert.Contains("Text CoinsToGet: 80\nInputField DiamondsToGive: 4\n", Do("click Store", "click GoExchange", "type DiamondsToGive 9", "show"));
        // An empty amount exchanges nothing.
        Do("type DiamondsToGive ", "click Exchange");
        Assert.Equal((160, 4), (MainScripts<CoinManager>().Coin, Diamonds));
    }
}
