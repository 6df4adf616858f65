/*
 * Destroys its own GameObject a set number of seconds after it starts.
 */
using UnityEngine;

public class DestroyAfter : MonoBehaviour {

	public float time = 1;
	
    private void Start () {
        Destroy (gameObject, time);
	}
}
