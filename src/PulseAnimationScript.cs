using System.Collections;
using UnityEngine;

public class PulseAnimationScript : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        DoPulse();
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Punches the scale by 0.3 on x and y over 10 seconds; z is left unchanged for UI.
    /// </summary>
    public void DoPulse()
    {
        Hashtable args = new Hashtable();
        args.Add("amount", new Vector3(.3f, .3f, 0));
        args.Add("time", 10f);
        iTween.PunchScale(this.gameObject, args);
    }
}
