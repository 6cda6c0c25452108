// The host's part on the engine stand-in: the scene list, the scenes' objects and the fighter, built in code as the
// engine's scene files and prefab would hold them, and a run that plays a short match through pad input and the
// contacts and triggers that the engine would raise. Every state it prints is computed by the game's scripts.
using System.Linq;
using UnityEngine;

public static class Game
{
	static readonly Color[] colors = { new Color(1, 0, 0), new Color(0, 0, 1), new Color(0, 1, 0), new Color(1, 1, 0) };

	// The scene list in build order.
	public static void Scenes()
	{
		Host.AddScene("Intro", Intro);
		Host.AddScene("Menu", Menu);
		Host.AddScene("Arena", Arena);
		Host.AddScene("Ring", Ring);
	}

	// Places the object at the position, taken from the pose of the parent's root where there is one.
	static GameObject Place(GameObject placed, Vector3 position, Transform parent)
	{
		placed.transform.parent = parent;
		placed.transform.position = parent == null ? position : parent.root.position + parent.root.TransformDirection(position);
		return placed;
	}

	public static GameObject Make(string name, Vector3 position, Transform parent = null) { return Place(new GameObject(name), position, parent); }

	static GameObject Box(string name, Vector3 position, Vector3 size, Transform parent = null)
	{
		GameObject box = Place(GameObject.CreatePrimitive(PrimitiveType.Cube), position, parent);
		box.name = name;
		box.transform.localScale = size;
		return box;
	}

	public static void Intro()
	{
		GameObject screen = Make("Screen", Vector3.zero);
		screen.AddComponent<Renderer>();
		screen.AddComponent<Intro>().movTexture = Host.Movie(3);
	}

	static T Button<T>(string name, float height) where T : Component
	{
		return Box(name, new Vector3(0, height, 0), new Vector3(2, 0.4f, 0.1f)).AddComponent<T>();
	}

	public static void Menu()
	{
		GameObject manager = Make("Scene Manager", Vector3.zero);
		manager.tag = "Scene Manager";
		SceneManager scenes = manager.AddComponent<SceneManager>();
		scenes.levelList = new[] { "Arena", "Ring" };
		scenes.rezzedLevelList = new[] { "Arena", "Ring" };
		scenes.startingLives = 2;
		scenes.guiTextColor = new Color[scenes.maxPlayers];
		Button<StartGame>("Start", 2);
		Button<TextMesh>("Level", 1.5f).gameObject.AddComponent<Level>();
		Button<TextMesh>("Players", 1).gameObject.AddComponent<Players>();
		MuteMusic mute = Button<MuteMusic>("Mute Music", 0.5f);
		mute.mutedTexture = new Texture2D(1, 1);
		mute.notMutedTexture = new Texture2D(1, 1);
		GameObject music = Make("Music", Vector3.zero);
		music.AddComponent<AudioSource>().clip = Host.Clip("music", 120);
		music.AddComponent<Music>();
		TextMesh website = Button<TextMesh>("Website", 0);
		website.text = "Website";
		website.gameObject.AddComponent<Website>().url = "https://example.com/";
		Button<Exit>("Exit", -0.5f);
		Button<Rezzed>("Rezzed", -1).lives = 3;
		Button<LaunchBindingWindow>("Key Bindings", -1.5f);
	}

	// The Arena's camera follows the fighters; the Ring's holds the pause menu.
	public static void Arena() { Level().AddComponent<SceneCamera>().offset = new Vector3(0, 4, -8); }

	public static void Ring() { PauseMenu(Level().transform); }

	// A level's camera, frame-rate counter, floor, kill zone and fighters; it hands back the camera.
	static GameObject Level()
	{
		GameObject camera = Make("Main Camera", new Vector3(0, 4, -8));
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		GameObject fps = Make("FPS", Vector3.zero);
		fps.AddComponent<GUIText>();
		fps.AddComponent<AudioSource>();
		fps.AddComponent<HUDFPS>().beep = Host.Clip("beep", 0.2f);
		Box("Floor", new Vector3(0, -0.05f, 0), new Vector3(20, 0.1f, 20));
		Box("Kill Zone", new Vector3(0, -5, 0), new Vector3(40, 1, 40)).AddComponent<KillZone>().killSound = Host.Clip("kill", 1);
		for (int i = 0; i < 4; i++) Fighter(i, new Vector3(i * 2 - 3, 0, 0));
		return camera;
	}

