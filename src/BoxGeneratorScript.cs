/*
 * Holds the box templates for the stack and chooses which one to spawn. Start sets each template's
 * Rigidbody2D mass and widens the normal box. GetNewBox draws a random value against the chances
 * stored in ConfigScript, and GetBoxByName maps a name back to a template.
 */
using UnityEngine;

public class BoxGeneratorScript : MonoBehaviour
{

    public GameObject normalBox;

    public GameObject lightBox;
    public GameObject woodBox;
    public GameObject heavyBox1;
    public GameObject heavyBox2;
    public GameObject heavyBox3;
    public GameObject goldenBox;

    // Start is called before the first frame update
    private void Start() {
        normalBox.GetComponent<Rigidbody2D>().mass = 1f;
        lightBox.GetComponent<Rigidbody2D>().mass = 0.5f;
        woodBox.GetComponent<Rigidbody2D>().mass = 0.8f;
        heavyBox1.GetComponent<Rigidbody2D>().mass = 1.2f;
        heavyBox2.GetComponent<Rigidbody2D>().mass = 1.5f;
        heavyBox3.GetComponent<Rigidbody2D>().mass = 1.8f;
        goldenBox.GetComponent<Rigidbody2D>().mass = 2.0f;
        // Widens x by half its current value, e.g. 2 becomes 3; it compounds each time Start runs
        // on the same object.
        normalBox.transform.localScale = new Vector3(normalBox.transform.localScale.x + normalBox.transform.localScale.x * 0.5f,
                                                     normalBox.transform.localScale.y,
                                                     normalBox.transform.localScale.z);
    }

    public GameObject GetNewBox() {
        // Float Random.Range includes both ends, so the value lies in 0 to 1 inclusive.
        float boxPickerValue = Random.Range(0.0f, 1.0f);
        Debug.Log(boxPickerValue);
        float lightBoxChance = ConfigScript.GetLightBoxChance();
        float woodBoxChance = ConfigScript.GetWoodBoxChance();
        float normalBoxChance = ConfigScript.GetNormalBoxChance();
        float heavyBoxChance = ConfigScript.GetHeavyBoxChance();
        float goldBoxChance = ConfigScript.GetGoldBoxChance();
        

        // Cumulative thresholds: with the defaults 0.1, 0.15, 0.70 and 0.04, a value of 0.3 passes
        // 0.1 and 0.25 and stops at 0.95, giving the normal box. Above 0.99 the golden box takes
        // the remainder, and heavyBox1 is the only heavy box returned.
        if (boxPickerValue <= lightBoxChance) {
            return lightBox;
        } else if (boxPickerValue <= lightBoxChance + woodBoxChance) {
            return woodBox;
        } else if (boxPickerValue <= lightBoxChance + woodBoxChance + normalBoxChance) {
            return normalBox;
        } else if (boxPickerValue <= lightBoxChance + woodBoxChance + normalBoxChance + heavyBoxChance) {
            return heavyBox1;
        } else {
            return goldenBox;
        }
    } 

    public GameObject GetBoxByName(string name) {
        if (lightBox.name == name) {
            return lightBox;
        } else if (woodBox.name == name) {
            return woodBox;
        } else if (heavyBox1.name == name) {
            return heavyBox1;
        } else if (heavyBox2.name == name) {
            return heavyBox2;
        } else if (heavyBox3.name == name) {
            return heavyBox3;
        } else if (goldenBox.name == name) {
            return goldenBox;
        }

        // Returned both for the normal box's own name and for any name that matches nothing.
        return normalBox;
    }
}
