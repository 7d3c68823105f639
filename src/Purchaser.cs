using UnityEngine;

/// <summary>
/// Beside NotEnoughCurrencyScript: buys a gem pack through the app store's billing and adds its gems
/// once the store answers paid.
/// </summary>
public class Purchaser : MonoBehaviour
{
    public const int GEM_100_REWARD = 100;
    public const int GEM_500_REWARD = 500;
    public const int GEM_1000_REWARD = 1000;
    public const int GEM_5000_REWARD = 5000;
    public const int GEM_20000_REWARD = 20000;
    public const int GEM_100000_REWARD = 100000;

    private const string GEM_PRODUCT_ID_BEGIN = "gems_";

    public void Buy100Gems() {
        BuyGems(GEM_100_REWARD);
    }

    public void Buy500Gems() {
        BuyGems(GEM_500_REWARD);
    }

    public void Buy1000Gems() {
        BuyGems(GEM_1000_REWARD);
    }

    public void Buy5000Gems() {
        BuyGems(GEM_5000_REWARD);
    }

    public void Buy20000Gems() {
        BuyGems(GEM_20000_REWARD);
    }

    public void Buy100000Gems() {
        BuyGems(GEM_100000_REWARD);
    }

    /// <summary>
    /// The product id is the pack's reward behind "gems_", e.g. "gems_500".
    /// </summary>
    private void BuyGems(int reward) {
        string productId = GEM_PRODUCT_ID_BEGIN + reward;
        if (AppStoreBilling.Purchase(productId)) {
            CurrencyScript.AddRubin(reward);
        } else {
            Debug.Log("Purchase of " + productId + " was not paid");
        }
    }
}
