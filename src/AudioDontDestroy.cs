/*
 * At start, keeps this object across scene loads if flagged, otherwise destroys it.
 */
using UnityEngine;

public class AudioDontDestroy : MonoBehaviour {
    public bool notDestroyFlg;

    // Use this for initialization
    void Start () {
        if (notDestroyFlg)
        {
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
	}
}
