// Stand-in for DOTween Pro's DOTweenAnimation component (DG.Tweening). Nothing is drawn: the tween is
// a progress from 0 to 1 over its duration that plays forward, backward or restarts on the frame loop.
using UnityEngine;

namespace DG.Tweening
{
    public class DOTweenAnimation : MonoBehaviour
    {
        public float duration = 1f;
        public Vector3 endValueV3;
        /// <summary>0 at the start, 1 at the end.</summary>
        public float progress;
        /// <summary>1 playing forward, -1 backward, 0 paused.</summary>
        public int direction;

        public void CreateTween() { }
        public void DOPlay() { if (direction == 0) direction = 1; }
        public void DOPlayForward() { direction = 1; }
        public void DOPlayBackwards() { direction = -1; }
        public void DORestart(bool fromHere = false)
        {
            progress = 0f;
            direction = 1;
        }

        void Update()
        {
            if (direction == 0) return;
            progress += direction * (duration <= 0 ? 1f : Time.deltaTime / duration);
            if (progress >= 1f || progress <= 0f)
            {
                progress = progress >= 1f ? 1f : 0f;
                direction = 0;
            }
        }
    }
}
