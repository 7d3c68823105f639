// Stand-in for the iTween animation plug-in: only PunchScale, played frame by frame by a component that
// it adds to the target.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    /// <summary>
    /// "amount" (Vector3) and "time" (float, seconds): the scale swings around where it started by up to
    /// amount, dies away and settles back there when the time is up.
    /// </summary>
    public static void PunchScale(GameObject target, Hashtable args) {
        iTween tween = target.AddComponent<iTween>();
        tween.StartCoroutine(tween.Punch((Vector3)args["amount"], (float)args["time"]));
    }

    private IEnumerator Punch(Vector3 amount, float time) {
        Vector3 startScale = transform.localScale;
        float startTime = Time.time;
        while (Time.time < startTime + time) {
            float progress = (Time.time - startTime) / time;
            float swing = (float)System.Math.Sin(progress * System.Math.PI * 8) * (1 - progress);
            transform.localScale = startScale + amount * swing;
            yield return null;
        }
        transform.localScale = startScale;
    }
}
