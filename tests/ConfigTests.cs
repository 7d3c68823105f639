/*
 * Checks ConfigScript and CurrencyScript against empty PlayerPrefs: the high score and previous
 * score, ad timers that grow with game time between saves, and the short K/M view of amounts.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ConfigTests : GameTest
{
    [Fact]
    public void ABeatenHighScoreIsStoredAndTheOldOneKeptAsPrevious() {
        // 150 beats 120, so 120 becomes the previous score; 100 beats nothing and changes neither.
        ConfigScript.SaveScore(120);
        ConfigScript.SaveScore(150);
        ConfigScript.SaveScore(100);

        Assert.Equal((150, 120), (ConfigScript.GetMyHighScore(), ConfigScript.GetPrevScore()));
    }

    [Fact]
    public void AdTimersAddTheSecondsSinceTheLastSave() {
        Assert.Equal((301f, 301f), (ConfigScript.GetGoldAdPassTime(), ConfigScript.GetRubinAdPassTime()));
        ConfigScript.ResetGoldAdPassTime();
        ConfigScript.ResetRubinAdPassTime();
        Assert.Equal(0f, ConfigScript.GetGoldAdPassTime());

        // Both timers start at 301. After the resets, 5 s and then 3 s of frames give gold 5 + 3 =
        // 8 over two saves, and rubin 8 in one save counted from its reset.
        Frames(1, 5f);
        ConfigScript.SaveGoldAdPassTime();
        Frames(1, 3f);
        ConfigScript.SaveGoldAdPassTime();
        ConfigScript.SaveRubinAdPassTime();

        Assert.Equal((8f, 8f), (ConfigScript.GetGoldAdPassTime(), ConfigScript.GetRubinAdPassTime()), new FloatComparer());
    }

    [Fact]
    public void AmountsAreShortenedToOneDecimalAtMost() {
        // 14490 reads 14.4K and 2550000 reads 2.5M, so the decimal is cut rather than rounded.
        int[] amounts = { 999, 1000, 2400, 14490, 100000, 999999, 1000000, 2550000 };
        string[] views = { "999", "1K", "2.4K", "14.4K", "100K", "999.9K", "1M", "2.5M" };

        Assert.Equal(views, System.Array.ConvertAll(amounts, CurrencyScript.ConvertAmountToView));
    }
}

/// <summary>Pairs of floats equal to four decimals.</summary>
public class FloatComparer : IEqualityComparer<(float, float)>
{
    public bool Equals((float, float) a, (float, float) b) {
        return System.Math.Abs(a.Item1 - b.Item1) < 1e-4 && System.Math.Abs(a.Item2 - b.Item2) < 1e-4;
    }

    public int GetHashCode((float, float) pair) {
        return 0;
    }
}
