using UnityEngine;

// Kept across scene loads; loads the saved progress once, at start.
public class GameManager : MonoBehaviour {

	public static GameManager Instance { get; private set; }

	void Awake () {
		// A reloaded scene's copy destroys itself, with the controllers beside it.
		if (Instance != null) {
			DestroyImmediate(gameObject);
			return;
		}
		Instance = this;
		DontDestroyOnLoad(gameObject);
		GDK_SaveLoad.LoadProgress();
	}

	public bool IsSFXControllerAvailable () {
		return GDK_SFXController.Instance != null;
	}
}
