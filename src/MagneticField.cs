/*
 * A field that a lever turns on or off. On its first turn-on it rolls once against a global
 * probability. Only a field that passed that roll is shown and made solid, both then and on later
 * turn-ons.
 */
using UnityEngine;

public class MagneticField : MonoBehaviour {

	bool _hasToActivate = false;
	public float speedModifier = 0.5f;

	void OnTriggerEnter(Collider other)
	{
	}

	public void Activate(bool firstTime, bool turnOn)
	{
		if(turnOn)
		{
			if(firstTime)
			{
				float roll = Random.Range(0f, 100f);
				// The roll is in the range 0 to 100, so the probability reads as a percentage: a
				// value of 30 lets roughly 30 percent of fields appear.
				if(roll <= StaticVariables.magneticFieldProbability)
				{
					_hasToActivate = true;
				}
			}

			if(_hasToActivate)
			{

				GetComponent<Renderer>().enabled = true;
				GetComponent<Collider>().enabled = true;
			}
		}
		else
		{
			GetComponent<Renderer>().enabled = false;
			GetComponent<Collider>().enabled = false;
		}
	}
}
