/*
 * Declares one method that returns a SpawnInfo describing a spawn.
 */
using UnityEngine;

public interface NavigationInterface
{
	SpawnInfo GetSpawnInfo();
}
