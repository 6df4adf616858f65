/*
 * Spins the object about its local forward axis at a random speed between 10 and 20 degrees per
 * second, picked once in Start.
 */
using UnityEngine;

public class AlwaysRotateRandom : MonoBehaviour {
    private float speed;

    void Start()
    {
        
        speed = Random.Range(10,20);
        
    }

    void Update()
    {
        transform.localRotation *= Quaternion.AngleAxis((speed * Time.deltaTime), Vector3.forward);
       
    }
   
}
