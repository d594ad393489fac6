using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

// Fades an overlay in and out and loads scenes between; each step starts when the one before ends.
public class Fader : MonoBehaviour {

	public static Fader Instance { get; private set; }

	public float Alpha;	// the overlay's opacity

	private Queue<IEnumerator> steps = new Queue<IEnumerator>();
	private bool running;

	void Awake () {
		Instance = this;
	}

	public Fader FadeIn (float duration) {
		return Then(Fade(1f, duration));
	}

	public Fader FadeOut (float duration) {
		return Then(Fade(0f, duration));
	}

	public Fader LoadLevel (string sceneName) {
		return Then(Load(sceneName));
	}

	Fader Then (IEnumerator step) {
		steps.Enqueue(step);
		if (!running)
			StartCoroutine(RunSteps());
		return this;
	}

	IEnumerator RunSteps () {
		running = true;
		while (steps.Count > 0) {
			IEnumerator step = steps.Dequeue();
			while (step.MoveNext())
				yield return step.Current;
		}
		running = false;
	}

	IEnumerator Fade (float to, float duration) {
		float from = Alpha;
		for (float t = 0f; t < duration; t += Time.deltaTime) {
			Alpha = from + (to - from) * t / duration;
			yield return null;
		}
		Alpha = to;
	}

	IEnumerator Load (string sceneName) {
		SceneManager.LoadScene(sceneName);
		yield return null;
	}
}
