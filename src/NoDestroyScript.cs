/*
 * Keeps one background_music object alive across scene loads and destroys any extra copy.
 */
using UnityEngine;

public class NoDestroyScript : MonoBehaviour
{
    void Awake()
    {
        GameObject[] objs = GameObject.FindGameObjectsWithTag("background_music");
        if(objs.Length > 1)
        {
            Destroy(this.gameObject);
        }
        DontDestroyOnLoad(this.gameObject);
    }
}
