/*
 * Holds a reference to a ship's visual object, set in the Inspector.
 */
using UnityEngine;

public class Ship : MonoBehaviour
{
    public GameObject visual;
}