	// The pause menu sits in front of the camera; its buttons run down from the top, far enough apart that the
	// selected one's scale of 1.1 doesn't reach the next.
	public static MenuController PauseMenu(Transform camera)
	{
		GameObject menu = Make("Pause Menu", new Vector3(0, 0, 5), camera);
		menu.AddComponent<Renderer>();
		MenuController controller = menu.AddComponent<MenuController>();
		controller.layerMask = 1;
		controller.audioAccept = Host.Clip("accept", 0.2f);
		controller.audioSelect = Host.Clip("select", 0.1f);
		controller.actions = new[] { MenuController.Actions.ResumeGame, MenuController.Actions.RestartLevel, MenuController.Actions.ExitToMainMenu, MenuController.Actions.ExitToDesktop };
		controller.buttons = controller.actions.Select((a, i) => Box(a.ToString(), new Vector3(0, 1.875f - i * 1.25f, 5), new Vector3(2, 0.4f, 0.1f), camera)).ToArray();
		return controller;
	}

	static Transform Limb(string name, Transform parent, Vector3 position, float mass, string tag = "Body Part")
	{
		GameObject limb = Make(name, position, parent);
		limb.tag = tag;
		limb.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
		limb.AddComponent<Rigidbody>().mass = mass;
		limb.AddComponent<CapsuleCollider>();
		limb.AddComponent<CollisionEvent>();
		return limb.transform;
	}

	// The fighter as its prefab holds it: the root's scripts, the limbs that Player.Awake finds, the eyes, the
	// target finder and the agent. The root stands at the origin, so the parts' positions are their offsets.
	public static GameObject FighterPrefab(int number, bool mob = false)
	{
		return Host.Prefab(() => {
			GameObject root = new GameObject("Fighter");
			root.AddComponent<Renderer>();
			Player player = root.AddComponent<Player>();
			player.player = number;
			player.actorColor = colors[number % 4];
			player.mob = mob;
			if (mob) player.gangName = "Mob";
			root.AddComponent<Movement>().movementSpeed = 20;
			Jump jump = root.AddComponent<Jump>();
			jump.jumpStrength = 30;
			jump.fallTime = 0.5f;
			root.AddComponent<PunchAndGrab>();
			HealthAndStamina health = root.AddComponent<HealthAndStamina>();
			health.stunThreshold = 10;
			health.maxStunTime = 3;
			health.hurtSound = new[] { Host.Clip("hurt", 0.5f) };
			root.AddComponent<StatusBar>();
			Transform hips = Limb("hips", root.transform, new Vector3(0, 1, 0), 5);
			Transform chest = Limb("chest", hips, new Vector3(0, 1.5f, 0), 10);
			Transform head = Limb("head", chest, new Vector3(0, 2.1f, 0), 3, "Body Part (Weak Point)");
			head.gameObject.AddComponent<Renderer>();
			Make("eyes", new Vector3(0, 2.2f, 0.15f), head).AddComponent<Blink>();
			foreach (string side in new[] { "left", "right" })
			{
				float x = side == "left" ? -1 : 1;
				Transform arm = Limb(side + "Arm", chest, new Vector3(x * 0.4f, 1.6f, 0), 2);
				Transform forarm = Limb(side + "Forarm", arm, new Vector3(x * 0.6f, 1.4f, 0), 2);
				Limb(side + "Hand", forarm, new Vector3(x * 0.8f, 1.3f, 0), 2);
				Limb(side + "Leg", Limb(side + "Thigh", hips, new Vector3(x * 0.2f, 0.7f, 0), 4), new Vector3(x * 0.2f, 0.3f, 0), 3);
			}
			Limb("stomach", hips, new Vector3(0, 1.2f, 0), 5);
			Limb("groin", hips, new Vector3(0, 0.9f, 0), 3);
			Limb("ball", hips, new Vector3(0, 0.2f, 0), 2);
			GameObject finder = Make("targetFinder", new Vector3(0, 1.5f, 0.5f), chest);
			finder.AddComponent<Targeting>();
			SphereCollider reach = finder.AddComponent<SphereCollider>();
			reach.isTrigger = true;
			reach.radius = 1.5f;
			Make("agent", new Vector3(0, 1.5f, 0), root.transform).AddComponent<NavMeshAgent>();
			return root;
		});
	}

	public static Player Fighter(int number, Vector3 position, bool mob = false)
	{
		return ((GameObject)Object.Instantiate(FighterPrefab(number, mob), position, Quaternion.identity)).GetComponent<Player>();
	}
}
