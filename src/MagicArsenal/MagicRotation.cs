/*
 * Spins the object each frame by rotateVector degrees per second, scaled by frame time, around
 * local or world axes depending on rotateSpace.
 */
using UnityEngine;

namespace MagicArsenal
{
    public class MagicRotation : MonoBehaviour
    {
        [Header("Rotate axises by degrees per second")]
        public Vector3 rotateVector = Vector3.zero;		

        public enum spaceEnum { Local, World }
        public spaceEnum rotateSpace;

        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {
            if (rotateSpace == spaceEnum.Local) transform.Rotate(rotateVector * Time.deltaTime);
            if (rotateSpace == spaceEnum.World) transform.Rotate(rotateVector * Time.deltaTime, Space.World);
        }
    }
}
