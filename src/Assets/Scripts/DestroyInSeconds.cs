/*
 * Destroys its own object time seconds after it starts.
 */
using UnityEngine;

public class DestroyInSeconds : MonoBehaviour {

    public float time = 1;
    void Start () {
        Destroy(gameObject, time);
    }
}
