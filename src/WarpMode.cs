/*
 * Base warp-phase asset: subclasses override the coroutine and the per-frame hook, and the static
 * field tracks the running phase.
 */
using UnityEngine;
using System.Collections;

public class WarpMode : ScriptableObject {
	public enum BotMode {
		Simple,
		Explosive,
		Nebula,
		Mirror,
		Confet,
	}

	public BotMode botMode;
	public static WarpMode current;
	public WorldConsts consts;

	public virtual IEnumerator UpdateLoop() {
		yield return null;
	}

	public virtual void UpdateEachFrame() {}
}
