using UnityEngine;

/// <summary>
/// Marks the ship picture on a ship card.
/// </summary>
public class UIShip : MonoBehaviour
{
}
