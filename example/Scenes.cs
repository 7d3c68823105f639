/*
 * Builds the game's two scenes by hand in place of scene files: Register ties each scene name to
 * its builder, and SceneManager.LoadScene runs that builder after clearing the old objects. Each
 * builder creates GameObjects through Create and its helpers, which name, parent and optionally
 * deactivate an object before any component is added, and then fills the scripts' public fields
 * with what it made. Objects come into being in the order written here, and the engine host starts
 * and updates behaviours in that same order. rankingUrl must be set before the main menu is built,
 * because the ranking panel copies it at that moment.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's two scenes as Unity would load them: each method creates the GameObjects, named, tagged and
/// wired as the scripts' public fields need.
/// </summary>
public static class Scenes
{
    /// <summary>The ranking server that the ranking panel asks.</summary>
    public static string rankingUrl;

    /// <summary>
    /// The order of these calls sets the build indices, mainmenu 0 and game 1. LoadScene by name
    /// looks the index up, so a repeated registration would leave the first match in use.
    /// </summary>
    public static void Register() {
        Engine.AddScene("mainmenu", BuildMainMenu);
        Engine.AddScene("game", BuildGame);
    }

    public static void BuildMainMenu() {
        // All three tracks add their AudioSource to this one object, so it carries three sources.
        // The first track has no genre.
        GameObject music = new GameObject("BackgroundMusic") { tag = "background_music" };
        music.AddComponent<BGMusicScript>().musics = new[] {
            Track(music, "Tower Theme", null), Track(music, "Night Drive", "electronic"), Track(music, "Old Oak", "acoustic")
        };
        music.AddComponent<NoDestroyScript>();

        GameObject ranking = new GameObject("RankingPanel");
        // HighScoreScript finds MainRankingScript with GetComponent, so both must sit on this same
        // object. The url is copied now, and a later change to rankingUrl doesn't reach a panel
        // that is already built.
        ranking.AddComponent<HighScoreScript>().url = rankingUrl;
        MainRankingScript mainRankingScript = ranking.AddComponent<MainRankingScript>();
        mainRankingScript.rankingPanel = ranking;
        mainRankingScript.myRankingText = CreateText("MyRanking", ranking);
        // Ten texts, Rank1 to Rank10, one for each entry of the top ten that the server answers.
        mainRankingScript.rankingTexts = Enumerable.Range(1, 10).Select(i => CreateText("Rank" + i, ranking)).ToList();

        // Index 0 is the gem panel and index 1 the gold panel, in the order
        // CreateNotEnoughCurrencyPanels returns them.
        GameObject[] notEnoughPanels = CreateNotEnoughCurrencyPanels();
        UpgradesScript upgrades = new GameObject("UpgradesPanel").AddComponent<UpgradesScript>();
        upgrades.notEnoughGemPanel = notEnoughPanels[0];
        upgrades.notEnoughGoldPanel = notEnoughPanels[1];
        upgrades.informationPanel = Create("UpgradesInformationPanel", upgrades.gameObject, false);
        upgrades.goldInfoText = CreateText("GoldInfo", upgrades.gameObject);
        upgrades.gemInfoText = CreateText("GemInfo", upgrades.gameObject);
        upgrades.barSprite = new Sprite();
        upgrades.skipLevelBarBackground = CreateBar("SkipLevelBar", upgrades.gameObject);
        upgrades.boxSizeBarBackground = CreateBar("BoxSizeBar", upgrades.gameObject);
        upgrades.goldenBoxChanceBarBackground = CreateBar("GoldenBoxChanceBar", upgrades.gameObject);
        upgrades.heavyBoxChanceBarBackground = CreateBar("HeavyBoxChanceBar", upgrades.gameObject);
        upgrades.skipLevelPriceText = CreateText("SkipLevelPrice", upgrades.gameObject);
        upgrades.boxSizePriceText = CreateText("BoxSizePrice", upgrades.gameObject);
        upgrades.goldenBoxChancePriceText = CreateText("GoldenBoxChancePrice", upgrades.gameObject);
        upgrades.heavyBoxChancePriceText = CreateText("HeavyBoxChancePrice", upgrades.gameObject);
        upgrades.skipLevelInfoText = CreateText("SkipLevelInfo", upgrades.gameObject);
        upgrades.boxSizeInfoText = CreateText("BoxSizeInfo", upgrades.gameObject);
        upgrades.goldenBoxChanceInfoText = CreateText("GoldenBoxChanceInfo", upgrades.gameObject);
        upgrades.heavyBoxChanceInfoText = CreateText("HeavyBoxChanceInfo", upgrades.gameObject);
        upgrades.goldenBoxPriceGoldImage = Create("GoldenBoxPriceGold", upgrades.gameObject).AddComponent<Image>();
        upgrades.goldenBoxPriceGemImage = Create("GoldenBoxPriceGem", upgrades.gameObject).AddComponent<Image>();

        // BlinkParent is an active root with no script of its own, so the text under it is visible
        // at once.
        Text blinkText = CreateText("BlinkText", new GameObject("BlinkParent"), "Tap to play");
        blinkText.gameObject.AddComponent<BlinkAnimationScript>().text = blinkText;
        new GameObject("PlayButton").AddComponent<PulseAnimationScript>();
    }

    /// <summary>
    /// Built in this order, the box generator and the first box start before the camera's MainScript.
    /// </summary>
    public static void BuildGame() {
        // The templates stay inactive, so they get no Awake, Start or Update and are left out of
        // FindGameObjectsWithTag("box"). Only clones that are made active count as falling boxes.
        BoxGeneratorScript boxGenerator = new GameObject("BoxGenerator").AddComponent<BoxGeneratorScript>();
        boxGenerator.normalBox = CreateBox("NormalBox", "box", false);
        boxGenerator.lightBox = CreateBox("LightBox", "box", false);
        boxGenerator.woodBox = CreateBox("WoodBox", "box", false);
        boxGenerator.heavyBox1 = CreateBox("HeavyBox1", "box", false);
        boxGenerator.heavyBox2 = CreateBox("HeavyBox2", "box", false);
        boxGenerator.heavyBox3 = CreateBox("HeavyBox3", "box", false);
        boxGenerator.goldenBox = CreateBox("GoldenBox", "box", false);
        // The one active box and the tower's base. ScrollerScript.GetTopBox finds it by the
        // first_box tag on its first call, and it stays at the origin.
        CreateBox("FirstBox", "first_box", true);

        WindScript wind = new GameObject("WindController").AddComponent<WindScript>();
        wind.limit = 3f;
        wind.wind = Create("Wind", null, false);
        wind.wind.AddComponent<AreaEffector2D>();
        wind.windImage = Create("WindImage", null, false);
        wind.windImage.AddComponent<Image>();
        // CreateText has no active argument, so the wind text is hidden in a second step.
        wind.windText = CreateText("WindText", null);
        wind.windText.gameObject.SetActive(false);
        wind.incomingWindInformationPanel = Create("WindInformationPanel", null, false);

        // The pause menu starts hidden. Its texts are created active but stay out of view, and out
        // of FindObjectsOfType, while their parent is inactive.
        PauseMenuController pauseMenu = Create("PauseMenu", null, false).AddComponent<PauseMenuController>();
        pauseMenu.scoreInfo = CreateText("ScoreInfo", pauseMenu.gameObject, "Score:");
        pauseMenu.levelInfo = CreateText("LevelInfo", pauseMenu.gameObject, "Level:");
        pauseMenu.goldInfo = CreateText("PauseGoldInfo", pauseMenu.gameObject);
        pauseMenu.rubinInfo = CreateText("PauseGemInfo", pauseMenu.gameObject);

        GameObject[] notEnoughPanels = CreateNotEnoughCurrencyPanels();
        ContinuePanelScript continuePanel = Create("ContinuePanel", null, false).AddComponent<ContinuePanelScript>();
        // GameOverMenu is a root of its own, not a child of the continue panel, so showing or
        // hiding one leaves the other as it is.
        continuePanel.gameOverMenu = Create("GameOverMenu", null, false);
        continuePanel.goldPriceText = CreateText("GoldPrice", continuePanel.gameObject);
        continuePanel.gemPriceText = CreateText("GemPrice", continuePanel.gameObject);
        continuePanel.notEnoughGemPanel = notEnoughPanels[0];
        continuePanel.notEnoughGoldPanel = notEnoughPanels[1];

        new GameObject("MessagingObject").AddComponent<MessagingObjectScript>();

        // The MainCamera tag and the Camera component together let Camera.main find this object,
        // which Program.Drop uses to reach ScrollerScript.
        GameObject mainCamera = new GameObject("MainCamera") { tag = "MainCamera" };
        mainCamera.transform.position = new Vector3(0f, 3f, -10f);
        mainCamera.AddComponent<Camera>();
        // MainScript.Start takes ScrollerScript from this same object, so both scripts must share
        // it.
        mainCamera.AddComponent<ScrollerScript>();
        MainScript mainScript = mainCamera.AddComponent<MainScript>();
        mainScript.boxGeneratorScript = boxGenerator;
        mainScript.continuePanel = continuePanel.gameObject;
        mainScript.pauseMenu = pauseMenu.gameObject;
    }

    /// <summary>The not-enough gem panel (with the Purchaser) and the not-enough gold panel, both hidden.</summary>
    private static GameObject[] CreateNotEnoughCurrencyPanels() {
        // The two store panels are shared: both not-enough panels point at the same gem store and
        // the same gold store.
        GameObject gemStore = Create("GemStorePanel", null, false);
        GameObject goldStore = Create("GoldStorePanel", null, false);
        GameObject[] panels = { Create("NotEnoughGemPanel", null, false), Create("NotEnoughGoldPanel", null, false) };
        foreach (GameObject panel in panels) {
            NotEnoughCurrencyScript notEnoughCurrency = panel.AddComponent<NotEnoughCurrencyScript>();
            notEnoughCurrency.gemStorePanel = gemStore;
            notEnoughCurrency.goldStorePanel = goldStore;
        }
        // Only the gem panel gets a Purchaser, beside its NotEnoughCurrencyScript.
        panels[0].AddComponent<Purchaser>();
        return panels;
    }

    private static BGMusicScript.Music Track(GameObject music, string title, string genre) {
        // Each call adds one more AudioSource to the music object, and that source does not play
        // until Play is called.
        return new BGMusicScript.Music { audioSource = music.AddComponent<AudioSource>(), title = title, genre = genre };
    }

    private static GameObject CreateBox(string name, string tag, bool active) {
        // A template is already inactive when BoxScript is added, so that script's Awake doesn't
        // run here. FirstBox is built active and gets its Awake at once.
        GameObject box = Create(name, null, active);
        // Create takes no tag, so the tag is set afterwards. Each box also gets a Rigidbody2D with
        // the default mass of 1.
        box.tag = tag;
        box.AddComponent<Rigidbody2D>();
        box.AddComponent<BoxScript>();
        return box;
    }

    private static Image CreateBar(string name, GameObject parent) {
        Image bar = Create(name, parent).AddComponent<Image>();
        // sizeDelta is what RectTransform.rect reports, so each bar reads 300 wide and 20 high.
        bar.rectTransform.sizeDelta = new Vector2(300f, 20f);
        return bar;
    }

    private static Text CreateText(string name, GameObject parent, string value = "") {
        Text text = Create(name, parent).AddComponent<Text>();
        text.text = value;
        return text;
    }

    private static GameObject Create(string name, GameObject parent, bool active = true) {
        GameObject gameObject = new GameObject(name);
        // A null parent leaves the object at the root.
        gameObject.transform.SetParent(parent?.transform);
        // Activity is set after parenting and before any component is added, so a component added
        // to an inactive object runs no Awake. An active child under an inactive parent is still
        // hidden.
        gameObject.SetActive(active);
        return gameObject;
    }
}
