/*
 * Spins its object every frame by rotation, scaled by frame time so the speed is per second.
 */
using UnityEngine;

public class MC_AutoRotate : MonoBehaviour
{

	public Vector3 rotation;

    void Update()
    {
		transform.Rotate(rotation * Time.deltaTime);
    }
}
