/*
 * Shield visual for the network opponent: it counts as active only while the opponent exists and
 * is active, and it follows the opponent's position.
 */
using UnityEngine;

public class OpponentShield : ShieldVisual
{
	public static OpponentShield I;


	public override void OnAwake()
	{
		I = this;
	}


	public override bool IsParentActive()
	{
		return PlayerShip.networkOpponent != null && PlayerShip.networkOpponent.gameObject.activeSelf;
	}


	public override void OnActivate()
	{
	}


	public override void UpdatePosition()
	{
		if (PlayerShip.networkOpponent)
			transform.position = PlayerShip.networkOpponent.transform.position;
	}
}
