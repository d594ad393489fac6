// The host's part: builds the game's scene as the Unity scene holds it (objects, components and
// their Inspector values) and plays as the host does (taps, drags, contacts). Sounds and other art
// are blank placeholders.
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Scene {

	public const string Name = "Main";

	// What the host touches in the scene last built
	public static PlayerSelector Selector;
	public static PlayerEvent Panel;
	public static GameObject Out;
	public static GameObject[] PowerUps;

	public static void Register () {
		Host.RegisterScene(Name, Build);
	}

	static GameObject Obj (string name, Transform parent = null, string tag = "Untagged", bool active = true) {
		GameObject go = new GameObject(name) { tag = tag };
		go.transform.SetParent(parent);
		go.SetActive(active);
		return go;
	}

	static Text Label (string name, Transform parent) {
		return Obj(name, parent).AddComponent<Text>();
	}

	static AudioClip Clip (string name) {
		return new AudioClip { name = name };
	}

	static T Ball<T> (string name, AudioClip[] hits, AudioClip pocket) where T : RB_Collision, new() {
		GameObject go = Obj(name, tag: "RB");
		go.layer = 8;
		go.AddComponent<Rigidbody>();
		go.AddComponent<AudioSource>();
		T ball = go.AddComponent<T>();
		ball.anim = go.AddComponent<Animator>();
		ball.RedShield = Obj("RedShield", go.transform, active: false);
		ball.BlueShield = Obj("BlueShield", go.transform, active: false);
		ball.CollisionSounds = hits;
		ball.PocketSound = pocket;
		return ball;
	}

	static void Build () {
		GameObject gdk = Obj("GDK");
		gdk.AddComponent<GameManager>();
		GDK_SFXController sfx = gdk.AddComponent<GDK_SFXController>();
		sfx.Source = gdk.AddComponent<AudioSource>();
		sfx.Clips = new[] { Clip("ButtonPressed"), Clip("VirtualItemPurchased") };
		gdk.AddComponent<Fader>();

		GameObject rig = Obj("CameraRig");
		CameraFollow follow = rig.AddComponent<CameraFollow>();
		follow.DefaultTarget = Obj("CameraHome").transform;
		follow.targetOffset = new Vector3(0f, -12f, 8f);
		Obj("Main Camera", rig.transform, "MainCamera").AddComponent<Camera>();

		RB_AIManager m = Obj("RB_AIManager").AddComponent<RB_AIManager>();
		m.MMCanvas = Obj("MMCanvas");
		m.GPCanvas = Obj("GPCanvas", active: false);
		Transform gp = m.GPCanvas.transform;
		m.Counter = Obj("Counter", gp, active: false);
		m.CountDown = Label("CountDown", m.Counter.transform);
		m.Log = Obj("Log", gp, active: false);
		m.LogText = Label("LogText", m.Log.transform);
		m.PocketsText = Label("Pockets", gp);
		m.BallsLeft = Label("BallsLeft", gp);
		m.GameComplete = Obj("GameComplete", gp, active: false);
		Transform end = m.GameComplete.transform;
		m.KillsFinal = Label("KillsFinal", end);
		m.RewardCoins = Label("RewardCoins", end);
		m.GameWinObj = Obj("GameWin", end, active: false);
		m.GameLooseObj = Obj("GameLoose", end, active: false);
		m.GameLooseText = Label("GameLooseText", m.GameLooseObj.transform);
		m.DoubleCoins = Obj("DoubleCoins", end);
		GameObject panel = new GameObject("PlayerEvent", typeof(RectTransform));
		panel.transform.SetParent(gp);
		Panel = panel.AddComponent<PlayerEvent>();

		// Two arenas, each with a player spawn at its centre and seven AI spawns around it
		m.Arenas = new GameObject[2];
		m.PlayerSpawns = new Transform[2];
		m.AISpawns = new Transform[14];
		for (int a = 0; a < 2; a++) {
			m.Arenas[a] = Obj("Arena" + a);
			Vector3 centre = new Vector3(100f * a, 0f, 0f);
			m.PlayerSpawns[a] = Obj("PlayerSpawn", m.Arenas[a].transform).transform;
			m.PlayerSpawns[a].position = centre;
			for (int i = 0; i < 7; i++) {
				m.AISpawns[a * 7 + i] = Obj("AISpawn" + i, m.Arenas[a].transform).transform;
				m.AISpawns[a * 7 + i].position = centre + Quaternion.Euler(0f, i * 360f / 7f, 0f) * new Vector3(0f, 0f, 8f);
			}
		}
		Out = Obj("Out", tag: "Out");
		Out.AddComponent<Collider>();

		AudioClip[] hits = { Clip("Hit1"), Clip("Hit2") };
		AudioClip pocket = Clip("Pocket");
		m.AICount = 7;
		m.AIPrefabs = new GameObject[7];
		for (int i = 0; i < 7; i++) {
			RB_AI ai = Ball<RB_AI>("AI" + i, hits, pocket);
			ai.gameObject.AddComponent<NavMeshAgent>();
			ai.MinForce = 600f;
			ai.MaxForce = 800f;
			m.AIPrefabs[i] = Host.Prefab(ai.gameObject);
		}
		m.DummyNames = new[] { "Ace", "Bolt", "Comet", "Dash", "Echo", "Flash", "Nova", "Orbit", "Pixel", "Rex" };
		PowerUps = new[] { "Invisible", "Rage", "Shield" }.Select(power => {
			GameObject p = Obj(power, tag: power);
			p.AddComponent<Collider>();
			return Host.Prefab(p);
		}).ToArray();
		typeof(RB_AIManager).GetField("PowerUps", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(m, PowerUps);	// a [SerializeField]

		// The selection screen: three tops, their balls and the button prefab
		Selector = Obj("PlayerSelector").AddComponent<PlayerSelector>();
		Selector.TopParent = Obj("Tops", m.MMCanvas.transform).transform;
		GameObject button = Obj("TopButton");
		Table table = button.AddComponent<Table>();
		table.NameText = Label("Name", button.transform);
		table.PriceText = Label("Price", button.transform);
		table.Highlight = Obj("Highlight", button.transform, active: false);
		Selector.TopPrefab = Host.Prefab(button);
		string[] names = { "CLASSIC", "BLAZE", "FROST" };
		Selector.PlayerPrefabs = new GameObject[3];
		Selector.Tops = new TableProperties[3];
		for (int i = 0; i < 3; i++) {
			RB_Player player = Ball<RB_Player>("Player" + i, hits, pocket);
			player.p_event = Panel;
			player.gameObject.SetActive(false);
			Selector.PlayerPrefabs[i] = player.gameObject;
			Selector.Tops[i] = new TableProperties { Name = names[i], Price = 500 * i };
		}
	}

	// The Play button's OnClick
	public static void Play () {
		Selector.InitializePlayer();
		RB_AIManager.Instance.StartMatch();
	}

	public static void Drag (Vector2 from, Vector2 to) {
		PointerEventData e = new PointerEventData { pointerEnter = Panel.gameObject, position = from };
		Panel.OnPointerDown(e);
		Panel.OnBeginDrag(e);
		e.position = to;
		Panel.OnDrag(e);
		Panel.OnEndDrag(e);
		Panel.OnPointerUp(e);
	}

	static Collision Contact (GameObject other, Vector3 point) {
		return new Collision { gameObject = other, contacts = new[] { new ContactPoint { point = point } } };
	}

	public static void Bump (RB_Collision a, RB_Collision b) {
		Vector3 point = (a.transform.position + b.transform.position) * 0.5f;
		a.gameObject.SendMessage("OnCollisionEnter", Contact(b.gameObject, point));
		b.gameObject.SendMessage("OnCollisionEnter", Contact(a.gameObject, point));
	}

	public static void KnockOut (RB_Collision ball) {
		ball.gameObject.SendMessage("OnCollisionEnter", Contact(Out, ball.transform.position));
	}

	public static void PickUp (RB_Collision ball, GameObject powerUp) {
		ball.gameObject.SendMessage("OnTriggerEnter", powerUp.GetComponent<Collider>());
	}
}
