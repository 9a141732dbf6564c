// Plays the game on typed commands, one a line; after each it prints the screen as plain text.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program {
	static GlobalShit shitter;

	public static void Main() {
		// One frame first, so every Start has run before the first screen is shown.
		shitter = Host.Build();
		Host.Run(Host.FRAME);
		Console.WriteLine("Commands: click OBJECT METHOD [ARG...], press KEY, hold KEY SECONDS, mouse X Y, wait SECONDS, look OBJECT, quit");
		Show();
		string line;
		// Ends on Application.Quit from the game, on end of input, or on quit.
		while(!Application.quit_asked && (line = Console.ReadLine()) != null && line.Trim() != "quit") {
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if(words.Length == 0) {
				continue;
			}
			try {
				Do(words);
			} catch(Exception e) when(e is FormatException || e is ArgumentException || e is IndexOutOfRangeException) {
				Console.WriteLine("Cannot do that: " + (e is IndexOutOfRangeException ? "too few words" : e.Message));
			}
			Show();
		}
	}

	/// <summary>
	/// Each command except look runs the game at least one frame, so Show sees its effect.
	/// </summary>
	static void Do(string[] words) {
		switch(words[0]) {
			case "click":
				Click(Find(words[1]), words[2], words.Skip(3).ToArray());
				Host.Run(Host.FRAME);
				break;
			case "press":
				Hold(Key(words[1]), Host.FRAME);
				break;
			case "hold":
				Hold(Key(words[1]), float.Parse(words[2]));
				break;
			case "mouse":
				Input.mousePosition = new Vector3(float.Parse(words[1]), float.Parse(words[2]), 0);
				Host.Run(Host.FRAME);
				break;
			case "wait":
				Host.Run(float.Parse(words[1]));
				break;
			case "look":
				Look(Find(words[1]).transform);
				break;
			default:
				throw new ArgumentException("no command " + words[0]);
		}
	}

	// The key goes down and is held while the game runs that long.
	static void Hold(KeyCode key, float seconds) {
		// Engine.Frame clears Input.down after the first frame, so GetKeyDown sees the key in that
		// frame only, while GetKey sees it in all of them.
		Input.down.Add(key);
		Input.held.Add(key);
		Host.Run(seconds);
		Input.held.Remove(key);
	}
	static KeyCode Key(string name) {
		return Enum.Parse<KeyCode>(name);
	}
	static GameObject Find(string name) {
		// Active lists parents first and roots in order; with repeated names such as Mesh, the
		// first one found wins, and objects under an inactive parent cannot be found.
		return Engine.Active().FirstOrDefault(o => o.name == name) ?? throw new ArgumentException("no active object " + name);
	}

	// As a UI button does: a public method of a component on the object.
	static void Click(GameObject obj, string method, string[] args) {
		foreach(MonoBehaviour component in obj.GetComponents<MonoBehaviour>()) {
			MethodInfo info = component.GetType().GetMethods()
				.FirstOrDefault(m => m.Name == method && m.GetParameters().Length == args.Length);
			if(info == null) {
				continue;
			}
			object[] values = info.GetParameters().Select((p, i) => Value(p.ParameterType, args[i])).ToArray();
			try {
				info.Invoke(component, values);
			} catch(TargetInvocationException e) {
				Console.WriteLine(method + " failed: " + e.InnerException.Message);
			}
			return;
		}
		throw new ArgumentException(obj.name + " has no method " + method + " taking " + args.Length + " arguments");
	}
	/// <summary>
	/// GameObject arguments are object names, a Vector2 is written x,y as in 3,4, and anything else
	/// goes through Convert.ChangeType, as with 2, 0.5 or true.
	/// </summary>
	static object Value(Type type, string arg) {
		if(type == typeof(GameObject)) {
			return Find(arg);
		}
		if(type == typeof(Vector2)) {
			string[] xy = arg.Split(',');
			return new Vector2(float.Parse(xy[0]), float.Parse(xy[1]));
		}
		return Convert.ChangeType(arg, type);
	}

	static void Show() {
		var active = Engine.Active();
		// Active children of Canvas are the panels on screen.
		Console.WriteLine("== " + string.Join(", ", active.Where(o => o.transform.parent?.name == "Canvas").Select(o => o.name)));
		foreach(var texts in active.Where(o => o.GetComponent<Text>() != null).GroupBy(o => o.transform.parent)) {
			Console.WriteLine(texts.Key.name + ": " + string.Join(" | ", texts.Select(o => o.GetComponent<Text>().text)));
		}
		foreach(Dropdown dropdown in active.SelectMany(o => o.GetComponents<Dropdown>())) {
			Console.WriteLine(dropdown.name + ": " + string.Join(" | ", dropdown.options.Select((o, i) => i == dropdown.value ? "[" + o + "]" : o)));
		}
		Console.WriteLine("Player at " + Pixel(shitter.player.transform.position));
		foreach(EnemyGuy enemy in shitter.enemies) {
			HealthBar bar = enemy.transform.GetChild(0).GetComponent<HealthBar>();
			Console.WriteLine(enemy.data.name + " at " + Pixel(enemy.transform.position) + ", health " + bar.health + "%");
		}
	}
	// The main camera looks straight down.
	static string Pixel(Vector3 point) {
		Camera camera = Camera.main;
		// Camera-space offset: from (0, 100, 0) looking down with size 160 on 1920×1080, the scale
		// is 1080 / 320 = 3.375, and the point (10, 0, 20) gives d = (10, 20, 100) and pixel
		// 993,607, so world +z is up the screen.
		Vector3 d = Quaternion.Inverse(camera.transform.rotation) * (point - camera.transform.position);
		float scale = Screen.height / (2 * camera.orthographicSize);
		return (int) (Screen.width / 2 + d.x * scale) + "," + (int) (Screen.height / 2 + d.y * scale);
	}

	static void Look(Transform part) {
		Renderer renderer = part.GetComponent<Renderer>();
		if(renderer is TrailRenderer trail) {
			Console.WriteLine(part.name + ": trail " + trail.startColor + " to " + trail.endColor);
		} else if(renderer != null) {
			// Reading materials makes this renderer's own copies on first use, so their names end
			// in (Instance).
			string shapes = renderer is SkinnedMeshRenderer skin ? ", blend shapes " + string.Join(" ", skin.blend_shapes) : "";
			Console.WriteLine(part.name + ": " + string.Join(", ", renderer.materials.Select(m => m.name + " " + m.color)) + shapes);
		}
		foreach(Transform child in part) {
			Look(child);
		}
	}
}
