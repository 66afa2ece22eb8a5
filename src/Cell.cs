/*
 * Plain data holder with a position and an opened flag, and no behaviour of its own.
 */
using UnityEngine;

public class Cell : MonoBehaviour {
	public Vector3 Position;
	public bool IsOpened = false;
}
