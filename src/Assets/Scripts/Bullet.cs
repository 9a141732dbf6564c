/*
 * Bullet kind data: the prefab, speed per second and seconds of life, read by BulletPhysics.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Bullet", menuName = "Bullet")]
public class Bullet : ScriptableObject
{
	public GameObject prefab;
	public float speed = 60;
	public float life_time = 3;
}
