// Stand-in for Unity's components and modules (UnityEngine, .AI, .UI, .EventSystems, .SceneManagement).
// No physics engine, renderer, audio or vibration device: bodies and agents move by their velocity
// each step, contacts and pointer events come from the host, sounds and vibration only mark that they ran.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public sealed class SerializeField : Attribute { }
	public sealed class HideInInspector : Attribute { }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1f;
		public bool isKinematic;

		public void AddForce(Vector3 force)
		{
			if (!isKinematic) velocity += force / mass * Time.deltaTime;
		}

		// An enabled NavMeshAgent moves the body itself.
		internal override void Tick()
		{
			if (!isKinematic && GetComponent<AI.NavMeshAgent>()?.enabled != true) transform.position += velocity * Time.deltaTime;
		}
	}

	public class Collider : Component { }

	public struct ContactPoint
	{
		public Vector3 point;
	}

	public class Collision
	{
		public GameObject gameObject;
		public ContactPoint[] contacts;
	}

	public class Animator : Behaviour
	{
		Dictionary<string, bool> bools;
		public void SetBool(string name, bool value) => (bools ??= new Dictionary<string, bool>())[name] = value;
		public bool GetBool(string name) => bools != null && bools.TryGetValue(name, out bool v) && v;
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool isPlaying;
		public void Play() => isPlaying = true;
		public void PlayOneShot(AudioClip clip) { }
	}

	public class Camera : Behaviour { }

	public static class Handheld
	{
		public static void Vibrate() => Debug.Log("(vibrate)");
	}

	public static class Application
	{
		public static string persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "arena-balls");
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	public static class JsonUtility
	{
		static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
		public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
		public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
	}

	public static class RectTransformUtility
	{
		// No renderer: a screen point lies on the rectangle's plane, a unit a pixel.
		public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
		{
			worldPoint = new Vector3(screenPoint.x, screenPoint.y, rect.position.z);
			return true;
		}
	}
}

namespace UnityEngine.AI
{
	public class NavMeshAgent : Behaviour
	{
		public Vector3 velocity;
		public Vector3 destination;

		public bool SetDestination(Vector3 target)
		{
			destination = target;
			return true;
		}

		internal override void Tick()
		{
			if (enabled) transform.position += velocity * Time.deltaTime;
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
	}
}

namespace UnityEngine.EventSystems
{
	public class PointerEventData
	{
		public GameObject pointerEnter;
		public Vector2 position;
		public Camera pressEventCamera;
	}

	public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
	public interface IDragHandler { void OnDrag(PointerEventData eventData); }
	public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name;
	}

	public static class SceneManager
	{
		public static Scene GetActiveScene() => new Scene { name = Engine.activeScene };

		// As in Unity, the scene is loaded at the start of the next frame.
		public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;
	}
}
