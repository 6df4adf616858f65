/*
 * Asset type holding a shift curve and shift speed, created from the editor menu.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ShipData", menuName = "Game/ShipData", order = 1)]
public class ShipData : ScriptableObject
{
    public AnimationCurve shiftCurve;
    public float shiftSpeed = 1;
}
