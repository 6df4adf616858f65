/*
 * Adds a distortion drop at the mouse position on each left click.
 */
using UnityEngine;

public class DropTest : MonoBehaviour
{
    void Update()
    {
        if(Input.GetMouseButtonDown(0))
            DropDistortion.Add(Input.mousePosition);
    }
}
