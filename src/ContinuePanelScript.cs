/*
 * Runs the continue-after-losing panel: it shows gold and gem prices for a respawn and charges the
 * chosen currency before calling MainScript.ReloadLevelWithRespawn. Prices depend on the level and
 * on whether a respawn has already been used, both read once from MainScript in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class ContinuePanelScript : MonoBehaviour
{
    public GameObject gameOverMenu;
    public Text goldPriceText;
    public Text gemPriceText;
    public GameObject notEnoughGemPanel;
    public GameObject notEnoughGoldPanel;

    private MainScript mainScript;
    private int respawnCounter;
    private int level;

    // Start is called before the first frame update
    private void Start() {
        mainScript = Camera.main.GetComponent<MainScript>();
        // Copied once, so the prices shown and charged stay fixed while this panel object lives.
        respawnCounter = mainScript.respawnCounter;
        level = mainScript.level;
        goldPriceText.text = CalculateGoldPrice() + "";
        gemPriceText.text = CalculateGemPrice() + "";
    }

    // Update is called once per frame
    private void Update() {
        
    }

    public void OnCancelButtonClicked() {
        gameObject.SetActive(false);
        gameOverMenu.SetActive(true);
    }

    public void Respawn() {
        mainScript.ReloadLevelWithRespawn();
    }

    public void RespawnWithGold() {
        int goldPrice = CalculateGoldPrice();
        if (CurrencyScript.IsGoldUsagePossible(goldPrice)) {
            CurrencyScript.UseGold(goldPrice);
            Respawn();
        } else {
            notEnoughGoldPanel.SetActive(true);
        }
    }

    public void RespawnWithGem() {
        int gemPrice = CalculateGemPrice();
        if (CurrencyScript.IsRubinUsagePossible(gemPrice)) {
            CurrencyScript.UseRubin(gemPrice);
            Respawn();
        } else {
            // Passes the gem price to the not-enough panel before showing it.
            notEnoughGemPanel.GetComponent<NotEnoughCurrencyScript>().requiredGemAmount = gemPrice;
            notEnoughGemPanel.SetActive(true);
        }
    }

    public void RespawnWithAd() {
        // Calls Respawn directly, without any currency check.
        Respawn();
    }

    private int CalculateGoldPrice() {
        int price = 100;
        if (respawnCounter == 0) {
            // Integer division rounds the level down to whole hundreds. At level 250 the first
            // respawn costs 2*100+200 = 400 gold and later ones 2*200+400 = 800.
            price = (level / 100) * 100 + 200;
        } else {
            price = (level / 100) * 200 + 400;
        }
        return price;
    }

    private int CalculateGemPrice() {
        int price = 20;
        if (respawnCounter == 0) {
            // At level 250 the first respawn costs 2*20+20 = 60 gems and later ones 2*40+40 = 120.
            price = (level / 100) * 20 + 20;
        } else {
            price = (level / 100) * 40 + 40;
        }
        return price;
    }
}
