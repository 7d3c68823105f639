using UnityEngine;

/// <summary>
/// Keeps the gold and gem ("rubin") balances in PlayerPrefs, like ConfigScript, and shortens amounts for
/// the UI.
/// </summary>
public static class CurrencyScript
{
    private static string GOLD_KEY = "gold";
    private static string RUBIN_KEY = "rubin";

    public static void AddGold(int amount) {
        PlayerPrefs.SetInt(GOLD_KEY, PlayerPrefs.GetInt(GOLD_KEY, 0) + amount);
    }

    public static void UseGold(int amount) {
        AddGold(-amount);
    }

    public static bool IsGoldUsagePossible(int amount) {
        return PlayerPrefs.GetInt(GOLD_KEY, 0) >= amount;
    }

    public static string GetGoldForView() {
        return ConvertAmountToView(PlayerPrefs.GetInt(GOLD_KEY, 0));
    }

    public static void AddRubin(int amount) {
        PlayerPrefs.SetInt(RUBIN_KEY, GetRubin() + amount);
    }

    public static void UseRubin(int amount) {
        AddRubin(-amount);
    }

    public static bool IsRubinUsagePossible(int amount) {
        return GetRubin() >= amount;
    }

    public static int GetRubin() {
        return PlayerPrefs.GetInt(RUBIN_KEY, 0);
    }

    public static string GetRubinForView() {
        return ConvertAmountToView(GetRubin());
    }

    /// <summary>
    /// 500 stays "500", 2400 gives "2.4K", 100000 "100K" and 1000000 "1M". One decimal at most, cut
    /// rather than rounded, so 99990 gives "99.9K".
    /// </summary>
    public static string ConvertAmountToView(int amount) {
        if (amount < 1000) {
            return amount + "";
        } else if (amount < 1000000) {
            return ConvertTenthsToView(amount / 100) + "K";
        }
        return ConvertTenthsToView(amount / 100000) + "M";
    }

    private static string ConvertTenthsToView(int tenths) {
        if (tenths % 10 == 0) {
            return tenths / 10 + "";
        }
        return tenths / 10 + "." + tenths % 10;
    }
}
