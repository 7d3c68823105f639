/*
 * Exercises the main menu scene: the background music object and its track choice, sound settings,
 * the upgrades panel and its prices, and the not-enough-currency panels with their gem packs. It
 * also covers the ranking panel fed by a local RankingServer and two UI animations. Tests set
 * PlayerPrefs through ConfigScript and CurrencyScript before loading, so the scene starts with
 * those values, then act through SendMessage and frames.
 */
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MainMenuTests : GameTest
{
    private static BGMusicScript.Music[] Musics => Find<BGMusicScript>("BackgroundMusic").musics;

    /// <summary>
    /// Fails the test unless exactly one track is playing, and returns that track.
    /// </summary>
    private static BGMusicScript.Music PlayingTrack => Assert.Single(Musics, m => m.audioSource.isPlaying);

    [Fact]
    public void MusicPlaysTheDefaultTrackAndThenTheNewChoiceAfterAChange() {
        Load("mainmenu");
        Assert.Same(Musics[0], PlayingTrack);
        Assert.True(Musics[0].audioSource.loop);

        // Index, genre and the changed flag are set together; one frame later the chosen track
        // loops and the flag is cleared.
        ConfigScript.SetBackgroundMusicIndex(2);
        ConfigScript.SetBackgroundMusicGenre("acoustic");
        ConfigScript.SetBackgroundMusicChanged(true);
        Frames(1);

        Assert.Same(Musics[2], PlayingTrack);
        Assert.True(Musics[2].audioSource.loop);
        Assert.False(ConfigScript.IsBackgroundMusicChanged());
    }

    [Fact]
    public void GenreModePlaysTheMatchingTrackAndShuffleADifferentOneOnceATrackStops() {
        ConfigScript.SetBackgroundMusicIndex(1);
        ConfigScript.SetBackgroundMusicGenre("electronic");
        Load("mainmenu");
        Assert.Same(Musics[1], PlayingTrack);
        Assert.True(Musics[1].audioSource.loop);

        // Shuffle plays tracks without looping; stopping the current one makes the next frame
        // start a different track.
        ConfigScript.SetBackgroundMusicToShuffle();
        ConfigScript.SetBackgroundMusicChanged(true);
        Frames(1);
        BGMusicScript.Music shuffled = PlayingTrack;
        Assert.False(shuffled.audioSource.loop);

        shuffled.audioSource.Stop();
        Frames(1);
        Assert.NotSame(shuffled, PlayingTrack);
        Assert.False(PlayingTrack.audioSource.loop);
    }

    [Fact]
    public void SoundSettingsSetTheVolumeAndMusicOffPlaysNothing() {
        ConfigScript.SetSoundStatus(false);
        // The volume follows the sound setting at once, with no scene or frame needed.
        Assert.Equal(0f, AudioListener.volume);
        ConfigScript.SetSoundStatus(true);
        Assert.Equal(1f, AudioListener.volume);

        ConfigScript.SetMusicStatus(false);
        Load("mainmenu");
        Assert.False(ConfigScript.getMusicStatus());
        Assert.DoesNotContain(Musics, m => m.audioSource.isPlaying);
    }

    [Fact]
    public void TheMusicObjectOutlivesSceneLoadsWithoutADouble() {
        Load("mainmenu");
        GameObject music = GameObject.FindWithTag("background_music");

        // The music object found in the main menu is the same object in the game scene. Coming
        // back neither creates a second one nor stops track 0.
        Load("game");
        Assert.Same(music, GameObject.FindWithTag("background_music"));
        Load("mainmenu");
        Assert.Same(music, Assert.Single(GameObject.FindGameObjectsWithTag("background_music")));
        Assert.True(music.GetComponent<BGMusicScript>().musics[0].audioSource.isPlaying);
    }

    [Fact]
    public void BuyingAnUpgradeChargesRaisesTheLevelAndRefreshesThePanel() {
        CurrencyScript.AddRubin(150);
        Load("mainmenu");
        UpgradesScript upgrades = Find<UpgradesScript>("UpgradesPanel");
        // Each bought level adds one child to the bar background, and the skip-level price goes
        // from 100 to 200 gems after the first level.
        Assert.Equal(("Skip 100 Levels 0/30", "100", 0),
                     (upgrades.skipLevelInfoText.text, upgrades.skipLevelPriceText.text, upgrades.skipLevelBarBackground.transform.childCount));

        upgrades.gameObject.SendMessage("OnSkipLevelBuyButtonClicked");
        Frames(1);

        Assert.Equal(1, ConfigScript.GetSkipLevelLevel());
        Assert.Equal(("Skip 100 Levels 1/30", "200", 1),
                     (upgrades.skipLevelInfoText.text, upgrades.skipLevelPriceText.text, upgrades.skipLevelBarBackground.transform.childCount));
        // 150 − 100 leaves 50 gems, and gold, never added, stays at 0.
        Assert.Equal("50", upgrades.gemInfoText.text);
        Assert.Equal("0", upgrades.goldInfoText.text);
    }

    [Fact]
    public void AnUpgradeWithoutTheMoneyOpensTheNotEnoughPanelsAndTheOtherButtonsWork() {
        Load("mainmenu");
        UpgradesScript upgrades = Find<UpgradesScript>("UpgradesPanel");

        upgrades.gameObject.SendMessage("OnBoxSizeBuyButtonClicked");
        upgrades.gameObject.SendMessage("OnHeavyBoxChanceBuyButtonClicked");
        // With no currency, the box-size upgrade opens the gem panel asking for 20 and the
        // heavy-box upgrade opens the gold panel; neither level moves.
        Assert.True(upgrades.notEnoughGemPanel.activeSelf);
        Assert.Equal(20, upgrades.notEnoughGemPanel.GetComponent<NotEnoughCurrencyScript>().requiredGemAmount);
        Assert.True(upgrades.notEnoughGoldPanel.activeSelf);
        Assert.Equal((0, 0), (ConfigScript.GetBoxSizeLevel(), ConfigScript.GetHeavyBoxChanceLevel()));

        upgrades.gameObject.SendMessage("OnInformationButtonClicked");
        Assert.True(upgrades.informationPanel.activeSelf);
        upgrades.gameObject.SendMessage("OnBackButtonPressed");
        Assert.False(upgrades.gameObject.activeSelf);
    }

    [Fact]
    public void TheGoldenBoxChanceIsPaidInGemsAtAGemLevelAndMovesTheChanceFromNormal() {
        ConfigScript.IncrementGoldenBoxChanceLevel();
        ConfigScript.IncrementGoldenBoxChanceLevel();
        CurrencyScript.AddRubin(500);
        CurrencyScript.AddGold(500);
        Load("mainmenu");
        UpgradesScript upgrades = Find<UpgradesScript>("UpgradesPanel");
        // At golden-box level 2 the 500 price is in gems, shown by the gem image. Buying takes all
        // 500 gems, leaves the 500 gold and switches the next price to the gold image.
        Assert.Equal("500", upgrades.goldenBoxChancePriceText.text);
        Assert.True(upgrades.goldenBoxPriceGemImage.gameObject.activeSelf);
        Assert.False(upgrades.goldenBoxPriceGoldImage.gameObject.activeSelf);

        upgrades.gameObject.SendMessage("OnGoldenBoxChanceBuyButtonClicked");

        Assert.Equal((0, "500"), (CurrencyScript.GetRubin(), CurrencyScript.GetGoldForView()));
        Assert.Equal("Golden Box Chance 3/20", upgrades.goldenBoxChanceInfoText.text);
        // The expected 0.67 is 0.03 below the 0.70 default that the heavy-box test restores.
        Assert.Equal((0.67f, 0.04f), (ConfigScript.GetNormalBoxChance(), ConfigScript.GetGoldBoxChance()), new FloatComparer());
        Assert.True(upgrades.goldenBoxPriceGoldImage.gameObject.activeSelf);
    }

    [Fact]
    public void TheHeavyBoxChanceIsPaidInGoldAndResetsBringBackTheDefaults() {
        CurrencyScript.AddGold(100);
        Load("mainmenu");
        UpgradesScript upgrades = Find<UpgradesScript>("UpgradesPanel");

        upgrades.gameObject.SendMessage("OnHeavyBoxChanceBuyButtonClicked");
        // 100 gold pays the first heavy-box level, after which the price reads 200. The chances
        // 0.69 and 0.05 sit 0.01 either side of the 0.70 and 0.04 defaults asserted at the end.
        Assert.Equal(("0", "Heavy Box Chance 1/20", "200"),
                     (CurrencyScript.GetGoldForView(), upgrades.heavyBoxChanceInfoText.text, upgrades.heavyBoxChancePriceText.text));
        Assert.Equal((0.69f, 0.05f), (ConfigScript.GetNormalBoxChance(), ConfigScript.GetHeavyBoxChance()), new FloatComparer());

        // Resetting the upgrades zeroes the level but leaves the chance at 0.05; only
        // ApplyDefaultBoxChanceValues brings the chances back.
        ConfigScript.ResetUpgrades();
        Assert.Equal(0, ConfigScript.GetHeavyBoxChanceLevel());
        Assert.Equal(0.05f, ConfigScript.GetHeavyBoxChance(), 4);
        ConfigScript.ApplyDefaultBoxChanceValues();
        Assert.Equal((0.70f, 0.04f), (ConfigScript.GetNormalBoxChance(), ConfigScript.GetHeavyBoxChance()), new FloatComparer());
    }

    [Fact]
    public void AtTheTopLevelAnUpgradeShowsNoPriceAndCannotBeBoughtAgain() {
        // Sets every upgrade to its top level except skip level, which stops at 29 of 30. Box size
        // tops out at 30 and the two chances at 20.
        for (int i = 0; i < 30; i++) {
            ConfigScript.IncrementBoxSizeLevel();
            if (i < 29) {
                ConfigScript.IncrementSkipLevelLevel();
            }
            if (i < 20) {
                ConfigScript.IncrementGoldenBoxChanceLevel();
                ConfigScript.IncrementHeavyBoxChanceLevel();
            }
        }
        // 99900 gems are exactly the last skip-level price: buying it leaves 0 gems and an empty
        // price text.
        CurrencyScript.AddRubin(99900);
        Load("mainmenu");
        UpgradesScript upgrades = Find<UpgradesScript>("UpgradesPanel");
        Assert.Equal(("", "", ""), (upgrades.boxSizePriceText.text, upgrades.goldenBoxChancePriceText.text, upgrades.heavyBoxChancePriceText.text));
        Assert.Equal(20, upgrades.heavyBoxChanceBarBackground.transform.childCount);

        upgrades.gameObject.SendMessage("OnSkipLevelBuyButtonClicked");
        Assert.Equal(("Skip 100 Levels 30/30", "", 0), (upgrades.skipLevelInfoText.text, upgrades.skipLevelPriceText.text, CurrencyScript.GetRubin()));

        // Every button is pressed again with no money left; the levels stay at their tops and no
        // not-enough panel opens.
        foreach (string button in new[] { "OnSkipLevelBuyButtonClicked", "OnBoxSizeBuyButtonClicked", "OnGoldenBoxChanceBuyButtonClicked", "OnHeavyBoxChanceBuyButtonClicked" }) {
            upgrades.gameObject.SendMessage(button);
        }
        Assert.Equal((30, 30, 20, 20), (ConfigScript.GetSkipLevelLevel(), ConfigScript.GetBoxSizeLevel(), ConfigScript.GetGoldenBoxChanceLevel(), ConfigScript.GetHeavyBoxChanceLevel()));
        Assert.False(upgrades.notEnoughGemPanel.activeSelf || upgrades.notEnoughGoldPanel.activeSelf);
    }

    [Fact]
    public void NotEnoughPanelsCancelBuyUnpaidGemsAndOpenTheGoldStore() {
        CurrencyScript.AddRubin(100);
        Load("mainmenu");
        NotEnoughCurrencyScript gemPanel = Find<NotEnoughCurrencyScript>("NotEnoughGemPanel");
        NotEnoughCurrencyScript goldPanel = Find<NotEnoughCurrencyScript>("NotEnoughGoldPanel");

        gemPanel.gameObject.SetActive(true);
        // A requirement of 250 with 100 held leads to the gems_500 pack. AppStoreBilling does not
        // pay it, so the gems stay at 100 and the panel closes.
        gemPanel.requiredGemAmount = 250;
        string output = Output(() => gemPanel.gameObject.SendMessage("OnGemBuyConfirmButtonClicked"));
        Assert.Contains("gems_500 was not paid", output);
        Assert.Equal(100, CurrencyScript.GetRubin());
        Assert.False(gemPanel.gameObject.activeSelf);

        goldPanel.gameObject.SetActive(true);
        // Confirming on the gold panel closes it and opens the gold store; cancel only closes it.
        goldPanel.gameObject.SendMessage("OnGoldConfirmButtonClicked");
        Assert.True(goldPanel.goldStorePanel.activeSelf);
        Assert.False(goldPanel.gameObject.activeSelf);
        goldPanel.gameObject.SetActive(true);
        goldPanel.gameObject.SendMessage("OnCancelButtonClicked");
        Assert.False(goldPanel.gameObject.activeSelf);
    }

    [Fact]
    public void AShortfallEqualToAPackBuysTheNextPackAndAPaidPurchaseAddsItsGems() {
        Load("mainmenu");
        NotEnoughCurrencyScript gemPanel = Find<NotEnoughCurrencyScript>("NotEnoughGemPanel");
        gemPanel.requiredGemAmount = 100;
        // The next gems_500 purchase is marked as paid, and a requirement of 100 with no gems
        // picks that pack, adding all 500 gems.
        AppStoreBilling.PayNextPurchase("gems_500");

        gemPanel.gameObject.SendMessage("OnGemBuyConfirmButtonClicked");

        Assert.Equal(500, CurrencyScript.GetRubin());
    }

    [Fact]
    public void TheRankingPanelPlacesTheTopScoresAndThePlayersOwnRank() {
        PlayerPrefs.SetString("username", "mira");
        // The scene loads while the server runs. UnityWebRequest completes when sent, so the
        // ranking is placed within Load's two frames, before the server is disposed.
        using (RankingServer server = new RankingServer()) {
            Scenes.rankingUrl = server.Url;
            Load("mainmenu");
        }
        MainRankingScript ranking = Find<MainRankingScript>("RankingPanel");

        Assert.Equal(new[] { "1. ada(2210)", "2. sol(1990)", "3. mira(1840)", "4. jun(1375)", "5. tomek(960)", "6. felix(430)" },
                     ranking.rankingTexts.Take(6).Select(t => t.text));
        // Only the third line, the player's own entry, has the highlight blue of 0.9, compared
        // exactly. Lines past the sixth are hidden, and the own-rank text puts a space before the
        // score.
        Assert.Equal(new[] { false, false, true, false, false, false },
                     ranking.rankingTexts.Take(6).Select(t => t.color.b == 0.9f));
        Assert.DoesNotContain(ranking.rankingTexts.Skip(6), t => t.gameObject.activeSelf);
        Assert.Equal("3. mira (1840)", ranking.myRankingText.text);
    }

    [Fact]
    public void WithTheRankingServerDownNothingIsPlacedAndTheErrorIsLogged() {
        // Disposing the server before the load leaves its URL with nothing listening, so the
        // request fails with a refused connection whose message is printed.
        using (RankingServer server = new RankingServer()) {
            Scenes.rankingUrl = server.Url;
        }
        string output = Output(() => Load("mainmenu"));
        MainRankingScript ranking = Find<MainRankingScript>("RankingPanel");

        Assert.Contains("refused", output);
        Assert.All(ranking.rankingTexts.Append(ranking.myRankingText), t => Assert.Equal("", t.text));
        Assert.All(ranking.rankingTexts, t => Assert.True(t.gameObject.activeSelf));
    }

    [Fact]
    public void TheBlinkingTextTogglesEveryHalfSecondThenHidesItsParent() {
        Load("mainmenu");
        Text text = Find<Text>("BlinkText");
        // Each 0.5 s frame toggles the alpha; on the ninth toggle after the load, the parent is
        // hidden instead.
        Assert.Equal(0f, text.color.a);

        Frames(1, 0.5f);
        Assert.Equal(1f, text.color.a);
        Frames(7, 0.5f);
        Assert.True(text.transform.parent.gameObject.activeSelf);
        Frames(1, 0.5f);
        Assert.False(text.transform.parent.gameObject.activeSelf);

        text.color = new Color(1f, 1f, 1f, 0.5f);
        // StartBlinking runs off the main thread and must return within five seconds, setting the
        // alpha to 0 from the 0.5 set just before.
        Assert.True(Task.Run(() => text.GetComponent<BlinkAnimationScript>().StartBlinking()).Wait(5000));
        Assert.Equal(0f, text.color.a);
    }

    [Fact]
    public void ThePulsePunchesTheScaleAndSettlesBackAfterTenSeconds() {
        Load("mainmenu");
        Transform button = GameObject.Find("PlayButton").transform;
        float largest = 1f;
        // 100 frames of 0.1 s cover the ten seconds; x and y must match on every frame while z
        // stays at 1.
        for (int i = 0; i < 100; i++) {
            Frames(1);
            largest = System.Math.Max(largest, button.localScale.x);
            Assert.Equal((button.localScale.x, 1f), (button.localScale.y, button.localScale.z));
        }

        // iTween's punch swing is sin(8π·progress)·(1 − progress), so the largest x comes from an
        // early peak, and the scale is set back to exactly 1 when the time is up.
        Assert.InRange(largest, 1.1f, 1.3f);
        Assert.Equal((1f, 1f, 1f), (button.localScale.x, button.localScale.y, button.localScale.z));
    }
}
