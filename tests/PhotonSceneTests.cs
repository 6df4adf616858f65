using UnityEngine;
using Xunit;

/// <summary>Job 16: the Photon test scene (PunPlayer): connect, room, wait; Q reloads, Space leaves, Escape quits.</summary>
public class PhotonSceneTests
{
	[Fact]
	public void ConnectsMakesRoomAndWaitsThenQReloadsSpaceLeavesEscapeQuits()
	{
		using (var p = new Play(scene: "Photon")) {
			var s = p.Do("wait 1");
			Assert.Contains("room created", s);
			Assert.Contains("Waiting for anoter player", s);
			Assert.DoesNotContain("Game runs", s);

			// the reload waits for the old scene's disconnect, then joins a new room
			var room = PhotonNetwork.room.Name;
			s = p.Do("key Q", "wait 1");
			Assert.Contains("disconnect call", s);
			Assert.Contains("wait for previous disconnect end", s);
			Assert.Contains("room joined", s);
			Assert.NotEqual(room, PhotonNetwork.room.Name);

			s = p.Do("key Space", "wait 1");
			Assert.Contains("CALLBACK: left room", s);
			Assert.Equal("Disconnected", PhotonNetwork.connectionStateDetailed.ToString());

			p.Do("key Escape");
			Assert.True(EngineHost.QuitRequested);
		}
	}
}
