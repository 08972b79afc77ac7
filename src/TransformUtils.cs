using UnityEngine;

/// <summary>
/// Small helpers for placing and turning transforms.
/// </summary>
public static class TransformUtils
{
	/// <summary>
	/// The point at angle (radians) on the horizontal circle of the given radius around center,
	/// at the height of mainPosition.
	/// </summary>
	public static Vector3 positionAround3D(Vector3 center, Vector3 mainPosition, float radius, float angle)
	{
		return new Vector3(center.x + radius * Mathf.Cos(angle), mainPosition.y, center.z + radius * Mathf.Sin(angle));
	}

	/// <summary>
	/// Turns rotation toward looking along direction, by speed per second of this frame. A zero
	/// direction keeps the rotation.
	/// </summary>
	public static Quaternion smothRotation(Quaternion rotation, Vector3 direction, float speed)
	{
		if (direction.sqrMagnitude == 0f)
		{
			return rotation;
		}

		return Quaternion.Slerp(rotation, Quaternion.LookRotation(direction), speed * Time.deltaTime);
	}
}
