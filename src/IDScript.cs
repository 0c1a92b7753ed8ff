/*
 * At Start, also in edit mode, a zero ID is replaced by the object's instance ID, while a non-zero
 * ID is kept.
 */
using UnityEngine;

[ExecuteInEditMode]
public class IDScript : MonoBehaviour {

	public int ID;

	void Start()
	{
		if(ID == 0)
			ID = GetInstanceID();
	}
}
