/*
 * Runs one arena round and its menus from a single MonoBehaviour. It tracks player health,
 * currency, owned powerups and cosmetics, and switches UI panels through a state value, with a
 * stack for returning from sub-menus. Each frame, Update hands non-playing states to HandleState.
 * While playing, it refreshes the HUD, counts down the start timer, sizes the level once through
 * InitializeLevel, then spawns enemies on a timer, applies powerup effects and makes each enemy
 * attack. Kills arrive through RemoveEnemy, and public button handlers drive resets, state changes
 * and purchases.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class GlobalShit : MonoBehaviour {

	public GameObject player;

	public GameObject PlayingUI;
	public GameObject GameOverUI;
	public GameObject EscapeUI;
	public GameObject SettingsUI;
	public GameObject ShopUI;
	public GameObject IngameCurrencyUI;
	public GameObject MainMenuUI;
	public GameObject PopUp;
	public GameObject VictoryScreen;
	/// <summary>
	/// ResetLevel and CashCow restore this to 4, and Update switches to GAME_OVER once it reaches
	/// zero or below.
	/// </summary>
	public int player_health = 4;
	/// <summary>
	/// Live enemies: Spawn adds to it, RemoveEnemy drops killed ones, and ResetLevel replaces it
	/// with a new list.
	/// </summary>
	public List<EnemyGuy> enemies = new List<EnemyGuy>();
	public List<Level> levels = new List<Level>();
	public float gravity = -9.81f;
	public float ground_drag = 2;
	public float air_drag = 2;
	/// <summary>
	/// Seconds of countdown before spawning starts; Update counts it down and ResetLevel sets it
	/// back to 3.
	/// </summary>
	public float start_timer = 3;

	public bool is_paused = true;

	/// <summary>
	/// Enemies created this round; Spawn(Level) stops adding once this exceeds level_enemy_count.
	/// </summary>
	private int spawned_enemies = 0;
	/// <summary>
	/// Seconds until the next spawn tick, refilled from spawn_rate after each tick.
	/// </summary>
	private float timer;
	/// <summary>
	/// Read as a number in base levels.Count whose digits pick which Level entries combine; see
	/// Spawn.
	/// </summary>
	public int level_id = 0;
	private BoxCollider player_collider;

	private GameUtil.UI_State state;
	/// <summary>
	/// States saved by SaveAndSetState and ClosePopupAndBuyCoins so that GoToPrevious can return to
	/// them.
	/// </summary>
	private Stack<GameUtil.UI_State> states = new Stack<GameUtil.UI_State>();

	private Resolution[] resolutions;

	/// <summary>
	/// Owned powerup counts by slot: 0 damage, 1 speed, 2 gatling, 3 invincible, 4 hidden, matching
	/// the Buy methods and HandlePowerUps.
	/// </summary>
	private GameUtil.PowerUpInfo powerup_info = new GameUtil.PowerUpInfo(
		1,
		1,
		1,
		1,
		1
	);
	private GameUtil.PowerUpTimers powerup_timers = new GameUtil.PowerUpTimers(
		0,
		0,
		0,
		0,
		0
	);
	public int currency_count = 0;
	[HideInInspector]
	public Vector3 player_start_pos;
	private int kill_count = 0;
	private uint level_enemy_count = 0;
	private bool level_initialized = false;
	/// <summary>
	/// Largest spawn_rate among the combined levels, set by InitializeLevel.
	/// </summary>
	private float spawn_rate = 0.0f;

	public GameUtil.PlayerColorsAndStates player_cosmetics_info;

	// Start is called before the first frame update
	void Start() {
		// Captured once; the settings dropdown and SettingsSetResolution both index this same
		// array, so dropdown positions line up with its entries.
		resolutions = Screen.resolutions;

		player_collider = player.GetComponent<BoxCollider>();
		player_start_pos = player.transform.position;
		SetState(GameUtil.UI_State.MAIN_MENU);
		ClosePopup();

		player_cosmetics_info = new GameUtil.PlayerColorsAndStates(
			player.transform
				.GetChild(2)
				.gameObject
		);

		// The first spawn delay comes from the single Level at level_id; later delays use the
		// combined spawn_rate.
		timer = levels[level_id].spawn_rate;
	}

	void HandlePowerUps() {
		powerup_timers.Update();

		Player player_controller = player.GetComponent<Player>();
		// Set damage.
		int damage = 1;
		// Damage doubles for each active damage stack: a damage_active of 2 gives 1*2*2 = 4.
		for(int i = 0; i < powerup_timers.damage_active; i++) {
			damage *= 2;
		}
		player_controller.damage	= damage;

		// Set speed
		float speed			= 2;
		float run_speed		= 4;
		// Walk and run speed double together, so one active stack gives 4 and 8.
		for(int i = 0; i < powerup_timers.speed_active; i++) {
			speed *= 2;
			run_speed *= 2;
		}
		player_controller.speed		= speed;
		player_controller.run_speed	= run_speed;

		// Slots 2 to 4 pass straight from the timers' indexer into the gatling, invincible and
		// hidden flags.
		player_controller.gatling	= powerup_timers[2];
		player_controller.invincible
						= powerup_timers[3];
		player_controller.hidden	= powerup_timers[4];
	}

	// Update is called once per frame
	void Update() {
		// Game over skips all per-frame work, including key handling, until a button calls Reset,
		// CashCow or another handler.
		if(state == GameUtil.UI_State.GAME_OVER) {
			return;
		}
		if(state != GameUtil.UI_State.PLAYING) {
			HandleState();
			return;
		}
		if(Input.GetKeyDown(KeyCode.Escape)) {
			SetState(GameUtil.UI_State.ESCAPE);
			return;
		}
		// The health check runs before the HUD update, so the frame that kills the player stops
		// time and shows the game over panel.
		if(player_health <= 0) {
			Time.timeScale = 0;
			player.GetComponent<Player>().disable = true;
			SetState(GameUtil.UI_State.GAME_OVER);
			return;
		}
		string life_bar = "";
		for(int i = 0; i < player_health; i++) {
			life_bar += "❤";
		}
		PlayingUI.transform.GetChild(0).gameObject.GetComponent<Text>().text = "Health: " + life_bar;
		PlayingUI.transform.GetChild(1).gameObject.GetComponent<Text>().text = "Dingus: " + currency_count + "$";

		// Child i of the powerup panel shows slot i: its stock count and its remaining time,
		// truncated to whole seconds.
		var powerups = PlayingUI.transform.GetChild(2);
		for(int i = 0; i < powerups.childCount; i++) {
			var powerup = powerups.GetChild(i);

			var button = powerup.GetComponent<Button>();
			var amount = powerup.GetChild(2).GetComponent<Text>();
			// This local Text shadows the spawn timer field only inside the loop; the code below
			// uses the field again.
			var timer = powerup.GetChild(3).GetComponent<Text>();

			int count = powerup_info[i];
			amount.text = count + "";
			float time = powerup_timers[(GameUtil.PowerUpId)(i % 5)];
			timer.text = ((int) time) + "";
			// The loop enables a button when its slot has stock and leaves it unchanged otherwise.
			if(count != 0) {
				button.interactable = true;
			}
		}

		// During the countdown only the level totals are computed; spawning, powerups, the victory
		// check and attacks wait until start_timer goes negative.
		if(start_timer < 0) {
			if(timer < 0) {
				Spawn();
				timer = spawn_rate;
			}
			timer -= Time.deltaTime;

			HandlePowerUps();

			// InitializeLevel has already run during the countdown, so level_enemy_count holds the
			// round's total here.
			if(kill_count >= level_enemy_count) {
				SetState(GameUtil.UI_State.VICTORY);
			}

			foreach(EnemyGuy enemy in enemies) {
				enemy.shitter = this;
				enemy.DoAttack();
			}
		} else {
			start_timer -= Time.deltaTime;
			if(!level_initialized) {
				InitializeLevel();
				level_initialized = true;
			}
		}
	}

	/// <summary>
	/// Treats level_id as digits in base levels.Count and spawns one tick from each digit's Level.
	/// With 3 levels and level_id 5, index 2 spawns and then index 1; level_id 0 spawns only
	/// levels[0]. The do-while always spawns from at least one level.
	/// </summary>
	void Spawn() {
		int level_num = level_id;
		do {
			int index = level_num % levels.Count;
			level_num /= levels.Count;
			Spawn(levels[index]);
		} while(level_num > 0);
	}

	/// <summary>
	/// Uses the same digit split as Spawn, summing num_enemies and keeping the largest spawn_rate.
	/// With 3 levels and level_id 5, the total is levels[2].num_enemies + levels[1].num_enemies.
	/// </summary>
	void InitializeLevel() {
		uint enemy_count = 0;
		spawn_rate = 0;
		int level_num = level_id;
		do {
			int index = level_num % levels.Count;
			level_num /= levels.Count;
			enemy_count += levels[index].num_enemies;
			spawn_rate = levels[index].spawn_rate > spawn_rate ? levels[index].spawn_rate : spawn_rate;
		} while(level_num > 0);

		level_enemy_count = enemy_count;
	}

	void Spawn(Level level) {
		// Once more enemies than the round's total have spawned, the tick does nothing.
		if(spawned_enemies > level_enemy_count) {
			return;
		}
		for(int i = 0; i < level.count_per_tick; i++) {
			// A random point within 150 units of the origin on the XZ plane, slightly above the
			// ground.
			Vector2 delta = Random.insideUnitCircle * 150;
			// Calculate spawn location.
			Vector3 spawn = new Vector3(
				delta.x,
				0.25f,
				delta.y
			);
			// Calculate enemy spawned.
			float f = Random.Range(0.0f, 1.0f);
			// Enemy randomness goes from 0 to 1.
			for(int j = 0; j < level.enemy_types.Count; j++) {
				// Weighted pick by subtraction: with weights 0.7 and 0.3 and f = 0.85, type 0
				// fails, f becomes 0.15, and type 1 spawns. If the weights sum to less than 1,
				// some rolls spawn nothing.
				if(f < level.enemy_weight[j]) {
					// Instantiate.
					EnemyGuy enemy = Instantiate(
						level.enemy_types[j].prefab,
						spawn,
						Quaternion.Euler(0, 0, 0)).GetComponent<EnemyGuy>();
					enemy.data = level.enemy_types[j];
					enemies.Add(enemy);
					spawned_enemies++;
					break;
				}
				f -= level.enemy_weight[j];
			}
		}
	}

	public void RemoveEnemy(GameObject enemy, int damage) {
		EnemyGuy enemyguy = enemy.GetComponent<EnemyGuy>();
		// Currency and the kill count rise only when Die reports a death; otherwise the enemy
		// stays in the list.
		if(enemyguy.Die(damage)) {
			currency_count++;
			kill_count++;
			enemies.Remove(enemyguy);
		}
	}

	void SetActiveOrFail(GameObject obj, bool state) {
		// Null panels are skipped, so an unassigned UI reference does not stop a state change.
		if(obj == null) {
			return;
		}
		obj.SetActive(state);
	}

	void SetState(GameUtil.UI_State new_state) {

		// Every panel except PopUp is hidden first, so at most one of them shows after the switch.
		SetActiveOrFail(MainMenuUI, false);
		SetActiveOrFail(EscapeUI, false);
		SetActiveOrFail(ShopUI, false);
		SetActiveOrFail(SettingsUI, false);
		SetActiveOrFail(GameOverUI, false);
		SetActiveOrFail(PlayingUI, false);
		SetActiveOrFail(IngameCurrencyUI, false);
		SetActiveOrFail(VictoryScreen, false);

		switch(new_state) {
			// Only shows the currency panel; time scale, the pause flag and player input stay as
			// the previous state left them.
			case GameUtil.UI_State.BUYING_MONEY:
				SetActiveOrFail(IngameCurrencyUI, true);
				break;
			case GameUtil.UI_State.MAIN_MENU:
				is_paused = true;
				Time.timeScale = 0;
				player.GetComponent<Player>().disable = true;
				SetActiveOrFail(MainMenuUI, true);
				break;
			case GameUtil.UI_State.SHOP:
				is_paused = true;
				Time.timeScale = 0;
				player.GetComponent<Player>().disable = true;
				SetActiveOrFail(ShopUI, true);
				break;
			case GameUtil.UI_State.SETTINGS:
				is_paused = true;
				Time.timeScale = 0;
				player.GetComponent<Player>().disable = true;
				SetActiveOrFail(SettingsUI, true);

				Dropdown dropdown = SettingsUI.transform.GetChild(1).gameObject.GetComponent<Dropdown>();
				dropdown.ClearOptions();
					
				int index				= 0;
				List<string> options	= new List<string>();
				// If no listed resolution matches the current one, index stays 0 and the first
				// option is shown.
				for(int res = 0; res < resolutions.Length; res++) {
					if(GameUtil.Functions.IsSameResolution(resolutions[res], Screen.currentResolution)) {
						index = res;
					}
					options.Add(resolutions[res].width + " x " + resolutions[res].height);
				}
				dropdown.AddOptions(options);
				dropdown.value = index;
				dropdown.RefreshShownValue();

				break;
			case GameUtil.UI_State.ESCAPE:
				is_paused = true;
				Time.timeScale = 0;
				SetActiveOrFail(EscapeUI, true);
				player.GetComponent<Player>().disable = true;
				break;
			case GameUtil.UI_State.GAME_OVER:
				is_paused = true;
				Time.timeScale = 0;
				player.GetComponent<Player>().disable = true;
				SetActiveOrFail(GameOverUI, true);
				break;
			case GameUtil.UI_State.PLAYING:
				is_paused = false;
				Time.timeScale = 1;
				player.GetComponent<Player>().disable = false;
				SetActiveOrFail(PlayingUI, true);
				break;
			case GameUtil.UI_State.VICTORY:
				is_paused = true;
				Time.timeScale = 0;
				player.GetComponent<Player>().disable = true;
				SetActiveOrFail(VictoryScreen, true);
				break;
		}
		state = new_state;
	}

	/// <summary>
	/// Enemies not touching the player's bounds are force-killed, then the list and all bullets are
	/// cleared. Counters and level_initialized reset so that the next countdown recomputes the
	/// totals, while level_id and currency are kept.
	/// </summary>
	void ResetLevel() {
		Debug.Log("resetting level");
		spawned_enemies = 0;
		foreach(EnemyGuy enemy in enemies) {
			if(!enemy.CollideWithPlayer(player_collider.bounds)) {
				enemy.ForceKill();
			}
		}
		enemies = new List<EnemyGuy>();

		foreach(GameObject bullet in GameObject.FindGameObjectsWithTag("Bullet")) {
			bullet.GetComponent<BulletPhysics>().Remove();
		}
		player.transform.position = player_start_pos;
		player_health = 4; // Just do fucking four.
		powerup_timers = new GameUtil.PowerUpTimers(
			0,
			0,
			0,
			0,
			0
		);
		player.GetComponent<Player>().RemoveUpgrades();
		start_timer = 3;
		kill_count = 0;
		level_enemy_count = 0;
		level_initialized = false;
	}

	public void Reset() {
		// Switching to PLAYING first restores time scale 1 and player input, and then the round is
		// cleared.
		SetState(GameUtil.UI_State.PLAYING);
		ResetLevel();
	}
	public void CashCow()
	{
		// Spends 250 to resume with 4 health without resetting enemies or counters; below 250 the
		// popup opens and the state does not change.
		if(currency_count < 250)
		{
			EnablePopup();
			return;
		}
		currency_count -= 250;
		SetState(GameUtil.UI_State.PLAYING);
		player_health = 4;
	}
	public void Continue() {
		SetState(GameUtil.UI_State.PLAYING);
	}
	public void MainMenu() {
		SetState(GameUtil.UI_State.MAIN_MENU);
	}
	public void Settings() {
		SaveAndSetState(GameUtil.UI_State.SETTINGS);
	}
	public void Escape() {
		SetState(GameUtil.UI_State.ESCAPE);
	}
	public void BuyMoney() {
		SaveAndSetState(GameUtil.UI_State.BUYING_MONEY);
	}
	public void Shop() {
		SaveAndSetState(GameUtil.UI_State.SHOP);
	}
	public void ExitGame() {
		Application.Quit();
	}

	public void UsePowerup(int index) {
		// Uses one stock of the slot and activates its timer through the bool indexer; with no
		// stock nothing happens.
		if(powerup_info[index] > 0) {
			powerup_info[index]--;
			powerup_timers[index] = true;
		}
	}

	[HideInInspector]
	public bool purchase_failed = false;

	public void ClosePopupAndBuyCoins() {
		// Saves the current state so that GoToPrevious can return after buying, then ClosePopup
		// clears purchase_failed.
		states.Push(state);
		SetState(GameUtil.UI_State.BUYING_MONEY);
		ClosePopup();
		Debug.Log("[BUG] ClosePopup sets purchase_failed to false! GlobalShit.cs:417:");
	}

	void SaveAndSetState(GameUtil.UI_State new_state) {
		states.Push(state);
		SetState(new_state);
	}
	public void GoToPrevious() {
		// Stack.Pop throws when nothing was saved, so this must follow SaveAndSetState or
		// ClosePopupAndBuyCoins.
		SetState(states.Pop());
	}

	public void SettingsSetQuality(int quality_index) {
		QualitySettings.SetQualityLevel(quality_index);
	}
	public void SettingsSetFullScreen(bool state) {
		Screen.fullScreen = state;
	}
	public void SettingsSetResolution(int resolution_index) {
		// resolution_index is a dropdown position, which maps onto this array because the dropdown
		// was built from it.
		Resolution res = resolutions[resolution_index];
		Screen.SetResolution(
			res.width,
			res.height,
			Screen.fullScreen,
			res.refreshRate
		);
	}

	public void BuyCurrency(int amount_index) {
		// Indices 0, 1 and 2 add 250, 475 and 1000; any other index adds nothing.
		switch(amount_index) {
			default:
				break;
			case 0:
				currency_count += 250;
				break;

			case 1:
				currency_count += 475;
				break;

			case 2:
				currency_count += 1000;
				break;
		}
	}
	// Powerups.
	public void BuyHearts(int count, int price) {
		// Every Buy method follows this pattern: when the price exceeds currency, the popup opens
		// and nothing is bought or charged.
		if(currency_count < price) {
			EnablePopup();
			return;
		}
		currency_count -= price;
		// Hearts add to health directly, with no upper limit here.
		player_health += count;
	}
	public void BuyInvicibility(int count, int price) {
		if(currency_count < price) {
			EnablePopup();
			return;
		}
		currency_count -= price;
		powerup_info[3] += count;
	}
	public void BuyHidden(int count, int price) {
		if(currency_count < price) {
			EnablePopup();
			return;
		}
		currency_count -= price;
		powerup_info[4] += count;
	}
	public void BuyGatlingGun(int count, int price) {
		if(currency_count < price) {
			EnablePopup();
			return;
		}
		currency_count -= price;
		powerup_info[2] += count;
	}
	public void BuySpeed(int count, int price) {
		if(currency_count < price) {
			EnablePopup();
			return;
		}
		currency_count -= price;
		powerup_info[1] += count;
	}
	public void BuyDamage(int count, int price) {
		if(currency_count < price) {
			EnablePopup();
			return;
		}
		currency_count -= price;
		powerup_info[0] += count;
	}

	// Cosmetics.
	public void BuyLeftEye(int index, int price) {
		// Eye and mouth purchases store a shape index, while the color purchases below look their
		// index up in player_colors.
		if(currency_count < price) {
			EnablePopup();
			return;
		}
		currency_count -= price;
		ChooseLeftEye(index);
	}
	public void BuyRightEye(int index, int price) {
		if(currency_count < price) {
			EnablePopup();
			return;
		}
		currency_count -= price;
		ChooseRightEye(index);
	}
	public void BuyMouth(int index, int price) {
		if(currency_count < price) {
			EnablePopup();
			return;
		}
		currency_count -= price;
		ChooseMouth(index);
	}
	public void BuyStartColor(int index, int price) {
		if(currency_count < price) {
			EnablePopup();
			return;
		}
		currency_count -= price;
		ChooseStartColor(index);
	}
	public void ChooseStartColor(int index) {
		player_cosmetics_info.trail_start_color = index;
	}

	public void BuyEndColor(int index, int price) {
		if(currency_count < price) {
			EnablePopup();
			return;
		}
		currency_count -= price;
		ChooseEndColor(index);
	}
	public void ChooseEndColor(int index) {
		player_cosmetics_info.trail_end_color = index;
	}

	public void BuyBaseColor(int index, int price) {
		if(currency_count < price) {
			EnablePopup();
			return;
		}
		currency_count -= price;
		ChooseBaseColor(index);
	}
	public void ChooseBaseColor(int index) {
		// Colors come from the PlayerCosmetics on the player's third child, the same object passed
		// to PlayerColorsAndStates in Start.
		PlayerCosmetics cosmetics = player.transform
			.GetChild(2)
			.GetComponent<PlayerCosmetics>();
		player_cosmetics_info.base_color
						= cosmetics.player_colors[index];
	}

	public void BuyBoundaryColor(int index, int price) {
		if(currency_count < price) {
			EnablePopup();
			return;
		}
		currency_count -= price;
		ChooseBoundaryColor(index);
	}
	public void ChooseBoundaryColor(int index) {
		PlayerCosmetics cosmetics = player.transform
			.GetChild(2)
			.GetComponent<PlayerCosmetics>();
		player_cosmetics_info.highlight
						= cosmetics.player_colors[index];
	}

	public void BuyRodColor(int index, int price) {
		if(currency_count < price) {
			EnablePopup();
			return;
		}
		currency_count -= price;
		ChooseRodColor(index);
	}
	public void ChooseRodColor(int index) {
		PlayerCosmetics cosmetics = player.transform
			.GetChild(2)
			.GetComponent<PlayerCosmetics>();
		player_cosmetics_info.rod
						= cosmetics.player_colors[index];
	}

	public void BuyLeftEyeColor(int index, int price) {
		if(currency_count < price) {
			EnablePopup();
			return;
		}
		currency_count -= price;
		ChooseLeftEyeColor(index);
	}
	public void ChooseLeftEyeColor(int index) {
		PlayerCosmetics cosmetics = player.transform
			.GetChild(2)
			.GetComponent<PlayerCosmetics>();
		player_cosmetics_info.left_eye
						= cosmetics.player_colors[index];
	}

	public void BuyRightEyeColor(int index, int price) {
		if(currency_count < price) {
			EnablePopup();
			return;
		}
		currency_count -= price;
		ChooseRightEyeColor(index);
	}
	public void ChooseRightEyeColor(int index) {
		PlayerCosmetics cosmetics = player.transform
			.GetChild(2)
			.GetComponent<PlayerCosmetics>();
		player_cosmetics_info.right_eye
						= cosmetics.player_colors[index];
	}

	public void BuyMouthColor(int index, int price) {
		if(currency_count < price) {
			EnablePopup();
			return;
		}
		currency_count -= price;
		ChooseMouthColor(index);
	}
	public void ChooseMouthColor(int index) {
		PlayerCosmetics cosmetics = player.transform
			.GetChild(2)
			.GetComponent<PlayerCosmetics>();
		player_cosmetics_info.mouth_color
						= cosmetics.player_colors[index];
	}

	public void BuyBackdropColor(int index, int price) {
		if(currency_count < price) {
			EnablePopup();
			return;
		}
		currency_count -= price;
		ChooseBackdropColor(index);
	}
	public void ChooseBackdropColor(int index) {
		PlayerCosmetics cosmetics = player.transform
			.GetChild(2)
			.GetComponent<PlayerCosmetics>();
		player_cosmetics_info.backdrop
						= cosmetics.player_colors[index];
	}

	public void ChooseLeftEye(int index) {
		player_cosmetics_info.left_eye_state = index;
	}
	public void ChooseRightEye(int index) {
		player_cosmetics_info.right_eye_state = index;
	}
	public void ChooseMouth(int index) {
		player_cosmetics_info.mouth_state = index;
	}

	public void NextLevel() {
		// Health survives the reset and the level number goes up by one; because level_initialized
		// was cleared, the next countdown computes totals for the new level_id.
		int l = level_id;
		int h = player_health;
		Reset();
		player_health = h;
		level_id = l+1;
	}

	void HandleState() {
		// Escape returns straight to PLAYING from the escape and settings menus without popping
		// the saved-state stack; other non-playing states ignore keys here.
		switch(state) {
			case GameUtil.UI_State.ESCAPE:
				if(Input.GetKeyDown(KeyCode.Escape)) {
					SetState(GameUtil.UI_State.PLAYING);
				}
				break;
			case GameUtil.UI_State.SETTINGS:
				if(Input.GetKeyDown(KeyCode.Escape)) {
					SetState(GameUtil.UI_State.PLAYING);
				}
				break;
			default:
				break;
		}
	}

	public void ClosePopup() {
		// The popup and the purchase_failed flag are always set and cleared together.
		SetActiveOrFail(PopUp, false);
		purchase_failed = false;
	}
	public void EnablePopup() {
		SetActiveOrFail(PopUp, true);
		purchase_failed = true;
	}
}
