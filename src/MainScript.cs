using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// On the main camera, beside ScrollerScript: drops one box at a time above the tower, counts level and
/// score per landing and ends the game when a box falls past the tower's top.
/// </summary>
public class MainScript : MonoBehaviour
{
    public int level;
    public int score;
    public int respawnCounter;
    public bool createNewBox;
    public BoxGeneratorScript boxGeneratorScript;
    public GameObject continuePanel;
    public GameObject pauseMenu;

    private const float NEW_BOX_HEIGHT = 4f;
    private const float BOX_SIZE_STEP = 0.01f;

    /// <summary>
    /// What ReloadLevelWithRespawn carries into the reloaded scene. A respawned game has
    /// respawnCounter 1 or more, so 0 means a new game.
    /// </summary>
    private static int respawnLevel;
    private static int respawnScore;
    private static int respawnCount;

    private ScrollerScript scrollerScript;
    private GameObject fallingBox;
    private bool isGameOver;

    // Start is called before the first frame update
    private void Start() {
        scrollerScript = GetComponent<ScrollerScript>();
        if (respawnCount > 0) {
            level = respawnLevel;
            score = respawnScore;
            respawnCounter = respawnCount;
            respawnCount = 0;
        } else {
            // Each "Skip 100 Levels" upgrade starts a new game 100 levels further.
            level = ConfigScript.GetSkipLevelLevel() * 100;
            score = 0;
            respawnCounter = 0;
        }
        CreateFallingBox();
    }

    // Update is called once per frame
    private void Update() {
        if (createNewBox) {
            createNewBox = false;
            level++;
            score++;
            CreateFallingBox();
        } else if (!isGameOver && fallingBox.transform.position.y < scrollerScript.GetTopBox().transform.position.y) {
            isGameOver = true;
            ConfigScript.SaveScore(score);
            continuePanel.SetActive(true);
        }
    }

    public void ReloadLevelWithRespawn() {
        respawnLevel = level;
        respawnScore = score;
        respawnCount = respawnCounter + 1;
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void OnPauseButtonPressed() {
        Time.timeScale = 0f;
        pauseMenu.SetActive(true);
    }

    /// <summary>
    /// Each "Box Size" upgrade widens new boxes by 1% of their width.
    /// </summary>
    private void CreateFallingBox() {
        fallingBox = Instantiate(boxGeneratorScript.GetNewBox());
        Vector3 topPosition = scrollerScript.GetTopBox().transform.position;
        fallingBox.transform.position = new Vector3(topPosition.x, topPosition.y + NEW_BOX_HEIGHT, topPosition.z);
        Vector3 scale = fallingBox.transform.localScale;
        fallingBox.transform.localScale = new Vector3(scale.x * (1 + BOX_SIZE_STEP * ConfigScript.GetBoxSizeLevel()), scale.y, scale.z);
        fallingBox.SetActive(true);
    }
}
