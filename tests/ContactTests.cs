/*
 * Drives whole matches through the Game, Scene and Host helpers and checks what happens when balls
 * touch: the impulses of a bump, the break in steering, how a knock-out is counted and removed,
 * and how power-up effects and their timers replace one another. Each test starts its own match on
 * a fresh save.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using Xunit;
using Object = UnityEngine.Object;

public class ContactTests {

	[Fact]
	public void ABumpPushesBothBallsApartAndSteeringComesBackAfterABreak () {
		Game.Match();
		var player = Game.Player;
		var ai = Game.AIs[0];
		var away = (player.transform.position - ai.transform.position).normalized;
		var playerVelocity = player.m_Rigidbody.velocity;
		Scene.Bump(player, ai);
		// The player keeps its earlier velocity plus 20 units along the line away from the AI,
		// while the AI goes the opposite way at a speed between 12 and 16.
		Game.Near(playerVelocity + away * 20f, player.m_Rigidbody.velocity);
		Assert.InRange(ai.m_Rigidbody.velocity.magnitude, 12f, 16f);
		Game.Near(-away, ai.m_Rigidbody.velocity.normalized);
		Assert.False(player.AutoMove || ai.AutoMove || ai.GetComponent<NavMeshAgent>().enabled);
		Assert.Equal(ai.gameObject, player.LastCollidedObject);
		// Steering is still off at 0.38 s and back at 0.42 s, so the break ends between those two
		// times.
		Host.Advance(0.38f);
		Assert.False(player.AutoMove);
		Host.Advance(0.04f);
		Assert.True(player.AutoMove && ai.AutoMove && ai.GetComponent<NavMeshAgent>().enabled);
	}

	[Fact]
	public void AKnockedOutAIIsCountedOnceAndLeaves () {
		var m = Game.Match();
		var ai = Game.AIs[0];
		Scene.Bump(Game.Player, ai);
		Scene.KnockOut(ai);
		Scene.KnockOut(ai);
		Assert.Equal("1", m.PocketsText.text);
		Assert.Equal("6", m.BallsLeft.text);
		Assert.DoesNotContain(ai, m.RB_AIs);
		Host.Advance(0.1f);
		Assert.True(ai);
		Host.Advance(0.12f);
		Assert.False(ai);
		// This AI was never bumped by the player, so balls left drops to 5 while the pockets count
		// stays at 1.
		Scene.KnockOut(Game.AIs[0]);
		Assert.Equal("1", m.PocketsText.text);
		Assert.Equal("5", m.BallsLeft.text);
	}

	[Fact]
	public void EachPowerUpLastsFiveSecondsAndANewOneCancelsTheEarlierTimers () {
		Game.Match();
		var player = Game.Player;
		var ai = Game.AIs[0];
		// Each power-up is a fresh copy of prefab i placed on the player.
		GameObject PowerUp (int i) => Object.Instantiate(Scene.PowerUps[i], player.transform.position, Quaternion.identity);
		var powerUp = PowerUp(0);
		Scene.PickUp(player, powerUp);
		Assert.False(powerUp.activeSelf);
		Assert.True(player.gameObject.layer == 10 && player.anim.GetBool("Invisible"));
		Scene.PickUp(ai, PowerUp(1));
		Assert.True(ai.RedShield.activeSelf && ai.MinForce == 800f && ai.MaxForce == 1000f);
		Host.Advance(3f);
		Scene.PickUp(player, PowerUp(2));
		Assert.True(player.gameObject.layer == 8 && player.BlueShield.activeSelf && player.m_Rigidbody.mass == 10f);
		// At 5.1 s the AI's red shield, picked up at 0 s, has ended, while the player's blue
		// shield, picked up at 3 s, still holds.
		Host.Advance(2.1f);
		Assert.True(player.BlueShield.activeSelf && player.m_Rigidbody.mass == 10f);
		Assert.True(!ai.RedShield.activeSelf && ai.MinForce == 600f && ai.MaxForce == 800f);
		// A new power-up drops the blue shield at once and sets the mass back to 1.
		Scene.PickUp(player, PowerUp(1));
		Assert.True(player.RedShield.activeSelf && !player.BlueShield.activeSelf && player.PushbackForce == 1200f && player.m_Rigidbody.mass == 1f);
		Host.Advance(5.1f);
		Assert.True(!player.RedShield.activeSelf && player.PushbackForce == 1000f);
	}
}
