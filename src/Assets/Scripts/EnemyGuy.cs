/*
 * Runs one spawned enemy: DoAttack moves it flat toward the player at data.speed units per second
 * unless the player is hidden, and during contact takes one player_health every attack_pause
 * seconds, unless the player is invincible; the first hit lands at once, since attack_timer starts
 * at 0. Die counts damage and updates the HealthBar on child 0.
 */
using UnityEngine;

public class EnemyGuy : MonoBehaviour {

	public Enemy data;
	public GlobalShit shitter;

	public float attack_pause = 1;

	private float attack_timer = 0;
	private int damage_taken = 0;

	// Called by GlobalShit every playing frame, even before Start.
	public void DoAttack() {
		Player player = shitter.player.GetComponent<Player>();
		bool touching = CollideWithPlayer(shitter.player.GetComponent<BoxCollider>().bounds);
		// It stops where it touches the player.
		if(!player.hidden && !touching) {
			Vector3 to_player = shitter.player.transform.position - transform.position;
			to_player.y = 0;
			transform.position += to_player.normalized * data.speed * Time.deltaTime;
		}
		attack_timer -= Time.deltaTime;
		if(touching && attack_timer < 0 && !player.invincible) {
			attack_timer = attack_pause;
			shitter.player_health--;
		}
	}

	public bool CollideWithPlayer(Bounds player_bounds) {
		return GetComponent<BoxCollider>().bounds.Intersects(player_bounds);
	}

	// Returns true when the damage kills it.
	public bool Die(int damage) {
		damage_taken += damage;
		// With health 3, two hits of 1 leave 1 and a bar of 33 (integer division); a third leaves
		// 0 and destroys the enemy.
		int health = data.health - damage_taken;
		transform.GetChild(0).GetComponent<HealthBar>().health = health * 100 / data.health;
		if(health > 0) {
			return false;
		}
		Destroy(gameObject);
		return true;
	}

	public void ForceKill() {
		Destroy(gameObject);
	}
}
