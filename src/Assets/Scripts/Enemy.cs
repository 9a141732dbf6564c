/*
 * Enemy kind data: the prefab, hit points and chase speed per second, read by EnemyGuy.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Enemy", menuName = "Enemy")]
public class Enemy : ScriptableObject
{
	public GameObject prefab;
	public int health = 3;
	public float speed = 5;
}
