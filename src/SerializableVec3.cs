/*
 * Holds a Vector3's components as public floats in a Serializable class; SetVec3 or SerializeVec3
 * copy values in, and GetVec3 rebuilds the vector.
 */
using UnityEngine;

[System.Serializable]
public class SerializableVec3
{
	public float x, y, z;

	public SerializableVec3(float x, float y, float z)
	{
		this.x = x;
		this.y = y;
		this.z = z;
	}

	public void SetVec3(Vector3 vec)
	{
		x = vec.x;
		y = vec.y;
		z = vec.z;
	}

	public Vector3 GetVec3()
	{
		return new Vector3 (x, y, z);
	}

	public static SerializableVec3 SerializeVec3(Vector3 vec)
	{
		return new SerializableVec3(vec.x, vec.y, vec.z);
	}
}
