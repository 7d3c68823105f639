/*
 * Makes a Text flash by toggling its alpha on a coroutine, then hides the parent object after a
 * set number of toggles. Start launches the coroutine, Blink counts toggles and raises a flag, and
 * Update sees the flag, stops the coroutine and deactivates the parent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BlinkAnimationScript : MonoBehaviour
{
    
    public int CYCLES = 4;

    public Text text;

    private int counter;
    private bool shouldStopBlinking;

    private void Start() {
        StartBlinking();
    }

    private void Update() {
        if (shouldStopBlinking) {
            StopBlinking();
            transform.parent.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Toggles alpha between 0 and 1 every 0.5 seconds; any alpha but 0 counts as 1. counter counts
    /// toggles, so CYCLES = 4 ends after 8 toggles, about 4 seconds.
    /// </summary>
    public IEnumerator Blink () {
        while (true) {
            switch (text.color.a.ToString()) {
                case "0":
                    text.color = new Color(text.color.r, text.color.g, text.color.b, 1);
                    yield return new WaitForSeconds (0.5f);
                    break;

                case "1":
                default:
                    text.color = new Color(text.color.r, text.color.g, text.color.b, 0);
                    yield return new WaitForSeconds (0.5f);
                    break;
            }
            counter++;
            if (counter >= CYCLES * 2) {
                shouldStopBlinking = true;
            }
        }
    }

    public void StartBlinking() {
        // Stopping first keeps a repeat call from running two Blink loops at once. The string form
        // is used so StopCoroutine by name can find it.
        StopCoroutine("Blink");
        StartCoroutine("Blink");
    }

    public void StopBlinking() {
        StopCoroutine("Blink");
    }
}
