using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game as the program does, each time on a save of its own.
static class Game {

	public static RB_AIManager Start (SaveData save = null, float seconds = 2f) {
		Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
		if (save != null) {
			SaveData.Instance = save;
			GDK_SaveLoad.SaveProgress();
		}
		return Restart(seconds);
	}

	// The program stops and starts again: only what was saved is kept.
	public static RB_AIManager Restart (float seconds = 2f) {
		if (GameManager.Instance)
			Object.DestroyImmediate(GameManager.Instance.gameObject);
		SaveData.Instance = new SaveData();
		Scene.Register();
		SceneManager.LoadScene(Scene.Name);
		Host.Advance(seconds);
		return RB_AIManager.Instance;
	}

	// Starts a match with the saved top and waits until every ball moves.
	public static RB_AIManager Match () {
		Start();
		Scene.Play();
		Host.Advance(5.2f);
		return RB_AIManager.Instance;
	}

	public static RB_Player Player => Scene.Selector.PlayerPrefabs.Single(p => p.activeSelf).GetComponent<RB_Player>();
	public static RB_AI[] AIs => RB_AIManager.Instance.RB_AIs.OfType<RB_AI>().ToArray();

	public static void Near (Vector3 expected, Vector3 actual, float within = 0.01f) {
		Assert.True(Vector3.Distance(expected, actual) < within, $"expected {expected}, got {actual}");
	}

	public static bool[] ActivePlayers => Scene.Selector.PlayerPrefabs.Select(p => p.activeSelf).ToArray();
}
