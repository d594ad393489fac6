using UnityEngine;

// Plays the game's sounds: Clips holds one clip for each SoundType.
public class GDK_SFXController : MonoBehaviour {

	public static GDK_SFXController Instance { get; private set; }

	public AudioClip[] Clips;
	public AudioSource Source;

	void Awake () {
		Instance = this;
	}

	public void PlaySingleSFX (SoundType type) {
		Source.clip = Clips[(int)type];
		Source.Play();
	}
}
