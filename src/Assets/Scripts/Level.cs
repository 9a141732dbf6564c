/*
 * Asset for one level: how many enemies, spawn pacing, and matching lists of enemy types and their
 * weights.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "New Level", menuName = "Level")]
public class Level : ScriptableObject
{
	public uint num_enemies;
	public uint count_per_tick;
	public uint spawn_rate;

	public List<Enemy> enemy_types;
	[Range(0, 1)] public List<float> enemy_weight;
}
