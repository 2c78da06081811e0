/*
 * Declares the enumeration of destruction causes, with None as a separate value.
 */
using UnityEngine;
using LitJson;

public enum DESTROYED_BY
{
	Laser,
	Capture,
	Store,
	Harmful,
	None
}
