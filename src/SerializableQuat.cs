/*
 * Holds a Quaternion's x, y, z and w as public floats in a Serializable class; SetQuat or
 * SerializeQuat copy values in, and GetQuat builds a new Quaternion.
 */
using UnityEngine;

[System.Serializable]
public class SerializableQuat
{
	public float x, y, z, w;

	public SerializableQuat(float x, float y, float z, float w)
	{
		this.w = w;
		this.x = x;
		this.y = y;
		this.z = z;
	}

	public void SetQuat(Quaternion quat)
	{
		w = quat.w;
		x = quat.x;
		y = quat.y;
		z = quat.z;
	}

	public Quaternion GetQuat()
	{
		return new Quaternion(x, y, z, w);
	}

	public static SerializableQuat SerializeQuat(Quaternion quat)
	{
		return new SerializableQuat(quat.x, quat.y, quat.z, quat.w);
	}
}
