/*
 * Fades a Light on the same GameObject to zero over life seconds, then destroys the object if
 * killAfterLife is set.
 */
using UnityEngine;

namespace MagicArsenal
{
    public class MagicLightFade : MonoBehaviour
    {
        private Light li;
        private float initIntensity;
    
        [Header("Seconds to dim the light")]
        public float life = 0.2f;
        public bool killAfterLife = true;
    
        // Use this for initialization
        void Start()
        {
            if (gameObject.GetComponent<Light>()) {
                li = gameObject.GetComponent<Light>();
                initIntensity = li.intensity;
            }
            else print("No light object found on " + gameObject.name);
        }
    
        // Update is called once per frame
        void Update()
        {
            if (gameObject.GetComponent<Light>()) {
                // Each frame removes the share of the starting intensity that the frame's time is
                // of life. With intensity 4 and life 0.2, a 1/60-second frame removes about 0.33,
                // so the light reaches 0 after about 12 frames.
                li.intensity -= initIntensity * (Time.deltaTime / life);

                if (killAfterLife) {
                    if (li.intensity <= 0) {
                        Destroy(gameObject);
                    }
                }
            }
        }
    }
}
