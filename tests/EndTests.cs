/*
 * Plays matches to their end and checks the result screens, the coin reward and what is saved. It
 * covers winning, losing to a named ball or to no ball, doubling the reward, and reloading the
 * level through play again.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EndTests {

	[Fact]
	public void KnockingOutTheLastAIWinsWith200And30AKillAndDoubleCoinsDoublesWhatIsSaved () {
		var m = Game.Match();
		foreach (var ai in Game.AIs.Skip(1)) {
			Scene.Bump(Game.Player, ai);
			Scene.KnockOut(ai);
		}
		// The first AI, left out of the loop and never bumped, ends the match, so kills stay at 6
		// and the reward of 380 is 200 plus 30 for each kill.
		Scene.KnockOut(Game.AIs[0]);
		Assert.True(m.GameComplete.activeSelf && m.GameWinObj.activeSelf && !m.GameLooseObj.activeSelf);
		Assert.Equal("KILLS : 6", m.KillsFinal.text);
		Assert.Equal("380", m.RewardCoins.text);
		Assert.Equal(380, SaveData.Instance.Coins);
		Host.Advance(10f);
		Assert.True(Game.Player.m_Rigidbody.isKinematic);
		Assert.DoesNotContain(Scene.PowerUps, p => GameObject.FindGameObjectWithTag(p.tag));
		// Watching the rewarded video hides its button and doubles the shown reward; the restart
		// then shows that the doubled sum was saved.
		m.SHowRewardedVideo();
		Assert.False(m.DoubleCoins.activeSelf);
		Assert.Equal("760", m.RewardCoins.text);
		Game.Restart();
		Assert.Equal(760, SaveData.Instance.Coins);
	}

	[Fact]
	public void ThePlayerOutLosesNamingTheLastBallThatTouchedIt () {
		var m = Game.Match();
		var camera = Object.FindObjectOfType<CameraFollow>();
		Scene.Bump(Game.Player, Game.AIs[0]);
		Scene.KnockOut(Game.AIs[0]);
		Scene.Bump(Game.Player, Game.AIs[1]);
		Scene.KnockOut(Game.Player);
		Assert.True(m.GameComplete.activeSelf && m.GameLooseObj.activeSelf && !m.GameWinObj.activeSelf);
		Assert.Equal("YOU WERE KNOCKED OUT BY <color=red>" + Game.AIs[1].name + "</color>", m.GameLooseText.text);
		// One kill gives 30 coins.
		Assert.Equal("30", m.RewardCoins.text);
		Assert.Equal(30, SaveData.Instance.Coins);
		Assert.Equal(camera.DefaultTarget, camera.Target);
		Host.Advance(0.1f);
		Assert.True(Game.AIs.All(ai => ai.m_Rigidbody.isKinematic && !ai.AutoMove));

		m = Game.Match();
		// Nothing touched the player in this fresh match, so no ball is named.
		Scene.KnockOut(Game.Player);
		Assert.Equal("YOU KNOCKED YOURSELF OUT", m.GameLooseText.text);
		Assert.False(m.DoubleCoins.activeSelf);
	}

	[Fact]
	public void PlayAgainLoadsAFreshMatchScreenOnce () {
		var m = Game.Match();
		Scene.KnockOut(Game.Player);
		m.LoadCurrentLevel();
		// The second call must not start another load: one second later the same manager is still
		// current.
		m.LoadCurrentLevel();
		Host.Advance(1.1f);
		var fresh = RB_AIManager.Instance;
		Assert.NotSame(m, fresh);
		Assert.True(fresh.MMCanvas.activeSelf && !fresh.GPCanvas.activeSelf);
		Assert.Equal(0f, Fader.Instance.Alpha);
		Host.Advance(1f);
		Assert.Same(fresh, RB_AIManager.Instance);
		Assert.Equal(GameState.None, fresh.CurrentState);
		Scene.Play();
		Host.Advance(5.2f);
		Assert.Equal("7", fresh.BallsLeft.text);
		Assert.True(Game.Player.AutoMove);
	}
}
