/*
 * On Awake, thins the tagged batteries and energy cells down to the configured counts. Surplus
 * objects are chosen at random and switched off through PickUpAbleObject.SetToActive.
 */
using UnityEngine;

public class SpawnBatteriesScript : MonoBehaviour {
	
	public int howManyBatteriesSpawn;
	public int howManyEnergyCellsSpawn;
	// Use this for initialization
	void Awake () {
		SpawnBatteries();
		SpawnEnergyCells();
	}

	void SpawnBatteries()
	{
		GameObject[] batteries = GameObject.FindGameObjectsWithTag("Battery");

		int difference = batteries.Length - howManyBatteriesSpawn;

		IterateThroughObjects(batteries, difference);
	}

	void SpawnEnergyCells()
	{
		GameObject[] gos = GameObject.FindGameObjectsWithTag("EnergyCell");

		int difference = gos.Length - howManyEnergyCellsSpawn;

		IterateThroughObjects(gos, difference);
	}

	void IterateThroughObjects(GameObject[] gos, int difference)
	{

		// A negative surplus means there are already too few, so nothing is removed.
		int iter = difference > 0 ? difference : 0;
		int index=0;
		while(iter>0)
		{

			int roll = Random.Range(0, 10);

			// Walks the array in a circle, giving each still-enabled object a one-in-ten chance
			// per visit; the collider check skips objects already switched off. With 10 found and
			// 6 wanted, four are removed.
			if(roll < 1 && gos[index].GetComponent<Collider>().enabled)
			{
				PickUpAbleObject pao = gos[index].GetComponent<PickUpAbleObject>();
				pao.SetToActive(false);
				iter--;
			}

			if(++index == gos.Length)	index = 0;


		}
	}


}
