/*
 * Spawns pickup items on elliptical paths in response to spawn events. SpawnItem maps each event
 * type to one item kind, and that kind's turn counter decides whether anything spawns. CreateItem
 * then rolls which item is drawn from the pool, and AllocateItem places it on its ellipse.
 * Counters and thresholds persist between calls on the instance.
 */
using UnityEngine;

public class ItemFactory : MonoBehaviour {
	private float coinTurn;
	private float bombTurn;
	private float shieldTurn;
	private float extraTurn;

	public float minR = 4.0f;

	public float coinRecovery = 6f;
	private float coinRecMax = 12f;
	private float coinRecMin = 6f;

	public float bombRecovery = 2f;
	private float bombRecMax = 4f;
	private float bombRecMin = 1f;

	public float shieldRecovery = 5f;
	private float shieldRecMax = 3f;
	private float shieldRecMin = 1f;

	public float extraRecovery = 1f;
	private float extraRecMax = 3f;
	private float extraRecMin = 2f;

	public void SpawnItem(SpawnInfo spawnInfo) {
		// Keeps only the sign of speedFactor as plus or minus 0.5; for example, -3 gives -3/6 =
		// -0.5.
		float speed = spawnInfo.speedFactor / Mathf.Abs(spawnInfo.speedFactor * 2f);
		switch (spawnInfo.type) {
		case 'B':
			if (CheckItemTurn ('C') == true) {
				GameObject item = CreateItem('S', 20, 'B', 50, 'C', 100);
				AllocateItem(item, spawnInfo.angle, spawnInfo.ratio, speed);
			}
			break;
		case 'R':
			if (CheckItemTurn ('B') == true) {
				GameObject item = CreateItem('C', 20, 'S', 50, 'B', 100);
				AllocateItem(item, spawnInfo.angle, spawnInfo.ratio, speed);
			}
			break;
		case 'H':
			if (CheckItemTurn ('S') == true) {
				GameObject item = CreateItem('C', 10, 'B', 20, 'S', 100);
				AllocateItem(item, spawnInfo.angle, spawnInfo.ratio, speed);
			}
			break;
		case 'D':
			if (CheckItemTurn ('E') == true) {
				GameObject item = CreateItem('S', 10, 'B', 20, 'E', 100);
				AllocateItem(item, spawnInfo.angle, spawnInfo.ratio, speed);
			}
			break;
		}
	}

	/// <summary>
	/// Counts calls per kind and returns true once the counter exceeds its recovery threshold. It
	/// then resets the counter and rerolls the threshold between that kind's min and max. With
	/// coinRecovery 6 and the counter at 0, the eighth call fires.
	/// </summary>
	private bool CheckItemTurn(char type) {
		bool turn = false;
		switch (type) {
		case 'C':
			if (coinTurn > coinRecovery) {
				turn = true; coinTurn = 0f;
				coinRecovery = Random.Range (coinRecMin, coinRecMax);
			}
			else { coinTurn++; }
			break;
		case 'B':
			if (bombTurn > bombRecovery) {
				turn = true; bombTurn = 0f;
				bombRecovery = Random.Range (bombRecMin, bombRecMax);
			}
			else { bombTurn++; }
			break;
		case 'S':
			if (shieldTurn > shieldRecovery) {
				turn = true; shieldTurn = 0f;
				shieldRecovery = Random.Range (shieldRecMin, shieldRecMax);
			}
			else { shieldTurn++; }
			break;
		case 'E':
			if (extraTurn > extraRecovery) {
				turn = true; extraTurn = 0f;
				extraRecovery = Random.Range (extraRecMin, extraRecMax);
			}
			else { extraTurn++; }
			break;
		}
		return turn;
	}

	private GameObject CreateItem(char type1, int prob1, char type2, int prob2, char type3, int prob3) {
		char type = 'C';

		int mode = 0;

		if (DataManager.instance != null) {
			mode = DataManager.instance.CurrentMode ();
		}

		// Without a DataManager the mode stays 0, which forces a coin.
		if (mode == 0) {
			type = 'C';
		} else { 
			// Thresholds are cumulative: with 20 and 50, a roll up to 20 picks type1, up to 50
			// picks type2, and anything else picks type3, roughly 20/30/50 percent.
			float dice = Random.Range (0f, 100f); type = type3;
			if (dice <= prob1) { type = type1; }
			else if (dice <= prob2) { type = type2; }
		}

		return PoolManager.Instance.Spawn ('I', type);
	}

	private void AllocateItem(GameObject item, float angle, float ratio, float speed) {
		if (item == null) { return; }
		EllipticalMovement elliptical = item.GetComponent<EllipticalMovement>();
		if (elliptical == null) { return; }

		elliptical.Allocate (angle, ratio);
		// Direction comes from the sign, and the magnitude becomes a third (0.5/1.5).
		elliptical.rightWay = speed >= 0f;
		elliptical.speed = speed / 1.5f;
		elliptical.initialZ = 0f;

		if (item.name == "Coin") { elliptical.gravity = 0.03f; }
		else { elliptical.gravity = 0.03f; }
	}
}
