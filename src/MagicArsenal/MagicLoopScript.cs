/*
 * Spawns chosenEffect at this object's position and rotation, destroys it after loopTimeLimit
 * seconds and spawns it again, for as long as the coroutine keeps running.
 */
using UnityEngine;
using System.Collections;

namespace MagicArsenal
{
    public class MagicLoopScript : MonoBehaviour
    {
        public GameObject chosenEffect;
        public float loopTimeLimit = 2f;

        void Start()
        {
            PlayEffect();
        }

        public void PlayEffect()
        {
            // Started by name, so StopCoroutine("EffectLoop") can end the loop.
            StartCoroutine("EffectLoop");
        }

        IEnumerator EffectLoop()
        {
            GameObject effectPlayer;
            effectPlayer = Instantiate(chosenEffect, transform.position, transform.rotation);
            yield return new WaitForSeconds(loopTimeLimit);
            Destroy(effectPlayer);
            PlayEffect();
        }
    }
}
