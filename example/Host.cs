// The host's part of Unity: builds the objects that the game's scene and assets would hold
// (blank placeholders, no art) and runs frames.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class Host {
	/// <summary>
	/// One frame's length in seconds; Run and the Program commands step the game only by this fixed
	/// amount.
	/// </summary>
	public const float FRAME = 1 / 30f;

	public static void Run(float seconds) {
		// Rounds up to whole frames: Run(FRAME) is one frame, Run(0) none, and Run(0.05) two, at t
		// = 0 and t ≈ 0.033.
		for(float t = 0; t < seconds; t += FRAME) {
			Engine.Frame(FRAME);
		}
	}

	/// <summary>
	/// A new object starts as a scene root; SetParent then moves it out of Engine.roots and under
	/// parent.
	/// </summary>
	static GameObject Make(string name, GameObject parent) {
		GameObject obj = new GameObject(name);
		if(parent != null) {
			obj.transform.SetParent(parent.transform);
		}
		return obj;
	}
	/// <summary>
	/// A root taken out of Engine.roots is unseen by Engine.Active, so its behaviours never Start
	/// or Update and Find misses it; it serves only as a template for Instantiate. Only roots are
	/// in that list, so this works on roots alone.
	/// </summary>
	static GameObject Asset(GameObject obj) {
		Engine.roots.Remove(obj);
		return obj;
	}
	static Text Label(string name, GameObject parent, string text) {
		Text label = Make(name, parent).AddComponent<Text>();
		label.text = text;
		return label;
	}
	/// <summary>
	/// Each name must be a key of Colors, or the lookup throws; each call makes new materials, so
	/// no two renderers share one.
	/// </summary>
	static T Part<T>(string name, GameObject parent, params string[] materials) where T : Renderer, new() {
		T renderer = Make(name, parent).AddComponent<T>();
		renderer.sharedMaterials = System.Array.ConvertAll(materials, m => new Material(m) { color = Colors[m] });
		return renderer;
	}
	static readonly Dictionary<string, Color> Colors = new Dictionary<string, Color> {
		{ "Robot Body", new Color(0.4f, 0.4f, 0.4f) },
		{ "Boundary", new Color(1, 0.7f, 0.4f) },
		{ "Rod", new Color(0.1f, 0.1f, 0.1f) },
		{ "Pixel Off", new Color(0.2f, 0.2f, 0.2f) },
		{ "Pixel On", new Color(0, 1, 1) },
	};

	// The robot: Left Eye, Right Eye and Mouth are its children 3, 5 and 7.
	static GameObject Robot(GameObject parent) {
		GameObject robot = Make("Robot", parent);
		robot.AddComponent<PlayerCosmetics>();
		Part<Renderer>("Body", robot, "Robot Body", "Boundary");
		Part<Renderer>("Rod", robot, "Rod");
		Part<Renderer>("Screen", robot, "Pixel Off");
		// A leg is one child with its Mesh beneath, so this order puts the eyes and mouth at the
		// indices Build reads with GetChild.
		Part<SkinnedMeshRenderer>("Left Eye", robot, "Pixel On");
		Part<Renderer>("Mesh", Make("Left Leg", robot), "Robot Body");
		Part<SkinnedMeshRenderer>("Right Eye", robot, "Pixel On");
		Part<Renderer>("Mesh", Make("Right Leg", robot), "Robot Body");
		Part<SkinnedMeshRenderer>("Mouth", robot, "Pixel On");
		return robot;
	}

	/// <summary>
	/// The prefab is an asset, so only its copies run; its HealthBar must be the first child, as
	/// EnemyGuy.Die and Program.Show read GetChild(0).
	/// </summary>
	static Enemy Kind(string name, int health, float speed) {
		Enemy kind = ScriptableObject.CreateInstance<Enemy>();
		kind.name = name;
		kind.health = health;
		kind.speed = speed;
		kind.prefab = Asset(Make(name, null));
		kind.prefab.AddComponent<EnemyGuy>();
		kind.prefab.AddComponent<BoxCollider>().size = new Vector3(2, 2, 2);
		GameObject bar = Make("HealthBar", kind.prefab);
		bar.transform.localPosition = new Vector3(0, 2, 0);
		bar.AddComponent<HealthBar>();
		Make("Bar", Make("Background", bar));
		return kind;
	}
	static Level NewLevel(uint enemies, uint per_tick, uint rate, List<Enemy> kinds, List<float> weights) {
		Level level = ScriptableObject.CreateInstance<Level>();
		level.num_enemies = enemies;
		level.count_per_tick = per_tick;
		level.spawn_rate = rate;
		level.enemy_types = kinds;
		level.enemy_weight = weights;
		return level;
	}

	/// <summary>
	/// Show prints the Buttons text while the panel is active, listing the click commands this
	/// screen takes.
	/// </summary>
	static GameObject Panel(string name, GameObject canvas, string buttons) {
		GameObject panel = Make(name, canvas);
		Label("Buttons", panel, buttons);
		return panel;
	}

	// A new scene, as Unity loads it; the game starts with its first frame.
	public static GlobalShit Build() {
		// Engine, Input, Time and Application keep static state, so a second Build without these
		// resets would run on top of the last scene's objects and keys.
		Engine.roots.Clear();
		Input.held.Clear();
		Input.mousePosition = new Vector3(Screen.width / 2, Screen.height / 2, 0);
		Time.timeScale = 1;
		Application.quit_asked = false;

		// Euler(90, 0, 0) turns forward (0, 0, 1) to (0, -1, 0), so the camera looks straight
		// down, and size 160 shows 320 units from top to bottom of the screen.
		GameObject camera = Make("Main Camera", null);
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3(0, 100, 0);
		camera.transform.rotation = Quaternion.Euler(90, 0, 0);
		camera.AddComponent<Camera>().orthographicSize = 160;

		// Layer 8 is bit 256 of a raycast mask; centre -0.5 and height 1 put the top face at y =
		// 0.
		GameObject ground = Make("Ground", null);
		ground.layer = 8;
		BoxCollider floor = ground.AddComponent<BoxCollider>();
		floor.size = new Vector3(400, 1, 400);
		floor.center = new Vector3(0, -0.5f, 0);

		GameObject bullet_prefab = Asset(Make("Bullet", null));
		bullet_prefab.AddComponent<BulletPhysics>();
		bullet_prefab.AddComponent<BoxCollider>();
		Make("Mesh", bullet_prefab);
		Make("Light", bullet_prefab);
		Part<TrailRenderer>("Trail", bullet_prefab);

		GameObject player_object = Make("Player", null);
		// At y = 1 the 1×2×1 box spans y 0 to 2, standing on that face.
		player_object.transform.position = new Vector3(0, 1, 0);
		player_object.AddComponent<BoxCollider>().size = new Vector3(1, 2, 1);
		Player player = player_object.AddComponent<Player>();
		player.shooter = Make("Shooter", player_object);
		player.shooter.transform.localPosition = new Vector3(0, 0, 1);
		Make("Shadow", player_object);
		GameObject robot = Robot(player_object);
		player.player_display = Asset(Make("Cursor", null));
		player.bullet = ScriptableObject.CreateInstance<Bullet>();
		player.bullet.prefab = bullet_prefab;

		// FindGameObjectWithTag searches only active objects, so BulletPhysics and BuyAndChoose
		// reach this object only while it is active.
		GameObject global_shitter = Make("GlobalShitter", null);
		global_shitter.tag = "GlobalShitter";
		GlobalShit shitter = global_shitter.AddComponent<GlobalShit>();
		shitter.player = player_object;
		// Grunts have 3 health and speed 6; Runners have 1 health and twice the speed.
		Enemy grunt = Kind("Grunt", 3, 6), runner = Kind("Runner", 1, 12);
		shitter.levels.Add(NewLevel(5, 1, 2, new List<Enemy> { grunt }, new List<float> { 1 }));
		shitter.levels.Add(NewLevel(8, 2, 3, new List<Enemy> { grunt, runner }, new List<float> { 0.5f, 0.5f }));

		GameObject canvas = Make("Canvas", null);
		shitter.MainMenuUI = Panel("MainMenuUI", canvas, "Robot Arena: Reset (play), Shop, Settings, ExitGame");
		shitter.PlayingUI = Make("PlayingUI", canvas);
		Label("Health", shitter.PlayingUI, "");
		Label("Dingus", shitter.PlayingUI, "");
		GameObject powerups = Make("PowerUps", shitter.PlayingUI);
		// Button i is labelled UsePowerup i, so Damage is 0 and Hidden is 4.
		string[] names = { "Damage", "Speed", "Gatling", "Invincible", "Hidden" };
		for(int i = 0; i < names.Length; i++) {
			GameObject button = Make(names[i], powerups);
			button.AddComponent<Button>().interactable = false;
			Make("Icon", button);
			Label("Use", button, "UsePowerup " + i);
			Label("Amount", button, "0");
			Label("Timer", button, "0");
		}
		shitter.GameOverUI = Panel("GameOverUI", canvas, "Game over: CashCow (revive for 250 Dingus), Reset, MainMenu");
		shitter.EscapeUI = Panel("EscapeUI", canvas, "Paused: Continue (or Escape), MainMenu, Settings, Shop");
		shitter.SettingsUI = Panel("SettingsUI", canvas, "Settings: SettingsSetResolution N, SettingsSetQuality N, SettingsSetFullScreen true|false, GoToPrevious");
		Make("Resolution", shitter.SettingsUI).AddComponent<Dropdown>();
		shitter.IngameCurrencyUI = Panel("IngameCurrencyUI", canvas, "Buy Dingus: BuyCurrency 0 (250), 1 (475), 2 (1000); GoToPrevious");
		shitter.PopUp = Panel("PopUp", canvas, "Not enough Dingus: ClosePopup, ClosePopupAndBuyCoins");
		shitter.VictoryScreen = Panel("VictoryScreen", canvas, "Victory! NextLevel, MainMenu, Shop");

		shitter.ShopUI = Panel("ShopUI", canvas, "Shop: BuyDamage|BuySpeed|BuyGatlingGun|BuyInvicibility|BuyHidden|BuyHearts COUNT PRICE; "
			+ "OBJECT Click on a cosmetic button; Preview and TrailPreview show looks; GoToPrevious");
		// Instantiate copies children in order, so Preview keeps the eyes and mouth at 3, 5 and 7;
		// the copy stays a root until SetParent.
		GameObject preview = Object.Instantiate(robot);
		preview.name = "Preview";
		preview.transform.SetParent(shitter.ShopUI.transform);
		UI_3D_Element element = preview.AddComponent<UI_3D_Element>();
		element.left_eye_object = preview.transform.GetChild(3).gameObject;
		element.right_eye_object = preview.transform.GetChild(5).gameObject;
		element.mouth_object = preview.transform.GetChild(7).gameObject;
		GameObject trail_preview = Make("TrailPreview", shitter.ShopUI);
		trail_preview.AddComponent<UI_BulletTrail>().shitter = shitter;
		Part<TrailRenderer>("Trail", trail_preview);
		string[] cosmetics = { "LeftEye", "RightEye", "Mouth", "StartColor", "EndColor", "BaseColor",
			"BoundaryColor", "RodColor", "LeftEyeColor", "RightEyeColor", "MouthColor", "BackdropColor" };
		// ids match cosmetics by index; price 5 + 5 * (i % 3) repeats 5, 10, 15: LeftEye 5,
		// RightEye 10, Mouth 15, StartColor 5.
		int[] ids = { 1, 2, 1, 3, 5, 9, 12, 10, 10, 11, 13, 8 };
		for(int i = 0; i < cosmetics.Length; i++) {
			// Buttons are named like LeftEyeButton, the name a click command needs.
			BuyAndChoose button = Make(cosmetics[i] + "Button", shitter.ShopUI).AddComponent<BuyAndChoose>();
			button.cosmetic = cosmetics[i];
			button.item_id = ids[i];
			button.price = 5 + 5 * (i % 3);
		}
		return shitter;
	}
}
