/*
 * Copies the main camera's orthographic size onto this camera every frame so both stay zoomed
 * alike.
 */
using UnityEngine;

public class ShipsCamera : MonoBehaviour
{
    Camera cam;
    Camera parent;

    void Start()
    {
        cam = GetComponent<Camera>();
        parent = Camera.main;
    }

    void Update()
    {
        cam.orthographicSize = parent.orthographicSize;
    }
}
