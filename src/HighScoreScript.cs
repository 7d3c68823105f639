using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Beside MainRankingScript: asks the ranking server at url for the top ten and for the player's own
/// rank, and hands the answers on to be placed.
/// </summary>
public class HighScoreScript : MonoBehaviour
{
    public string url;

    private const string USERNAME_KEY = "username";

    public void GetTheScores() {
        StartCoroutine(Download("/top", GetComponent<MainRankingScript>().PlaceScores));
    }

    public void GetMyScore() {
        string name = System.Uri.EscapeDataString(PlayerPrefs.GetString(USERNAME_KEY));
        StartCoroutine(Download("/rank?name=" + name, GetComponent<MainRankingScript>().PlaceMyScore));
    }

    /// <summary>
    /// A failed request is logged and places nothing.
    /// </summary>
    private IEnumerator Download(string path, System.Action<string> place) {
        UnityWebRequest request = UnityWebRequest.Get(url + path);
        yield return request.SendWebRequest();
        if (request.error != null) {
            Debug.Log(request.error);
        } else {
            place(request.downloadHandler.text);
        }
    }
}
