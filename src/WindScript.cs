/*
 * Polls two public flags each frame. When createNewWind is set, it rolls a random force in [0,
 * limit] and a left or right direction onto the wind object's AreaEffector2D, shows the wind image
 * and speed text, then clears the flag. The information panel opens only for the first wind. While
 * turnOffWind stays true, the wind object is deactivated every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class WindScript : MonoBehaviour {

    public float limit;
    public bool createNewWind;
    public bool turnOffWind;
    public GameObject wind;
    public GameObject windImage;
    public Text windText;
    public GameObject incomingWindInformationPanel;

    AreaEffector2D areaEffector;
    private bool isFirstTime = true;

    // Use this for initialization
    void Start () {
        areaEffector = wind.GetComponent<AreaEffector2D>();
        isFirstTime = true;
    }
	
	// Update is called once per frame
	void Update () {
        if (createNewWind == true)
        {
            float value = Random.Range(0.0f, limit);
            areaEffector.forceMagnitude = value;
            // The integer overload excludes its upper bound, so the result is 0 (push right, angle
            // 0) or 1 (push left, angle 180).
            var direction = Random.Range(0, 2);

            if (direction == 0)
            {
                areaEffector.forceAngle = 0;
                windText.text = ">> " + ConvertToMs(value).ToString("F2") + "m/s";
            }
            else
            {
                areaEffector.forceAngle = 180;
                windText.text = "<< " + ConvertToMs(value).ToString("F2") + "m/s";
            }

            //enable GO
            wind.SetActive(true);
            windImage.SetActive(true);
            windText.gameObject.SetActive(true);
            createNewWind = false;

            if(isFirstTime == true)
            {
                incomingWindInformationPanel.SetActive(true);
                isFirstTime = false;
            }
        }

        if (turnOffWind == true)
        {
            wind.SetActive(false);
        }
	}

    /// <summary>
    /// Doubles the force for display only; a force of 3.4 shows as 6.80m/s.
    /// </summary>
    private float ConvertToMs(float force)
    {
        return force * 2.0f;
    }
}
