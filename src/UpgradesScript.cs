/*
 * Drives the upgrade shop screen for four upgrades whose levels are read from and stored through
 * ConfigScript. Start measures one bar background, then each Configure method writes that
 * upgrade's level text, its next price and a segmented level bar. Each buy handler re-reads the
 * level, asks CurrencyScript whether the price can be paid, then increments the level, spends the
 * price and rebuilds only that panel; if the price cannot be paid, it opens a not-enough-currency
 * panel instead. Skip level and box size are paid through the Rubin methods, heavy box chance
 * through the gold methods, and golden box chance through either one, chosen per level. Update
 * refreshes the currency totals every frame.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shop panel for the four upgrades. Each price table is indexed by the upgrade's current level, so
/// entry n is the cost of going from level n to n+1. At the top level there is no next price: it shows
/// blank and buying does nothing.
/// </summary>
public class UpgradesScript : MonoBehaviour {

    public GameObject notEnoughGemPanel, notEnoughGoldPanel;
    public GameObject informationPanel;
    public Text goldInfoText;
    public Text gemInfoText;
    public Sprite barSprite;
    public Image skipLevelBarBackground, boxSizeBarBackground, goldenBoxChanceBarBackground, heavyBoxChanceBarBackground;
    public Text skipLevelPriceText, boxSizePriceText, goldenBoxChancePriceText, heavyBoxChancePriceText;
    public Text skipLevelInfoText, boxSizeInfoText, goldenBoxChanceInfoText, heavyBoxChanceInfoText;
    public Image goldenBoxPriceGoldImage, goldenBoxPriceGemImage;

    /// <summary>
    /// Measured from the skip-level background only but used for all four bars, so the four
    /// backgrounds must share its size or their segments will not fill them exactly.
    /// </summary>
    private float barBackgroundWidth;
    private float barBackgroundHeight;
    /// <summary>
    /// Each maximum equals the length of its price table (30, 30, 20, 20), so any level below the
    /// maximum is a valid index into that table.
    /// </summary>
    private const int MAX_SKIP_LEVEL = 30;
    private const int MAX_BOX_SIZE = 30;
    private const int MAX_GOLDEN_BOX_CHANCE = 20;
    private const int MAX_HEAVY_BOX_CHANCE = 20;
    private readonly int[] SKIP_LEVEL_PRICES = { 100, 200, 500, 1000, 2400, 3900, 5600, 7500, 9600, 11900,
                                                 14400, 17100, 20000, 23100, 26400, 29900, 33600, 37500, 41600, 45900,
                                                 50400, 55100, 60000, 65100, 70400, 75900, 81600, 87500, 93600, 99900};
    private readonly int[] INCREASE_BOX_SIZE_PRICES = { 20, 50, 100, 200, 500, 800, 1400, 2000, 3000, 4000,
                                                        5000, 6500, 7600, 8900, 9400, 10100, 11000, 12100, 13400, 14900,
                                                        15600, 16500, 17600, 18900, 19400, 21100, 24000, 28100, 33400, 38900};
    /// <summary>
    /// Amounts in this table are gold or Rubin depending on the matching entry in
    /// IS_GOLDEN_BOX_PRICE_GEM; for example, level 2 costs 500 Rubin and level 3 costs 10000 gold.
    /// </summary>
    private readonly int[] INCREASE_GOLDEN_BOX_CHANCE_PRICES = { 2000, 5000, 500, 10000, 20000, 2000, 50000, 100000, 5000, 200000,
                                                                 400000, 20000, 500000, 600000, 40000, 700000, 800000, 60000, 900000, 1000000 };
    private readonly int[] INCREASE_HEAVY_BOX_CHANCE_PRICES = { 100, 200, 500, 1000, 1500, 2000, 3000, 5000, 7000, 10000,
                                                               15000, 20000, 25000, 50000, 100000, 200000, 400000, 500000, 600000, 700000 };
    /// <summary>
    /// Parallel to INCREASE_GOLDEN_BOX_CHANCE_PRICES and must stay the same length (20), because
    /// both are read at the same index.
    /// </summary>
    private readonly bool[] IS_GOLDEN_BOX_PRICE_GEM = { false, false, true, false, false,
                                                        true, false, false, true, false,
                                                        false, true, false, false, true,
                                                        false, false, true, false, false };
    /// <summary>
    /// The "/30" and "/20" endings repeat the maximum constants as text, so changing a maximum
    /// means changing its ending too; skip level 7 shows "Skip 100 Levels 7/30".
    /// </summary>
    private const string SKIP_LEVEL_DESC_BEGIN = "Skip 100 Levels ";
    private const string SKIP_LEVEL_DESC_END = "/30";
    private const string BOX_SIZE_DESC_BEGIN = "Box Size ";
    private const string BOX_SIZE_DESC_END = "/30";
    private const string GOLDEN_BOX_CHANCE_DESC_BEGIN = "Golden Box Chance ";
    private const string GOLDEN_BOX_CHANCE_DESC_END = "/20";
    private const string HEAVY_BOX_CHANCE_DESC_BEGIN = "Heavy Box Chance ";
    private const string HEAVY_BOX_CHANCE_DESC_END = "/20";

    // Use this for initialization
    void Start () {
        // Has to run before the Configure calls, because FillLevelBar divides this width into
        // segments.
        barBackgroundWidth = skipLevelBarBackground.rectTransform.rect.width;
        barBackgroundHeight = skipLevelBarBackground.rectTransform.rect.height;
        Debug.Log("bar background width: " + barBackgroundWidth);
        ConfigureSkipLevelPanel();
        ConfigureBoxSizePanel();
        ConfigureGoldenBoxChancePanel();
        ConfigureHeavyBoxChancePanel();
	}
	
	// Update is called once per frame
	void Update () {
        UpdateGoldAndGemText();
	}

    private void ConfigureSkipLevelPanel() {
        int currentLevel = ConfigScript.GetSkipLevelLevel();
        skipLevelInfoText.text = SKIP_LEVEL_DESC_BEGIN + currentLevel + SKIP_LEVEL_DESC_END;
        // The level check comes first because a maxed upgrade has no table entry, and indexing the
        // table at the maximum would throw.
        skipLevelPriceText.text = currentLevel < MAX_SKIP_LEVEL ? CurrencyScript.ConvertAmountToView(SKIP_LEVEL_PRICES[currentLevel]) : "";
        FillLevelBar(skipLevelBarBackground, currentLevel, MAX_SKIP_LEVEL);
    }

    private void ConfigureBoxSizePanel() {
        int currentLevel = ConfigScript.GetBoxSizeLevel();
        boxSizeInfoText.text = BOX_SIZE_DESC_BEGIN + currentLevel + BOX_SIZE_DESC_END;
        boxSizePriceText.text = currentLevel < MAX_BOX_SIZE ? CurrencyScript.ConvertAmountToView(INCREASE_BOX_SIZE_PRICES[currentLevel]) : "";
        FillLevelBar(boxSizeBarBackground, currentLevel, MAX_BOX_SIZE);
    }

    private void ConfigureGoldenBoxChancePanel() {
        int currentLevel = ConfigScript.GetGoldenBoxChanceLevel();
        goldenBoxChanceInfoText.text = GOLDEN_BOX_CHANCE_DESC_BEGIN + currentLevel + GOLDEN_BOX_CHANCE_DESC_END;
        goldenBoxChancePriceText.text = currentLevel < MAX_GOLDEN_BOX_CHANCE ? CurrencyScript.ConvertAmountToView(INCREASE_GOLDEN_BOX_CHANCE_PRICES[currentLevel]) : "";

        // The && short-circuits, so the flag array is never read at index 20; at the maximum the
        // gold icon is shown next to the blank price.
        if (currentLevel < MAX_GOLDEN_BOX_CHANCE && IS_GOLDEN_BOX_PRICE_GEM[currentLevel] == true) {
            goldenBoxPriceGemImage.gameObject.SetActive(true);
            goldenBoxPriceGoldImage.gameObject.SetActive(false);
        } else {
            goldenBoxPriceGemImage.gameObject.SetActive(false);
            goldenBoxPriceGoldImage.gameObject.SetActive(true);
        }

        FillLevelBar(goldenBoxChanceBarBackground, currentLevel, MAX_GOLDEN_BOX_CHANCE);
    }

    private void ConfigureHeavyBoxChancePanel() {
        int currentLevel = ConfigScript.GetHeavyBoxChanceLevel();
        heavyBoxChanceInfoText.text = HEAVY_BOX_CHANCE_DESC_BEGIN + currentLevel + HEAVY_BOX_CHANCE_DESC_END;
        heavyBoxChancePriceText.text = currentLevel < MAX_HEAVY_BOX_CHANCE ? CurrencyScript.ConvertAmountToView(INCREASE_HEAVY_BOX_CHANCE_PRICES[currentLevel]) : "";
        FillLevelBar(heavyBoxChanceBarBackground, currentLevel, MAX_HEAVY_BOX_CHANCE);
    }

    /// <summary>
    /// Splits the measured width into `limit` equal segments and adds one child Image per completed
    /// level. With a width of 300 and a limit of 30, each segment is 10 wide, so level 4 places
    /// segments at x = 0, 10, 20 and 30 and covers 40 units.
    /// </summary>
    private void FillLevelBar(Image barBackground, int levels, int limit) {
        var localWidth = barBackgroundWidth / limit;
        Debug.Log("Local width: " + localWidth);

        for (int i = 0; i < levels; i++)
        {
            GameObject gameObject = new GameObject();
            Image barImage = gameObject.AddComponent<Image>();
            barImage.sprite = this.barSprite;

            RectTransform rectTransform = gameObject.GetComponent<RectTransform>();
            // SetParent keeps the world position by default, which can change the local scale, so
            // scale and position are set again after it.
            rectTransform.SetParent(barBackground.transform);
            rectTransform.localScale = new Vector3(1.0f, 1.0f);
            rectTransform.anchoredPosition = new Vector2(0.0f, 0.0f);
            // With the pivot at (0,0), localPosition places each segment's lower-left corner,
            // measured from the background's pivot.
            rectTransform.pivot = new Vector2(0,0);
            rectTransform.localPosition = new Vector3(i * localWidth, 0f);
            rectTransform.sizeDelta = new Vector2(localWidth, this.barBackgroundHeight); //(width, height)
        }
    }

    public void OnSkipLevelBuyButtonClicked() {
        int currentLevel = ConfigScript.GetSkipLevelLevel();
        // Returns before any table lookup, since there is no price past the last level.
        if (currentLevel >= MAX_SKIP_LEVEL) {
            return;
        }

        if (CurrencyScript.IsRubinUsagePossible(SKIP_LEVEL_PRICES[currentLevel])) {
            ConfigScript.IncrementSkipLevelLevel();
            // Charges the price for the local currentLevel read before the increment, which is the
            // level just bought; Configure then re-reads the new level.
            CurrencyScript.UseRubin(SKIP_LEVEL_PRICES[currentLevel]);
            ConfigureSkipLevelPanel();
        } else {
            notEnoughGemPanel.gameObject.SetActive(true);
            // Hands the missing price to the panel's NotEnoughCurrencyScript.
            notEnoughGemPanel.GetComponent<NotEnoughCurrencyScript>().requiredGemAmount = SKIP_LEVEL_PRICES[currentLevel];
        }
    }

    public void OnBoxSizeBuyButtonClicked() {
        int currentLevel = ConfigScript.GetBoxSizeLevel();
        if (currentLevel >= MAX_BOX_SIZE) {
            return;
        }

        if (CurrencyScript.IsRubinUsagePossible(INCREASE_BOX_SIZE_PRICES[currentLevel])) {
            ConfigScript.IncrementBoxSizeLevel();
            CurrencyScript.UseRubin(INCREASE_BOX_SIZE_PRICES[currentLevel]);
            ConfigureBoxSizePanel();
        }
        else {
            notEnoughGemPanel.gameObject.SetActive(true);
            notEnoughGemPanel.GetComponent<NotEnoughCurrencyScript>().requiredGemAmount = INCREASE_BOX_SIZE_PRICES[currentLevel];
        }
    }

    public void OnGoldenBoxChanceBuyButtonClicked() {
        int currentLevel = ConfigScript.GetGoldenBoxChanceLevel();
        if (currentLevel >= MAX_GOLDEN_BOX_CHANCE) {
            return;
        }

        // The flag for the current level decides which currency is checked and spent and which
        // not-enough panel opens.
        if (IS_GOLDEN_BOX_PRICE_GEM[currentLevel] == true) {
            if (CurrencyScript.IsRubinUsagePossible(INCREASE_GOLDEN_BOX_CHANCE_PRICES[currentLevel])) {
                ConfigScript.IncrementGoldenBoxChanceLevel();
                CurrencyScript.UseRubin(INCREASE_GOLDEN_BOX_CHANCE_PRICES[currentLevel]);
                ConfigureGoldenBoxChancePanel();
            }
            else {
                notEnoughGemPanel.gameObject.SetActive(true);
                notEnoughGemPanel.GetComponent<NotEnoughCurrencyScript>().requiredGemAmount = INCREASE_GOLDEN_BOX_CHANCE_PRICES[currentLevel];
            }
        } else {
            if (CurrencyScript.IsGoldUsagePossible(INCREASE_GOLDEN_BOX_CHANCE_PRICES[currentLevel])) {
                ConfigScript.IncrementGoldenBoxChanceLevel();
                CurrencyScript.UseGold(INCREASE_GOLDEN_BOX_CHANCE_PRICES[currentLevel]);
                ConfigureGoldenBoxChancePanel();
            }
            else {
                // The gold path opens its panel without passing an amount, unlike the Rubin path.
                notEnoughGoldPanel.gameObject.SetActive(true);
            }
        }     
    }

    public void OnHeavyBoxChanceBuyButtonClicked() {
        int currentLevel = ConfigScript.GetHeavyBoxChanceLevel();
        if (currentLevel >= MAX_HEAVY_BOX_CHANCE) {
            return;
        }
        Debug.Log("curren heavy level :" + currentLevel);

        if (CurrencyScript.IsGoldUsagePossible(INCREASE_HEAVY_BOX_CHANCE_PRICES[currentLevel])) {
            ConfigScript.IncrementHeavyBoxChanceLevel();
            CurrencyScript.UseGold(INCREASE_HEAVY_BOX_CHANCE_PRICES[currentLevel]);
            ConfigureHeavyBoxChancePanel();
        } else {
            notEnoughGoldPanel.SetActive(true);
        }
    }

    /// <summary>
    /// Start does not run again when this object is reactivated, so the panels keep the state from
    /// the first Start and from purchases made here.
    /// </summary>
    public void OnBackButtonPressed() {
        gameObject.SetActive(false);
    }

    public void OnInformationButtonClicked()
    {
        informationPanel.SetActive(true);
    }

    private void UpdateGoldAndGemText()
    {
        // Runs every frame from Update, so the totals show spending at once without being
        // refreshed inside each buy handler.
        goldInfoText.text = CurrencyScript.GetGoldForView();
        gemInfoText.text = CurrencyScript.GetRubinForView();
    }
}
