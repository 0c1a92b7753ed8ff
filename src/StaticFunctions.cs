using UnityEngine;

public static class StaticFunctions
{
	/// <summary>
	/// Compares two vectors without Y coordinate, returning a bool
	/// </summary>
	public static bool CompareWithoutY(Vector3 first, Vector3 second)
	{
		// Exact float equality, so positions that differ by rounding count as different.
		return first.x == second.x && first.z == second.z;
	}

	/// <summary>
	/// Converts a direction vector to angle in degrees
	/// </summary>
	public static float DirVectorToAngle(this Vector3 vector)
	{
		// Vector3.Angle gives 0 to 180 from forward; mirroring negative x gives 0 to 360, e.g.
		// (-1,0,0) gives 270.
		float angle = Vector3.Angle(vector, Vector3.forward);
		if (vector.x < 0)
			angle = 360 - angle;
		
		return angle;
	}

	/// <summary>
	/// Calculates magnitude without Y coordinate
	/// </summary>
	public static float Vec3MagWithoutY(Vector3 first, Vector3 second)
	{
		return new Vector3(second.x - first.x, 0, second.z - first.z).magnitude;
	}

	/// <summary>
	/// Checks if the gameObjects vector2 position is in the area of view in percents
	/// </summary>
	public static bool IsInView(Vector3 position, float howFar)
	{
		// howFar is the centred fraction of the screen, e.g. 0.5 on a 1920 wide screen accepts x
		// from 480 to 1440, bounds excluded.
		return 	position.x < Screen.width * (1/2.0f + howFar/2) && position.x > Screen.width * (1/2.0f - howFar/2) &&
			position.y < Screen.height * (1/2.0f + howFar/2) && position.y > Screen.height * (1/2.0f - howFar/2);
	}

	/// <summary>
	/// Rotates Vector3 by X axis
	/// </summary>
	public static Vector3 RotateVec3ByX(float xAngle, Vector3 vec)
	{
		Vector3 output = new Vector3();
		float angle = Mathf.Deg2Rad * xAngle;
		output.x = vec.x;
		output.y = vec.y * Mathf.Cos(angle) - vec.z * Mathf.Sin(angle);
		output.z = vec.y * Mathf.Sin(angle) + vec.z * Mathf.Cos(angle);
		return output;
	}

	/// <summary>
	/// Rotates Vector3 by Y axis
	/// </summary>
	public static Vector3 RotateVec3ByY(float yAngle, Vector3 vec)
	{
		Vector3 output = new Vector3();
		float angle = Mathf.Deg2Rad * yAngle;
		output.x = vec.x * Mathf.Cos(angle) - vec.z * Mathf.Sin(angle);
		output.y = vec.y;
		output.z = vec.x * Mathf.Sin(angle) + vec.z * Mathf.Cos(angle);
		return output;
	}

	/// <summary>
	/// Rotates Vector3 by Z axis
	/// </summary>
	public static Vector3 RotateVec3ByZ(float zAngle, Vector3 vec)
	{
		Vector3 output = new Vector3();
		float angle = Mathf.Deg2Rad * zAngle;
		output.x = vec.x * Mathf.Cos(angle) - vec.y * Mathf.Sin(angle);
		output.y = vec.x * Mathf.Sin(angle) + vec.y * Mathf.Cos(angle);
		output.z = vec.z;
		return output;
	}

	/// <summary>
	/// Returns IDs.Length when the ID is not found, so callers must range-check.
	/// </summary>
	public static int StringIDtoIntID(string ID)
	{
		int i;
		for (i = 0; i < StaticVariables.IDs.Length; i++)
		{
			if (StaticVariables.IDs[i] == ID)
				break;
		}
		return i;
	}

	public static bool CheckRandomness(int number)
	{
		// Numbers under 1000 are always rejected.
		if (number < 1000)
			return false;

		int thousands = number / 1000 % 10;
		int hundreds = number / 100 % 10;
		int tens = number / 10 % 10;
		int units = number % 10;
		if (thousands == hundreds && hundreds == tens && tens == units)
			return false;

		return true;
	}
}
