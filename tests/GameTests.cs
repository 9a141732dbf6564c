/*
 * Each test plays the game through a fresh scene and steps it forward frame by frame, with key,
 * mouse and pointer input set on Input, then checks the results on the GlobalShit component, the
 * player and the UI objects. The helpers feed input: Hold presses keys for a span of game time,
 * Aim converts a ground point into a pointer position, and Play resets into a match and lets 3.1
 * seconds pass. Input, Time.timeScale and Screen are reached as static state, and the assembly
 * attribute runs the tests one at a time.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Drives the game through the scene that example/ builds, as the player's clicks, keys and mouse would.
public class GameTests {
	/// <summary>
	/// xUnit makes a new instance for each test, so this initializer builds a separate scene for
	/// every test.
	/// </summary>
	GlobalShit shitter = Host.Build();
	Player player;

	public GameTests() {
		// One frame is run before any test reads the scene, and only after that is the player
		// component taken from shitter.player.
		Host.Run(Host.FRAME);
		player = shitter.player.GetComponent<Player>();
	}

	/// <summary>
	/// First throws InvalidOperationException when no active object has the name, so the test fails
	/// right there.
	/// </summary>
	static GameObject Find(string name) => Engine.Active().First(o => o.name == name);
	static string Text(GameObject panel, int child) => panel.transform.GetChild(child).GetComponent<Text>().text;
	/// <summary>
	/// Child 2 of PlayingUI holds one panel per power-up; index picks the panel and child picks a
	/// text inside it.
	/// </summary>
	string PowerUpText(int index, int child) => Text(shitter.PlayingUI.transform.GetChild(2).GetChild(index).gameObject, child);
	static Color BodyColor(Transform robot) => robot.GetChild(0).GetComponent<Renderer>().materials[0].color;

	void Play() {
		// Reset starts the match, and the 3.1 seconds run here still leave the spawn test with no
		// enemy until about 2 more seconds pass.
		shitter.Reset();
		Host.Run(3.1f);
	}
	static void Hold(float seconds, params KeyCode[] keys) {
		// Keys go into both sets, so they count as pressed at the start and held for the whole
		// span; only held is cleared afterwards.
		Input.down.UnionWith(keys);
		Input.held.UnionWith(keys);
		Host.Run(seconds);
		Input.held.Clear();
	}
	// Puts the pointer over a point of the ground.
	static void Aim(Vector3 point) {
		// Pixels per world unit: with a screen height of 1080 and orthographicSize 20 this is 27,
		// so a point at z = 40 lands 1080 pixels above the screen center. World x maps to screen x
		// and world z to screen y.
		float scale = Screen.height / (2 * Camera.main.orthographicSize);
		Input.mousePosition = new Vector3(Screen.width / 2 + point.x * scale, Screen.height / 2 + point.z * scale, 0);
	}
	// Kills each enemy as it spawns, for 20 seconds at most.
	void KillEnemiesUntilVictory() {
		// The limit is 20 seconds of game time counted in frames, and the assert that follows
		// fails if victory never appears.
		for(float t = 0; t < 20 && !shitter.VictoryScreen.activeSelf; t += Host.FRAME) {
			// ToList copies the list because RemoveEnemy changes shitter.enemies, and changing a
			// List during foreach throws.
			foreach(EnemyGuy left in shitter.enemies.ToList()) {
				shitter.RemoveEnemy(left.gameObject, 3);
			}
			Host.Run(Host.FRAME);
		}
		Assert.True(shitter.VictoryScreen.activeSelf);
	}
	EnemyGuy WaitForEnemy() {
		// No time limit: this loop never ends if no enemy spawns.
		while(shitter.enemies.Count == 0) {
			Host.Run(Host.FRAME);
		}
		return shitter.enemies[0];
	}

	[Fact]
	public void MenusAndPause() {
		Assert.True(shitter.MainMenuUI.activeSelf);
		Assert.False(shitter.PlayingUI.activeSelf);
		shitter.Reset();
		Host.Run(Host.FRAME);
		Assert.Equal("Health: ❤❤❤❤", Text(shitter.PlayingUI, 0));
		Assert.Equal("Dingus: 0$", Text(shitter.PlayingUI, 1));
		// One Escape press pauses with timeScale 0, and a second resumes with timeScale 1.
		Hold(Host.FRAME, KeyCode.Escape);
		Assert.True(shitter.EscapeUI.activeSelf);
		Assert.Equal(0, Time.timeScale);
		Hold(Host.FRAME, KeyCode.Escape);
		Assert.True(shitter.PlayingUI.activeSelf);
		Assert.Equal(1, Time.timeScale);
		shitter.MainMenu();
		Assert.True(shitter.MainMenuUI.activeSelf);
		shitter.ExitGame();
		Assert.True(Application.quit_asked);
	}

	[Fact]
	public void HeldKeysMoveThePlayerAlongTheGround() {
		Play();
		Vector3 start = shitter.player.transform.position;
		Hold(1, KeyCode.D);
		float walked = shitter.player.transform.position.x - start.x;
		Hold(1, KeyCode.D, KeyCode.LeftShift);
		// Both start and walked are subtracted, so this is only the distance covered in the
		// second, running second.
		float ran = shitter.player.transform.position.x - start.x - walked;
		Assert.True(walked > 1);
		Assert.True(ran > 2 * walked);
		Assert.Equal(start.z, shitter.player.transform.position.z, 3);
		Assert.Equal(start.y, shitter.player.transform.position.y, 3);
	}

	[Fact]
	public void ThePlayerAimsAtThePointerAndShoots() {
		Play();
		// The point sits straight ahead along +z, so one frame later the player faces it
		// (forward.z is 1).
		Aim(new Vector3(0, 0, 40));
		Host.Run(Host.FRAME);
		Assert.Equal(1, shitter.player.transform.forward.z, 3);
		Hold(Host.FRAME, KeyCode.Mouse0);
		GameObject bullet = Assert.Single(GameObject.FindGameObjectsWithTag("Bullet"));
		Host.Run(0.5f);
		// In 0.5 seconds the bullet goes past z = 20 and its x stays at 0.
		Assert.True(bullet.transform.position.z > 20);
		Assert.Equal(0, bullet.transform.position.x, 1);

		// After power-up 2, one second of held fire gives more than 5 bullets instead of one.
		shitter.UsePowerup(2);
		Hold(1, KeyCode.Mouse0);
		Assert.True(GameObject.FindGameObjectsWithTag("Bullet").Length > 5);
	}

	[Fact]
	public void EnemiesSpawnAfterTheCountdownAtTheLevelsRate() {
		Play();
		Assert.Empty(shitter.enemies);
		Host.Run(2);
		EnemyGuy enemy = Assert.Single(shitter.enemies);
		Assert.Same(shitter.levels[0].enemy_types[0], enemy.data);
		Host.Run(2);
		Assert.Equal(2, shitter.enemies.Count);

		// Past the list, levels combine: 2 of 2 levels spawns one of level 0's and two of level 1's a tick.
		shitter.level_id = 2;
		shitter.Reset();
		Assert.Empty(shitter.enemies);
		Host.Run(5.1f);
		// At 5.1 seconds the combined level has spawned 3 enemies, the one plus two of the comment
		// above.
		Assert.Equal(3, shitter.enemies.Count);
		// All 13 of its enemies spawn, so killing them wins.
		KillEnemiesUntilVictory();

		// Back on level 0, enemies come every 2 seconds again, not at level 1's 3.
		shitter.level_id = 0;
		shitter.Reset();
		WaitForEnemy();
		// The second enemy arrives within 2.1 seconds of the first.
		Host.Run(2.1f);
		Assert.Equal(2, shitter.enemies.Count);
	}

	[Fact]
	public void BulletsKillEnemiesForDingusUntilVictory() {
		Play();
		EnemyGuy enemy = WaitForEnemy();
		// The enemy is placed on the aim line at z = 30, and the frame run before firing turns the
		// player toward it.
		enemy.transform.position = new Vector3(0, 0.25f, 30);
		Aim(enemy.transform.position);
		Host.Run(Host.FRAME);
		Hold(Host.FRAME, KeyCode.Mouse0);
		Host.Run(0.6f);
		// One hit leaves 66 health, and three hits remove the enemy and pay 1 Dingus.
		Assert.Equal(66, enemy.transform.GetChild(0).GetComponent<HealthBar>().health);
		Hold(Host.FRAME, KeyCode.Mouse0);
		Host.Run(0.6f);
		Hold(Host.FRAME, KeyCode.Mouse0);
		Host.Run(0.6f);
		Assert.DoesNotContain(enemy, shitter.enemies);
		Assert.False(enemy.gameObject.activeInHierarchy);
		Assert.Equal(1, shitter.currency_count);

		KillEnemiesUntilVictory();
		// Currency goes from 1 to 5 over the rest of the level, and NextLevel then moves level_id
		// from 0 to 1.
		Assert.Equal(5, shitter.currency_count);
		shitter.NextLevel();
		Assert.Equal(1, shitter.level_id);
		Assert.True(shitter.PlayingUI.activeSelf);
	}

	[Fact]
	public void EnemiesChaseAndHitThePlayerOncePerPause() {
		Play();
		EnemyGuy enemy = WaitForEnemy();
		// While power-up 4 is active, the enemy's x stays the same over a full second.
		shitter.UsePowerup(4);
		Host.Run(Host.FRAME);
		Vector3 waiting = enemy.transform.position;
		Host.Run(1);
		Assert.Equal(waiting.x, enemy.transform.position.x, 3);

		enemy.transform.position = shitter.player.transform.position;
		Host.Run(Host.FRAME);
		// Health drops from 4 to 3 in the first frame of contact, then holds through 0.8 seconds
		// and drops to 2 by 1.1 seconds.
		Assert.Equal(3, shitter.player_health);
		Host.Run(0.8f);
		Assert.Equal(3, shitter.player_health);
		Host.Run(0.3f);
		Assert.Equal(2, shitter.player_health);

		// While power-up 3 is active, three seconds of contact cost no health.
		shitter.UsePowerup(3);
		Host.Run(3);
		Assert.Equal(2, shitter.player_health);
	}

	[Fact]
	public void GameOverRevivesForDingusOrRestarts() {
		Play();
		shitter.player_health = 0;
		Host.Run(Host.FRAME);
		Assert.True(shitter.GameOverUI.activeSelf);
		Assert.True(player.disable);

		// With 0 Dingus the revive fails: the popup opens, purchase_failed is set and health stays
		// 0.
		shitter.CashCow();
		Assert.True(shitter.PopUp.activeSelf);
		Assert.True(shitter.purchase_failed);
		Assert.True(shitter.GameOverUI.activeSelf);
		Assert.Equal(0, shitter.player_health);

		shitter.ClosePopupAndBuyCoins();
		Assert.False(shitter.PopUp.activeSelf);
		Assert.True(shitter.IngameCurrencyUI.activeSelf);
		shitter.BuyCurrency(0);
		shitter.GoToPrevious();
		Assert.True(shitter.GameOverUI.activeSelf);
		// After BuyCurrency(0) the revive succeeds, bringing back 4 health and play while leaving
		// currency at 0.
		shitter.CashCow();
		Assert.True(shitter.PlayingUI.activeSelf);
		Assert.Equal(4, shitter.player_health);
		Assert.Equal(0, shitter.currency_count);

		shitter.player_health = 0;
		Host.Run(Host.FRAME);
		// Reset after a death also restores 4 health and enables the player again.
		shitter.Reset();
		Host.Run(Host.FRAME);
		Assert.True(shitter.PlayingUI.activeSelf);
		Assert.Equal(4, shitter.player_health);
		Assert.False(player.disable);
	}

	[Fact]
	public void SettingsChangeTheScreen() {
		shitter.Settings();
		Dropdown dropdown = shitter.SettingsUI.transform.GetChild(1).GetComponent<Dropdown>();
		Assert.Equal(Screen.resolutions.Select(r => r.width + " x " + r.height), dropdown.options);
		Assert.Equal(Screen.currentResolution.width, Screen.resolutions[dropdown.value].width);

		// Picking the other index changes the screen, while dropdown.value still names the old
		// entry. This needs at least two resolutions with different widths.
		shitter.SettingsSetResolution(dropdown.value == 0 ? 1 : 0);
		Assert.NotEqual(Screen.resolutions[dropdown.value].width, Screen.currentResolution.width);
		shitter.SettingsSetQuality(0);
		Assert.Equal(0, QualitySettings.GetQualityLevel());
		shitter.SettingsSetFullScreen(false);
		Assert.False(Screen.fullScreen);
		// Full screen is switched back on because Screen is static state that later tests also
		// read.
		shitter.SettingsSetFullScreen(true);

		shitter.GoToPrevious();
		Assert.True(shitter.MainMenuUI.activeSelf);
	}

	[Fact]
	public void PowerUpsAreBoughtUsedAndRunOut() {
		Play();
		// 1000 health keeps the player alive through the roughly 75 seconds of enemies below.
		shitter.player_health = 1000;
		shitter.currency_count = 90;
		shitter.BuyDamage(1, 40);
		shitter.BuyDamage(1, 40);
		shitter.BuyDamage(1, 40);
		Host.Run(Host.FRAME);
		// 90 - 2 * 40 = 10: two purchases went through, and the third, with 10 left, opened the
		// popup.
		Assert.Equal(10, shitter.currency_count);
		Assert.Equal("3", PowerUpText(0, 2));
		Assert.True(shitter.PopUp.activeSelf);

		shitter.UsePowerup(2);
		shitter.UsePowerup(2);
		Host.Run(Host.FRAME);
		Assert.Equal("0", PowerUpText(2, 2));
		Assert.Equal("25", PowerUpText(2, 3));

		shitter.UsePowerup(0);
		Host.Run(Host.FRAME);
		Assert.Equal(2, player.damage);
		// A single damage power-up doubles damage from 1 to 2 for 25 seconds.
		Host.Run(25.1f);
		Assert.Equal(1, player.damage);

		shitter.UsePowerup(0);
		shitter.UsePowerup(0);
		Host.Run(24.5f);
		// Two uses give 4 at 24.5 seconds, fall to 2 by 25.5 and fall to 1 by 50.5.
		Assert.Equal(4, player.damage);
		Host.Run(1);
		Assert.Equal(2, player.damage);
		Host.Run(25);
		Assert.Equal(1, player.damage);

		shitter.UsePowerup(1);
		Host.Run(Host.FRAME);
		shitter.Reset();
		// Reset puts the speed back to 2 after power-up 1.
		Assert.Equal(2, player.speed);
	}

	[Fact]
	public void CosmeticsAreBoughtOnceThenChosen() {
		shitter.Shop();
		Host.Run(Host.FRAME);
		BuyAndChoose base_color = Find("BaseColorButton").GetComponent<BuyAndChoose>();
		Transform robot = shitter.player.transform.GetChild(2);
		Color[] colors = robot.GetComponent<PlayerCosmetics>().player_colors;
		shitter.currency_count = base_color.price - 1;
		// With one Dingus short, the purchase fails, so owned stays false and currency is
		// unchanged.
		base_color.Click();
		Assert.False(base_color.owned);
		Assert.Equal(base_color.price - 1, shitter.currency_count);

		shitter.currency_count = 2 * base_color.price;
		base_color.Click();
		Assert.Equal(base_color.price, shitter.currency_count);
		Assert.Equal(colors[base_color.item_id], BodyColor(robot));
		shitter.ChooseBaseColor(0);
		// Once owned, a click only chooses the color again: it is reapplied after
		// ChooseBaseColor(0) and costs nothing.
		base_color.Click();
		Assert.Equal(base_color.price, shitter.currency_count);
		Assert.Equal(colors[base_color.item_id], BodyColor(robot));

		shitter.currency_count = 100;
		Find("MouthButton").GetComponent<BuyAndChoose>().Click();
		Assert.Equal(100, robot.GetChild(7).GetComponent<SkinnedMeshRenderer>().GetBlendShapeWeight(0));
		BuyAndChoose start_color = Find("StartColorButton").GetComponent<BuyAndChoose>();
		start_color.Click();
		shitter.GoToPrevious();
		Play();
		Hold(Host.FRAME, KeyCode.Mouse0);
		TrailRenderer trail = GameObject.FindGameObjectWithTag("Bullet").transform.GetChild(2).GetComponent<TrailRenderer>();
		// The start color bought in the shop shows up on the trail of a bullet fired in play.
		Assert.Equal(robot.GetComponent<PlayerCosmetics>().trail_colors[start_color.item_id], trail.startColor);
	}

	[Fact]
	public void PreviewsShowALookAndResetToThePlayers() {
		shitter.Shop();
		Host.Run(Host.FRAME);
		UI_3D_Element preview = Find("Preview").GetComponent<UI_3D_Element>();
		SkinnedMeshRenderer left_eye = preview.transform.GetChild(3).GetComponent<SkinnedMeshRenderer>();
		// Expressions change blend shape 1 of the left eye, and ResetExpression sets it back to 0.
		preview.CrossLeftEye();
		Assert.Equal(100, left_eye.GetBlendShapeWeight(1));
		preview.ResetExpression();
		Assert.Equal(0, left_eye.GetBlendShapeWeight(1));

		GameObject button = Find("BaseColorButton");
		Color player_color = BodyColor(shitter.player.transform.GetChild(2));
		// The color goes on the preview only; the player's body keeps its color until
		// ResetBaseColor copies it back to the preview.
		preview.SetBaseColor(button);
		Assert.Equal(preview.GetComponent<PlayerCosmetics>().player_colors[button.GetComponent<BuyAndChoose>().item_id], BodyColor(preview.transform));
		Assert.Equal(player_color, BodyColor(shitter.player.transform.GetChild(2)));
		preview.ResetBaseColor(button);
		Assert.Equal(player_color, BodyColor(preview.transform));

		UI_BulletTrail trail_preview = Find("TrailPreview").GetComponent<UI_BulletTrail>();
		TrailRenderer trail = trail_preview.transform.GetChild(0).GetComponent<TrailRenderer>();
		Color[] trail_colors = preview.GetComponent<PlayerCosmetics>().trail_colors;
		trail_preview.SetEndColor(Find("EndColorButton"));
		// The trail color is checked only after a frame has run, and ResetColor goes back to the
		// player's trail_end_color.
		Host.Run(Host.FRAME);
		Assert.Equal(trail_colors[Find("EndColorButton").GetComponent<BuyAndChoose>().item_id], trail.endColor);
		trail_preview.ResetColor();
		Host.Run(Host.FRAME);
		Assert.Equal(trail_colors[shitter.player_cosmetics_info.trail_end_color], trail.endColor);
	}
}
