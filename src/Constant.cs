/*
 * Defines a float width and height pair and three control states.
 */
using UnityEngine;

public struct kSize
{
	public float width;
	public float height;
}

public enum kControlState
{
	Normal,
	Highlighted,
	OutOfBound,
}
