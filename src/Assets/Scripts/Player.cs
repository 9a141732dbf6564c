/*
 * Moves the player with a CharacterController from the movement axes, using the shift keys to run.
 * Drag, gravity and the start position come from a shared component found by tag in Start. Each
 * frame the player turns toward where the mouse ray hits layer 8, and a click spawns a bullet that
 * carries the player's velocity, damage and faction. Change copies the shared cosmetic settings
 * onto the child display and the bullet trail, and RemoveUpgrades restores the default stats.
 */
using UnityEngine;
using UnityEngine.UI;

public class Player : MonoBehaviour {

	public float speed = 2;
	public float run_speed = 4;
	public Bullet bullet;
	public int damage = 1;
	public GameObject player_display;

	[HideInInspector]
	public bool disable = false;

	public float gatling_pause		= 0.1f;
	public bool invincible = false;
	public bool hidden = false;

	private GameObject copy_display;
	public GameObject shooter;
	/// <summary>
	/// Bit mask for layer 8 only, so the mouse raycast ignores every other layer.
	/// </summary>
	private const int MOUSE_COLLISION_LAYER = 1 << 8;
	private GlobalShit shitter;

	private float gatling_timer		= 0;
	public bool gatling						= false;

	// Components.
	private CharacterController controller;
	// Exclusive to character controller physics.
	private Vector3 velocity;
	private bool grounded_player;
	// Start is called before the first frame update

	void Start() {
		// The controller is added at runtime, so Update needs Start to have run first.
		controller = gameObject.AddComponent<CharacterController>();

		copy_display = Instantiate(player_display);
		GameObject global_shitter = GameObject.FindGameObjectWithTag("GlobalShitter");
		shitter = global_shitter
			.GetComponent<GlobalShit>();
	}

	bool CanShoot() {
		if(gatling) {
			if(Input.GetMouseButton(0)) {
				// With gatling on, a held button fires once the timer drops below zero and then
				// reloads it. Starting from 0, the first held frame only counts down, and the shot
				// fires on the next one. Releasing the button freezes the timer.
				if(gatling_timer < 0) {
					gatling_timer = gatling_pause;
					return true;
				}
				gatling_timer -= Time.deltaTime;
			}
			return false;
		}
		return Input.GetMouseButtonDown(0);
	}

	public void Change() {
		GameUtil.PlayerColorsAndStates to
						= shitter.player_cosmetics_info;
		PlayerCosmetics from = transform.GetChild(2).GetComponent<PlayerCosmetics>();
		// Set colors and display.
		from.SetCosmetics(to);

		// Set trail color.
		TrailRenderer trail =
			bullet.prefab.gameObject.transform.GetChild(2).GetComponent<TrailRenderer>();
		// to.trail_start_color and to.trail_end_color index trail_colors, which has eight entries.
		trail.startColor	= from.trail_colors[to.trail_start_color];
		trail.endColor		= from.trail_colors[to.trail_end_color];
	}

	void Update() {
		if(disable) {
			return;
		}
		// Reset position in the case of a fucking mistake.
		if(transform.position.y <= 0) {
			// The controller is switched off around the teleport so it does not override the
			// direct position write.
			controller.enabled = false;
			transform.position = shitter.player_start_pos;
			controller.enabled = true;
		}
		// Horizontal and Vertical is w,a,s,d.
		grounded_player = controller.isGrounded;
		if(grounded_player) {
			if(velocity.y > 0) {
				// Cap upward velocity.
				velocity.y = 0;
			}
			// The drag divides velocity every frame. A drag of 2 halves the speed each frame.
			velocity = velocity / shitter.ground_drag;
		} else {
			velocity = velocity / shitter.air_drag;
		}
		Vector3 input	=
			new Vector3(
					Input.GetAxis("Horizontal"),
					0,
					Input.GetAxis("Vertical")
				);
		velocity += input * speed;
		if(Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift)) {
			// Running adds run_speed on top of speed, so the two add together.
			velocity += input * run_speed;
		}
		velocity.y += shitter.gravity;
		controller.Move(velocity * Time.deltaTime);
		// Rotating.
		handleTeleportAndRotation();

		if(CanShoot()) {
			// Shoot with copy display.
			GameObject o = Instantiate(bullet.prefab, shooter.transform.position, this.transform.rotation);
			o.tag = "Bullet";
			BulletPhysics physics = o.GetComponent<BulletPhysics>();
			physics.bullet = bullet;
			physics.start_velocity = velocity;
			physics.owner = this.gameObject;
			physics.faction = GameUtil.Faction.PLAYER;
			physics.damage = damage;
		}
	}

	void handleTeleportAndRotation() {
		// I probably should have done this the proper way,
		// but I feel lazy.
		Vector2 screen_pos = Camera.main.ScreenToViewportPoint(Input.mousePosition);
		RaycastHit hit;

		// Rotation changes only when the ray hits. A miss leaves both the rotation and the cursor
		// display as they were.
		if(Physics.Raycast(Camera.main.ViewportPointToRay(screen_pos), out hit, Mathf.Infinity, MOUSE_COLLISION_LAYER)) {
			copy_display.transform.position		= hit.point;
			// The 2D points take z first and x second, and the yaw is 180 plus the angle between
			// them.
			Vector2 player_pos					= new Vector2(
					this.transform.position.z,
					this.transform.position.x
				);
			Vector2 mouse						= new Vector2(
					hit.point.z,
					hit.point.x
				);
			float angle = GameUtil.Functions.AngleBetweenTwoPoints(
					player_pos,
					mouse
				);
			this.transform.rotation = Quaternion.Euler(new Vector3(0, 180 + angle, 0));
		}
	}
	public void RemoveUpgrades() {
		// These values are the same as the field defaults.
		damage		= 1;
		speed		= 2;
		run_speed	= 4;
		gatling		= false;
		invincible	= false;
		hidden		= false;
	}
}
