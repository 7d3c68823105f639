/*
 * Runs the pause menu. Start reads score and level from the MainScript on the main camera and
 * fills the labels, including gold and rubin from CurrencyScript. Each button puts Time.timeScale
 * back to 1 so play continues at normal speed after resuming or loading a scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PauseMenuController : MonoBehaviour
{
    public Text scoreInfo;
    public Text levelInfo;
    public Text goldInfo;
    public Text rubinInfo;

    // Use this for initialization
    void Start ()
    {
        MainScript mainScript = Camera.main.GetComponent<MainScript>();

        // Keeps the label text before the first ':', so "Score:0" with a score of 120 becomes
        // "Score: 120". The label must already contain a ':'.
        scoreInfo.text = scoreInfo.text.Substring(0, scoreInfo.text.IndexOf(":")) + ": " + mainScript.score;
        levelInfo.text = levelInfo.text.Substring(0, levelInfo.text.IndexOf(":")) + ": " + mainScript.level;

        goldInfo.text = CurrencyScript.GetGoldForView();
        rubinInfo.text = CurrencyScript.GetRubinForView();
    }

    public void OnResumeButtonPressed()
    {
        gameObject.SetActive(false);
        Time.timeScale = 1f;
    }

    public void RestartGame()
    {
        // Reloads the current scene by its build index, which restarts the level.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        Time.timeScale = 1f;
    }

    public void OnMainMenuButtonPressed()
    {
        SceneManager.LoadScene("mainmenu");
        Time.timeScale = 1f;
    }
}
