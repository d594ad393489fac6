/*
 * Checks the top selection screen: the buttons built from the save, how a saved unlock list
 * shorter than the tops is extended, and buying versus choosing a top by tapping. Each test starts
 * from its own save, and some restart to prove what was written.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SelectionTests {

	[Fact]
	public void FirstRunUnlocksTopZeroBuildsTheButtonsAndSelectsTheSavedTop () {
		Game.Start(seconds: 1.4f);
		Assert.Equal(new[] { false, false, false }, Game.ActivePlayers);
		Assert.Equal(new[] { "CLASSIC UNLOCKED", "BLAZE 500", "FROST 1000" }, Scene.Selector.TopButtons.Select(t => t.NameText.text + " " + t.PriceText.text));
		// At 1.4 s no top is shown yet; 0.2 s later the saved top 0 is active and the button sound
		// has played.
		Host.Advance(0.2f);
		Assert.Equal(new[] { true, false, false }, Game.ActivePlayers);
		Assert.Equal("ButtonPressed", GDK_SFXController.Instance.Source.clip.name);
		GDK_SaveLoad.LoadProgress();
		Assert.Equal(new[] { true, false, false }, SaveData.Instance.isTopUnlocked);
	}

	[Fact]
	public void ASavedUnlockListIsExtendedForNewTopsAndItsUnlocksKept () {
		Game.Start(new SaveData { isTopUnlocked = { true, true }, CurrentTop = 1, Vibration = false });
		Assert.Equal(new[] { true, true, false }, SaveData.Instance.isTopUnlocked);
		Assert.False(SaveData.Instance.Vibration);
		Assert.Equal(new[] { false, true, false }, Game.ActivePlayers);
		Assert.Equal("UNLOCKED", Scene.Selector.TopButtons[1].PriceText.text);
	}

	[Fact]
	public void ATapChoosesAnUnlockedTopOrBuysALockedOneAndBothAreKeptAfterARestart () {
		Game.Start(new SaveData { isTopUnlocked = { true, false, false }, Coins = 600 });
		var buttons = Scene.Selector.TopButtons;
		// With 600 coins the 1000-coin top cannot be bought, and nothing changes.
		buttons[2].OnClickTop();
		Assert.Equal(600, SaveData.Instance.Coins);
		Assert.Equal("1000", buttons[2].PriceText.text);
		// Buying the 500-coin top unlocks and highlights it but leaves top 0 selected until a
		// second tap.
		buttons[1].OnClickTop();
		Assert.Equal(new[] { false, true, false }, buttons.Select(b => b.Highlight.activeSelf));
		Assert.Equal(new[] { true, true, false }, SaveData.Instance.isTopUnlocked);
		Assert.Equal("VirtualItemPurchased", GDK_SFXController.Instance.Source.clip.name);
		Assert.Equal(new[] { true, false, false }, Game.ActivePlayers);
		buttons[1].OnClickTop();
		Assert.Equal(new[] { false, true, false }, Game.ActivePlayers);
		Game.Restart();
		// 100 is the 600 coins less the 500 paid.
		Assert.Equal(100, SaveData.Instance.Coins);
		Assert.Equal(new[] { true, true, false }, SaveData.Instance.isTopUnlocked);
		Assert.Equal(new[] { false, true, false }, Game.ActivePlayers);
	}
}
