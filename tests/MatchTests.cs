/*
 * Checks how a match starts and runs: arena choice, countdown, lobby messages, spawning, steering
 * by drag, AI targeting and power-up placement. Most tests start a match through Game.Match,
 * advance the clock with Host.Advance, and read or set state on the manager and balls directly.
 * Some call private AI and manager methods by SendMessage to force one decision.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class MatchTests {

	[Fact]
	public void PlayStartsAMatchInOneArenaWithACountdownAndTheShuffledNames () {
		var m = Game.Start();
		var player = Game.Player;
		Scene.Play();
		int arena = Array.FindIndex(m.Arenas, a => a.activeSelf);
		Assert.Single(m.Arenas, a => a.activeSelf);
		Assert.Equal(m.PlayerSpawns[arena].position, player.transform.position);
		Assert.False(m.MMCanvas.activeSelf);
		Assert.True(m.GPCanvas.activeSelf);
		Assert.True(m.DoubleCoins.activeSelf);
		// The shuffled names are the dummy names in upper case in some order; sorting both sides
		// ignores that order.
		Assert.Equal(m.DummyNames.Select(n => n.ToUpper()).Order(), m.ShuffledNames.Order());
		var counts = new string[4];
		// The countdown is read once a second; at the second reading the first shuffled name has
		// joined with 0 of 7.
		for (int i = 0; i < 4; i++, Host.Advance(1f)) {
			counts[i] = m.CountDown.text;
			if (i == 1) Assert.Equal("<color=red>" + m.ShuffledNames[0] + "</color> JOINED (0/7)", m.LogText.text);
		}
		Assert.Equal(new[] { "3", "2", "1", "GO" }, counts);
		Host.Advance(0.9f);
		Assert.Equal("<color=red>LOBBY FULL !</color>", m.LogText.text);
		Assert.Equal("7", m.BallsLeft.text);
		Assert.Equal(m.ShuffledNames.Take(7), Game.AIs.Select(a => a.name));
		var before = m.RB_AIs.Select(b => b.transform.position).ToArray();
		// AI spawn points are grouped seven per arena, so arena n uses entries 7n to 7n+6.
		Assert.All(Game.AIs, a => Assert.Contains(a.transform.position, m.AISpawns.Skip(arena * 7).Take(7).Select(s => s.position)));
		Host.Advance(0.2f);
		Assert.All(m.RB_AIs, b => Assert.DoesNotContain(b.transform.position, before));
		Host.Advance(5f);
		Assert.Single(Scene.PowerUps, p => GameObject.FindGameObjectWithTag(p.tag));
	}

	[Fact]
	public void ADragTurnsThePlayerWhichDrivesThatWay () {
		Game.Match();
		var player = Game.Player;
		// Screen x maps to world x and screen y to world z, so a drag down and to the right faces
		// the player along (0.7071, 0, -0.7071); after one second it is about 10 units further
		// that way.
		Scene.Drag(new Vector2(0f, 0f), new Vector2(1f, -1f));
		Game.Near(new Vector3(0.7071f, 0f, -0.7071f), player.transform.forward);
		var from = player.transform.position;
		Host.Advance(1f);
		Game.Near(from + player.transform.forward * 10f, player.transform.position, 0.3f);
		Scene.Drag(new Vector2(0f, 0f), new Vector2(1f, 0f));
		Game.Near(new Vector3(0.7071f, 0f, -0.7071f), player.transform.forward);
	}

	[Fact]
	public void TheDragTurnsTheChosenBallAfterTheTopsWereChanged () {
		Game.Start(new SaveData { isTopUnlocked = { true, true, false } });
		Scene.Selector.TopButtons[1].OnClickTop();
		Host.Advance(0.1f);
		Scene.Selector.TopButtons[0].OnClickTop();
		Scene.Play();
		Host.Advance(5.2f);
		Scene.Drag(new Vector2(0f, 0f), new Vector2(1f, -1f));
		Game.Near(new Vector3(0.7071f, 0f, -0.7071f), Game.Player.transform.forward);
	}

	[Fact]
	public void EachAIHasATargetAndDrivesThroughItsAgent () {
		Game.Match();
		var from = Game.AIs.Select(ai => ai.transform.position).ToArray();
		Host.Advance(0.02f);
		for (int i = 0; i < from.Length; i++) {
			var ai = Game.AIs[i];
			Assert.True(ai.Target);
			// Speed is the distance moved over the 0.02 s step, with 0.01 of slack at each end.
			Assert.InRange(Vector3.Distance(from[i], ai.transform.position) / 0.02f, ai.minSpeed - 0.01f, ai.maxSpeed + 0.01f);
		}
	}

	[Fact]
	public void AnAIThatReachesItsRandomSpawnPointChasesARival () {
		Game.Match();
		var ai = Game.AIs[0];
		// Steps up to 500 times (10 s) until the target is a spawn point rather than a ball, then
		// puts the AI on it; one step later it must be chasing a ball again.
		for (int i = 0; i < 500 && ai.Target.GetComponent<RB_Collision>(); i++) Host.Advance(0.02f);
		ai.transform.position = ai.Target.position;
		Host.Advance(0.02f);
		Assert.True(ai.Target.GetComponent<RB_Collision>());
	}

	[Fact]
	public void AnAIChasesTheNearestUnclaimedRivalAndClaimsOnlyIt () {
		var m = Game.Match();
		var ais = Game.AIs;
		for (int i = 0; i < m.RB_AIs.Count; i++) {
			m.RB_AIs[i].transform.position = new Vector3(0f, 0f, 5f + i);
			m.RB_AIs[i].Occupied = false;
		}
		// All other balls lie 5 units or more away; the nearest, ais[1] at 1 unit, is already
		// claimed, so ais[2] at 2 units is chosen and becomes the only new claim.
		ais[0].transform.position = Vector3.zero;
		ais[1].transform.position = new Vector3(0f, 0f, 1f);
		ais[1].Occupied = true;
		ais[2].transform.position = new Vector3(0f, 0f, 2f);
		ais[0].gameObject.SendMessage("GetNearestTarget", ais[0].transform);
		Assert.Equal(ais[2].transform, ais[0].Target);
		Assert.Equal(new[] { ais[1], ais[2] }, m.RB_AIs.Where(b => b.Occupied));
	}

	[Fact]
	public void AIsAndPowerUpsUseAllSevenSpawnPointsOfTheActiveArenaOnly () {
		var m = Game.Match();
		var arena = m.Arenas.Single(a => a.activeSelf).transform;
		var spots = new HashSet<Vector3>();
		// Over 200 rounds both random picks must hit all seven spawn points of the active arena
		// and never one of another arena.
		for (int i = 0; i < 200; i++) {
			Game.AIs[0].gameObject.SendMessage("GetRandomSpawn");
			Assert.Equal(arena, Game.AIs[0].Target.parent);
			m.gameObject.SendMessage("SpawnPowers");
			spots.Add(Scene.PowerUps.Select(p => GameObject.FindGameObjectWithTag(p.tag)).Single(g => g).transform.position);
		}
		Assert.Equal(7, spots.Count);
		Assert.All(spots, s => Assert.Contains(s, m.AISpawns.Where(t => t.parent == arena).Select(t => t.position)));
	}

	[Fact]
	public void TheCameraFollowsThePlayer () {
		Game.Match();
		var rig = UnityEngine.Object.FindObjectOfType<CameraFollow>();
		Host.Advance(1f);
		Game.Near(Game.Player.transform.position - rig.targetOffset, rig.transform.position, 1.5f);
	}
}
