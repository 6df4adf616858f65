/*
 * Chains several warp modes into one phase. It keeps at most three configured modes at random,
 * orders them loosely, and runs each one's coroutine in turn.
 */
using System.Linq;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[CreateAssetMenu(fileName = "WarpMulty", menuName = "Game/WarpMulty")]
public class WarpMulty : WarpMode {
	public WarpMode[] modes;
	public ObstacleData[] obstacles;

	public override IEnumerator UpdateLoop() {
		var usedModesInLevel = modes.ToList();
		while (usedModesInLevel.Count > 3) {
			usedModesInLevel.RemoveAt(Random.Range(0, usedModesInLevel.Count));
		}
		var mixedModes = new List<WarpMode>();
		foreach (var mode in usedModesInLevel) {
			// A coin flip sends each mode to the front or back, so A, B, C can become C, B, A.
			if (Random.value < 0.5f) {
				mixedModes.Add(mode);
			} else {
				mixedModes.Insert(0, mode);
			}
		}
		for (int i = 0; i < mixedModes.Count; i++) {
			var mode = mixedModes[i];
			// Yielding the nested coroutine makes the next mode start only after this one
			// finishes.
			yield return mode.UpdateLoop();
		}
	}
}
