using UnityEngine;
using System.Collections;

/// <summary>
/// A warp that places one obstacle kind (explosives, nebulas, or blocks in mirror mode) for the
/// warp time; botMode names the kind, so the bot knows how to dodge it.
/// </summary>
[CreateAssetMenu(fileName = "WarpObstacleMode", menuName = "Game/WarpObstacleMode")]
public class WarpObstacleMode : WarpMode {
	public ObstacleData obstackle;

	public override IEnumerator UpdateLoop() {
		current = this;
		Game.I.worldConsts = consts;
		bool mirror = botMode == BotMode.Mirror;
		if (mirror) {
			var visual = MirrorVisual.Create();
			NetworkGame.CreateMirrorVisual();
			// Mirror mode is on once the blink ends, so obstacles then fall in the right half only.
			while (visual.waitngBlink) {
				yield return null;
			}
		}
		// Duration grows with level, as in NormalMode.
		var time = consts.warpModeTime + (Game.I.level - 1) * consts.warpModeTimeAddPerLevel;
		while (time > 0) {
			time -= Time.deltaTime;
			obstackle.TryPlace();
			yield return null;
		}
		// The mode ends on a clear field.
		while (!Obstackles.I.IsEmpty()) {
			yield return null;
		}
		if (mirror) {
			Game.I.SetMirrorMode(false);
			NetworkGame.SetMirrorMode(false);
		}
		current = null;
	}
}
