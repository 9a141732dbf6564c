/*
 * Moves a spawned bullet each frame along its forward at the Bullet's speed plus start_velocity's
 * x and z, and removes it once it has lived life_time seconds. A player bullet first tests its box
 * against each enemy in GlobalShit, hands damage to RemoveEnemy on the first hit and is removed;
 * bullets of other factions only fly. Start finds shitter, and the frame loop runs it before any
 * Update.
 */
using UnityEngine;

public class BulletPhysics : MonoBehaviour {

	public Bullet bullet;
	public Vector3 start_velocity;
	public GameObject owner;
	public GameUtil.Faction faction;
	public int damage = 1;

	private float life = 0;
	private GlobalShit shitter;

	void Start() {
		GameObject global_shitter = GameObject.FindGameObjectWithTag("GlobalShitter");
		shitter = global_shitter
			.GetComponent<GlobalShit>();
	}

	void Update() {
		if(faction == GameUtil.Faction.PLAYER) {
			Bounds bounds = GetComponent<BoxCollider>().bounds;
			foreach(EnemyGuy enemy in shitter.enemies) {
				if(enemy.GetComponent<BoxCollider>().bounds.Intersects(bounds)) {
					shitter.RemoveEnemy(enemy.gameObject, damage);
					Remove();
					return;
				}
			}
		}
		life += Time.deltaTime;
		if(life > bullet.life_time) {
			Remove();
			return;
		}
		// Bullets fly flat: the owner's fall doesn't pull them down.
		Vector3 velocity = transform.forward * bullet.speed
			+ new Vector3(start_velocity.x, 0, start_velocity.z);
		transform.position += velocity * Time.deltaTime;
	}

	public void Remove() {
		Destroy(gameObject);
	}
}
