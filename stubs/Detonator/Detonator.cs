/*
 * Stand-in for the Detonator explosion asset, not the asset: set up by the scripts, it explodes
 * once on Start and prints its size and position.
 */
using UnityEngine;

public class Detonator : MonoBehaviour
{
    public bool explodeOnStart = true;
    public float duration;
    public float destroyTime;
    public float size = 10;

    void Start()
    {
        if (explodeOnStart)
            Debug.Log("[explosion] size " + size + " at " + transform.position);
    }
}
