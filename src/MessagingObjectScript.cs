/*
 * Turns reward flags set by other code into on-screen toasts. Each frame, Update checks isGoldAd
 * and isGemAd and shows the matching message using the shared reward amount. It clears each flag
 * afterwards so a reward is handled only once. The gold path also credits the gold and resets the
 * gold-ad timer.
 */
using UnityEngine;

public class MessagingObjectScript : MonoBehaviour
{
    private const string TOAST_MESSAGE_BEGIN = "You have received ";
    private const string TOAST_GOLD_RECEIVED_MESSAGE_END = " gold";
    private const string TOAST_GEM_RECEIVED_MESSAGE_END = " gems";
    private const string TOAST_AD_NOT_AVAILABLE_MESSAGE = "Ad is not available. Try again later";


    public bool isGoldAd;
    public bool isGemAd;
    public int reward;

    // Update is called once per frame
    public void Update()
    {
        // If both flags are set in the same frame, both toasts run with the same reward value.
        if (isGoldAd)
        {
            ShowGoldReceivedToastMessage(reward);
            isGoldAd = false;
        }
        if (isGemAd)
        {
            ShowGemReceivedToastMessage(reward);
            isGemAd = false;
        }
    }

    public void ShowGoldReceivedToastMessage(int goldReward)
    {
        CurrencyScript.AddGold(goldReward);
        ConfigScript.ResetGoldAdPassTime();
        // For example, a reward of 50 gives "You have received 50 gold".
        string goldReceivedMessage = TOAST_MESSAGE_BEGIN + goldReward + TOAST_GOLD_RECEIVED_MESSAGE_END;
        SSTools.ShowMessage(goldReceivedMessage, SSTools.Position.bottom, SSTools.Time.twoSecond);
    }

    public void ShowGemReceivedToastMessage(int rubinReward)
    {
        // Unlike the gold path, this only shows the message and does not change any currency.
        string gemReceivedMessage = TOAST_MESSAGE_BEGIN + rubinReward + TOAST_GEM_RECEIVED_MESSAGE_END;
        SSTools.ShowMessage(gemReceivedMessage, SSTools.Position.bottom, SSTools.Time.twoSecond);
    }
}
