/*
 * Exposes a public Sprite array for other components to read.
 */
using UnityEngine;

public class Atlas : MonoBehaviour
{
    public Sprite[] sprite;
}
