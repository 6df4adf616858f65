/*
 * Runs one warp phase as a coroutine. It places a capped number of obstacles at timed intervals,
 * all sliding the same way, then waits until every placed obstacle is gone before clearing the
 * active mode.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[CreateAssetMenu(fileName = "Warp5", menuName = "Game/Warp5")]
public class Warp5 : WarpMode {
	public ObstacleData obstackle;
	List<GameObject> spawned = new List<GameObject>();
	public override IEnumerator UpdateLoop() {
		current = this;
		Game.I.worldConsts = consts;
		var pos = Game.I.obstacleSpawnLine.position;
		pos.x = PathCleaner.I.transform.position.x;
		// Integer Random.Range(-1, 1) yields -1 or 0, and Mathf.Sign(0) is 1, so the direction is
		// -1 or 1.
		var dir = Mathf.Sign(Random.Range(-1, 1));
		// The count is capped by the level, so at level 9 with a cap of 6, six obstacles spawn.
		var count = Mathf.Min(Game.I.level, consts.warpModeBlockMaxCount);
		for (int i = 0; i < count; i++) {
			pos.x = PathCleaner.I.transform.position.x;
			var go = obstackle.Place5(pos, dir);
			var o = go.GetComponent<ObstacleWarp5>();
			o.InitSideMovement(dir);
			spawned.Add(go);
			yield return new WaitForSeconds(consts.warpModeBlockInterval);
		}
		while (spawned.Count > 0) {
			// Destroyed Unity objects compare equal to null, so the list empties as obstacles are
			// destroyed.
			spawned.RemoveAll(s => s == null);
			yield return new WaitForSeconds(0.2f);
		}
		current = null;
	}
}
