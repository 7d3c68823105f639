/*
 * Turns a box's contact with another stackable box into a new placement. On each qualifying hit it
 * records the horizontal offset on ScrollerScript, asks MainScript for a new box, and hands the
 * hit object to ScrollerScript.AddBox.
 */
using UnityEngine;

public class BoxScript : MonoBehaviour
{
    public bool isWindy;
    public bool wasParticlesUsed;
    public bool canCollide = true;

    private GameObject mainCamera;
    private ScrollerScript scrollerScript;
    private MainScript cameraMainScript;
    private CurrencyLevelScript currencyLevelScript;

    // Start is called before the first frame update
    private void Start() {
        mainCamera = GameObject.FindWithTag("MainCamera");
        scrollerScript = mainCamera.GetComponent<ScrollerScript>();
        cameraMainScript = mainCamera.GetComponent<MainScript>();
    }

    // Update is called once per frame
    private void Update() {
    }

    private void OnCollisionEnter2D(Collision2D collision) {
        if (collision.gameObject.tag == "box" || collision.gameObject.tag == "first_box") {
            BoxScript collidedBoxScript = collision.gameObject.GetComponent<BoxScript>();
            // Both boxes must allow collisions, so either one can switch the reaction off by
            // clearing canCollide.
            if (canCollide && collidedBoxScript.canCollide) {
                // Absolute horizontal distance between the centres, e.g. x 2.3 against 2.0 gives
                // 0.3.
                scrollerScript.fallDiff = Mathf.Abs(transform.position.x - collision.transform.position.x);
                cameraMainScript.createNewBox = true;
                scrollerScript.AddBox(collision.gameObject);
            }
        }
    }
}
