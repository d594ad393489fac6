// The start: loads the scene and plays one match as the host would, printing what the screen shows.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

Scene.Register();
SceneManager.LoadScene(Scene.Name);
Host.Advance(2f);
RB_AIManager m = RB_AIManager.Instance;
Show("Selection: " + string.Join(", ", Scene.Selector.TopButtons.Select(t => t.NameText.text + " " + t.PriceText.text)));

Scene.Selector.TopButtons[0].OnClickTop();
Show("Tapped " + Scene.Selector.TopButtons[0].NameText.text);

Scene.Play();
for (int i = 0; i < 5; i++) {
	Show("Countdown " + m.CountDown.text + " | " + m.LogText.text);
	Host.Advance(1f);
}
Host.Advance(0.2f);
RB_Player player = Scene.Selector.PlayerPrefabs.First(p => p.activeSelf).GetComponent<RB_Player>();
Scene.Drag(new Vector2(0f, 0f), new Vector2(1f, -1f));
Host.Advance(0.5f);
Show("Dragged (1, -1): player at " + player.transform.position);

while (m.CurrentState == GameState.None) {
	RB_Collision ai = m.RB_AIs.First(b => b.isAI);
	Scene.Bump(player, ai);
	Host.Advance(0.5f);
	Scene.KnockOut(ai);
	Host.Advance(0.5f);
	Show(ai.name + " knocked out: kills " + m.PocketsText.text + ", balls left " + m.BallsLeft.text);
}
Show((m.GameWinObj.activeSelf ? "WIN" : "LOSS") + ": " + m.KillsFinal.text + ", reward " + m.RewardCoins.text);

m.SHowRewardedVideo();
Show("Double coins: reward " + m.RewardCoins.text);

m.LoadCurrentLevel();
Host.Advance(2f);
Show("Play again: menu " + (RB_AIManager.Instance.MMCanvas.activeSelf ? "shown" : "hidden") + ", balls left '" + RB_AIManager.Instance.BallsLeft.text + "'");

static void Show (string line) {
	Console.WriteLine(line + " | saved coins " + SaveData.Instance.Coins);
}
