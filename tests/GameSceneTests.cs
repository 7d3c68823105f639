/*
 * Drives the game scene through Engine frames: drops that land or miss, the continue panel and its
 * prices, pausing, scene changes, the box generator, upgrades, wind and ad rewards. Each test
 * loads the scene with two frames and changes state through ConfigScript or SendMessage. It then
 * runs more frames before checking objects found by name or tag.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class GameSceneTests : GameTest
{
    /// <summary>
    /// Looked up on each use, so after a scene load it returns the new scene's script.
    /// </summary>
    private static MainScript Main => Camera.main.GetComponent<MainScript>();

    [Fact]
    public void ALandingStacksTheBoxAndAMissEndsTheGame() {
        Load("game");
        ScrollerScript scroller = Camera.main.GetComponent<ScrollerScript>();
        GameObject box = FallingBox();
        float cameraHeight = Camera.main.transform.position.y;

        Program.Drop(true);
        Frames(1);

        Assert.Equal(0.2f, scroller.fallDiff, 4);
        Assert.Same(box, scroller.GetTopBox());
        Assert.Equal(cameraHeight + 1f, Camera.main.transform.position.y, 4);
        Assert.Equal((1, 1), (Main.level, Main.score));
        Assert.NotSame(box, FallingBox());
        Assert.True(FallingBox().activeSelf);

        // A miss needs two frames before the score of 1 is stored as the high score and the
        // continue panel opens; the level stays at 1.
        Program.Drop(false);
        Frames(2);

        Assert.Equal(1, ConfigScript.GetMyHighScore());
        Assert.True(Main.continuePanel.activeSelf);
        Assert.Equal(1, Main.level);
    }

    [Fact]
    public void AContinueReloadsTheLevelWithTheHigherPricesNext() {
        CurrencyScript.AddGold(1000);
        Load("game");
        Main.level = 250;
        Main.score = 7;
        Program.Drop(false);
        Frames(2);
        // At level 250 the prices read 400 gold and 60 gems. After one respawn they double to 800
        // and 120.
        Assert.Equal(("400", "60"), (Find<Text>("GoldPrice").text, Find<Text>("GemPrice").text));

        GameObject.Find("ContinuePanel").SendMessage("RespawnWithAd");
        Frames(2);
        Assert.Equal((250, 7, 1), (Main.level, Main.score, Main.respawnCounter));
        Assert.False(Main.continuePanel.activeSelf);

        Program.Drop(false);
        Frames(2);
        Assert.Equal(("800", "120"), (Find<Text>("GoldPrice").text, Find<Text>("GemPrice").text));

        GameObject.Find("ContinuePanel").SendMessage("RespawnWithGold");
        Frames(2);
        Assert.Equal((250, 7, 2), (Main.level, Main.score, Main.respawnCounter));
        // The gold respawn paid the 800 then shown, leaving 1000 − 800 = 200.
        Assert.Equal("200", CurrencyScript.GetGoldForView());
    }

    [Fact]
    public void AContinueWithoutTheMoneyOpensTheNotEnoughPanelsAndCancelShowsTheGameOverMenu() {
        Load("game");
        Program.Drop(false);
        Frames(2);
        ContinuePanelScript continuePanel = Find<ContinuePanelScript>("ContinuePanel");

        // With no currency, each respawn opens its own not-enough panel and both stay open; the
        // gem panel asks for the 20-gem price.
        continuePanel.gameObject.SendMessage("RespawnWithGem");
        continuePanel.gameObject.SendMessage("RespawnWithGold");
        Assert.True(continuePanel.notEnoughGemPanel.activeSelf);
        Assert.Equal(20, continuePanel.notEnoughGemPanel.GetComponent<NotEnoughCurrencyScript>().requiredGemAmount);
        Assert.True(continuePanel.notEnoughGoldPanel.activeSelf);

        continuePanel.gameObject.SendMessage("OnCancelButtonClicked");
        Assert.False(continuePanel.gameObject.activeSelf);
        Assert.True(continuePanel.gameOverMenu.activeSelf);
    }

    [Fact]
    public void PausingStopsTimeAndShowsTheGameUntilResumed() {
        CurrencyScript.AddGold(2400);
        CurrencyScript.AddRubin(5);
        Load("game");
        Program.Drop(true);
        Frames(1);

        // Time.time must not move during a paused frame, so the frame after the pause is checked
        // against the time read just before it.
        Camera.main.gameObject.SendMessage("OnPauseButtonPressed");
        float pausedAt = Time.time;
        Frames(1);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(pausedAt, Time.time);
        PauseMenuController pauseMenu = Find<PauseMenuController>("PauseMenu");
        // 2400 gold shows as 2.4K through the same shortening tested in ConfigTests.
        Assert.Equal(new[] { "Score: 1", "Level: 1", "2.4K", "5" },
                     new[] { pauseMenu.scoreInfo, pauseMenu.levelInfo, pauseMenu.goldInfo, pauseMenu.rubinInfo }.Select(t => t.text));

        pauseMenu.gameObject.SendMessage("OnResumeButtonPressed");
        Assert.False(pauseMenu.gameObject.activeSelf);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void RestartAndMainMenuLoadTheirScenesWithTimeRunning() {
        Load("game");
        MainScript firstGame = Main;
        Camera.main.gameObject.SendMessage("OnPauseButtonPressed");
        GameObject.Find("PauseMenu").SendMessage("RestartGame");
        Frames(2);
        Assert.NotSame(firstGame, Main);
        Assert.Equal((1, 1f), (SceneManager.GetActiveScene().buildIndex, Time.timeScale));

        Camera.main.gameObject.SendMessage("OnPauseButtonPressed");
        GameObject.Find("PauseMenu").SendMessage("OnMainMenuButtonPressed");
        // The main menu is active right after the message, with no frame run; index 0 is the main
        // menu and 1 the game.
        Assert.Equal((0, 1f), (SceneManager.GetActiveScene().buildIndex, Time.timeScale));
        Assert.NotNull(GameObject.Find("UpgradesPanel"));
    }

    [Fact]
    public void TheBoxGeneratorSetsTheMassesAndPicksByTheChances() {
        Load("game");
        BoxGeneratorScript generator = Find<BoxGeneratorScript>("BoxGenerator");
        GameObject[] boxes = { generator.normalBox, generator.lightBox, generator.woodBox, generator.heavyBox1,
                               generator.heavyBox2, generator.heavyBox3, generator.goldenBox };
        Assert.Equal(new[] { 1f, 0.5f, 0.8f, 1.2f, 1.5f, 1.8f, 2f }, boxes.Select(b => b.GetComponent<Rigidbody2D>().mass));
        Assert.Equal((1.5f, 1f), (generator.normalBox.transform.localScale.x, generator.normalBox.transform.localScale.y));

        // With every other chance at zero, the golden box is what remains; a heavy chance of 1
        // then gives the first heavy box.
        ConfigScript.SetLightBoxChance(0f);
        ConfigScript.SetWoodBoxChance(0f);
        ConfigScript.SetNormalBoxChance(0f);
        ConfigScript.SetHeavyBoxChance(0f);
        Assert.Same(generator.goldenBox, generator.GetNewBox());
        ConfigScript.SetHeavyBoxChance(1f);
        Assert.Same(generator.heavyBox1, generator.GetNewBox());

        Assert.Same(generator.heavyBox3, generator.GetBoxByName("HeavyBox3"));
        // An unknown name falls back to the normal box.
        Assert.Same(generator.normalBox, generator.GetBoxByName("NoSuchBox"));
    }

    [Fact]
    public void UpgradesTakeEffectInANewGame() {
        ConfigScript.IncrementSkipLevelLevel();
        ConfigScript.IncrementSkipLevelLevel();
        for (int i = 0; i < 10; i++) {
            ConfigScript.IncrementBoxSizeLevel();
        }
        ConfigScript.SetLightBoxChance(0f);
        ConfigScript.SetWoodBoxChance(0f);
        ConfigScript.SetNormalBoxChance(1f);
        Load("game");

        // Two skip-level upgrades start the game at level 200, 100 levels each. Ten box-size
        // levels make the falling box 1.1 times the 1.5 base width, and the chances set make it a
        // normal box.
        Assert.Equal(200, Main.level);
        Assert.Equal(1.5f * 1.1f, FallingBox().transform.localScale.x, 4);
    }

    [Fact]
    public void ANewWindBlowsOneWayAndItsInformationShowsOnlyTheFirstTime() {
        Load("game");
        WindScript wind = Find<WindScript>("WindController");
        AreaEffector2D effector = wind.wind.GetComponent<AreaEffector2D>();

        wind.createNewWind = true;
        Frames(1);
        Assert.InRange(effector.forceMagnitude, 0f, wind.limit);
        // The angle picks the arrows, 0 for >> and 180 for <<. The text shows twice the force to
        // two decimals, so a force of 1.25 reads 2.50m/s.
        string arrows = effector.forceAngle == 0 ? ">> " : "<< ";
        Assert.Contains(effector.forceAngle, new[] { 0f, 180f });
        Assert.Equal(arrows + (effector.forceMagnitude * 2).ToString("F2") + "m/s", wind.windText.text);
        Assert.True(wind.wind.activeSelf && wind.windImage.activeSelf && wind.windText.gameObject.activeSelf);
        Assert.True(wind.incomingWindInformationPanel.activeSelf);

        // Hiding the panel and making a second wind shows that the panel is not opened again.
        wind.incomingWindInformationPanel.SetActive(false);
        wind.createNewWind = true;
        Frames(1);
        Assert.False(wind.incomingWindInformationPanel.activeSelf);

        wind.turnOffWind = true;
        Frames(1);
        Assert.False(wind.wind.activeSelf);
    }

    [Fact]
    public void AnAdRewardShowsItsToastOnceAndOnlyGoldIsAdded() {
        Load("game");
        MessagingObjectScript messaging = Find<MessagingObjectScript>("MessagingObject");
        messaging.reward = 50;

        messaging.isGoldAd = true;
        string goldOutput = Output(() => Frames(2));
        messaging.isGemAd = true;
        string gemOutput = Output(() => Frames(2));

        // Each toast must appear on exactly one captured line over its two frames. The gold ad
        // also resets the gold ad timer, while the gem ad leaves the rubin count at 0.
        Assert.Single(goldOutput.Split('\n'), line => line.Contains("You have received 50 gold"));
        Assert.Equal("50", CurrencyScript.GetGoldForView());
        Assert.Equal(0f, ConfigScript.GetGoldAdPassTime());
        Assert.Single(gemOutput.Split('\n'), line => line.Contains("You have received 50 gems"));
        Assert.Equal(0, CurrencyScript.GetRubin());
    }
}
