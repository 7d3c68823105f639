/*
 * Shows a leaderboard. Start asks the HighScoreScript on the same GameObject for the top scores
 * and the player's own score. PlaceScores and PlaceMyScore turn strings of ';'-separated fields
 * into ranking labels. The player's own name is found by comparing against the username stored in
 * PlayerPrefs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainRankingScript : MonoBehaviour
{
    public GameObject rankingPanel;
    public Text myRankingText;
    public List<Text> rankingTexts;
    private HighScoreScript highScoreScript;
    private const string USERNAME_KEY = "username";

    void Start()
    {
        highScoreScript = GetComponent<HighScoreScript>();
        highScoreScript.GetTheScores();
        highScoreScript.GetMyScore();
    }

    void Update()
    {
        
    }

    /// <summary>
    /// Each entry needs rank, name and score. For example, "1;ann;50!2;bob;40" fills slot 0 with
    /// "1. ann(50)" and slot 1 with "2. bob(40)", then hides slots 2 to 9.
    /// </summary>
    public void PlaceScores(string topTen)
    {
        string[] topTenAnswer = topTen.Split('!');
        Debug.Log("Answer size = " + topTenAnswer.Length);
        for(int i = 0; i < topTenAnswer.Length; i++)
        {
            string[] entry = topTenAnswer[i].Split(';');
            rankingTexts[i].text = entry[0] + ". " + entry[1] + "(" + entry[2] + ")";
            // A row whose name matches the stored username is tinted blue.
            if(entry[1]== PlayerPrefs.GetString(USERNAME_KEY))
            {
                rankingTexts[i].color = new Color(0.05f, 0.4f, 0.9f);
            }
        }

        // Assumes rankingTexts holds at least ten labels.
        if(topTenAnswer.Length < 10)
        {
            for(int i = topTenAnswer.Length ; i < 10 ; i++)
            {
                rankingTexts[i].gameObject.SetActive(false);
            }
        }
    }

    public void PlaceMyScore(string myScore)
    {
        Debug.Log(myScore);
        string[] data = myScore.Split(';');
        Debug.Log(data.Length);
        // Uses the same field order as PlaceScores but adds a space before the score, so "5;me;30"
        // shows "5. me (30)".
        myRankingText.text = data[0] + ". " + data[1] + " (" + data[2] + ")";
    }
}
