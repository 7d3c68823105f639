/*
 * Drives a "not enough currency" dialog. Each button first hides the dialog. The gold button opens
 * the gold store. The gem button works out how many gems are missing and asks the Purchaser on the
 * same GameObject for the smallest pack that covers the shortfall.
 */
using UnityEngine;

public class NotEnoughCurrencyScript : MonoBehaviour
{
    public GameObject gemStorePanel;
    public GameObject goldStorePanel;
    public int requiredGemAmount;
    private Purchaser purchaser;
	void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    public void OnCancelButtonClicked()
    {
        gameObject.SetActive(false);
    }

    public void OnGemBuyConfirmButtonClicked()
    {
        gameObject.SetActive(false);
        StartPurchaseOfRequiredGemAmount(CalculateGemNeeded());
    }

    public void OnGoldConfirmButtonClicked()
    {
        gameObject.SetActive(false);
        goldStorePanel.SetActive(true);
    }

    /// <summary>
    /// Returns the shortfall. It is zero or negative if the player already holds enough rubin.
    /// </summary>
    private int CalculateGemNeeded()
    {
        return requiredGemAmount - CurrencyScript.GetRubin();
    }

    private void StartPurchaseOfRequiredGemAmount(int gemRequired)
    {
        // Looked up at click time, so a Purchaser must be on this GameObject.
        purchaser = GetComponent<Purchaser>();
        // Each comparison is strict, so a shortfall exactly equal to a tier's reward moves up to
        // the next pack. A zero or negative shortfall lands in the first branch.
        if (gemRequired < Purchaser.GEM_100_REWARD)
        {
            purchaser.Buy100Gems();
        }
        else if (gemRequired < Purchaser.GEM_500_REWARD)
        {
            purchaser.Buy500Gems();
        }
        else if (gemRequired < Purchaser.GEM_1000_REWARD)
        {
            purchaser.Buy1000Gems();
        }
        else if (gemRequired < Purchaser.GEM_5000_REWARD)
        {
            purchaser.Buy5000Gems();
        }
        else if (gemRequired < Purchaser.GEM_20000_REWARD)
        {
            purchaser.Buy20000Gems();
        }
        else
        {
            purchaser.Buy100000Gems();
        }
    }
}
