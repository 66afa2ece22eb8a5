/*
 * Gives each object a random yaw between 0 and 360 degrees when it starts.
 */
using UnityEngine;

public class CanopticJar : MonoBehaviour {

	void Start () {
		transform.Rotate (0, Random.Range(0f,360f),0);
	}
}
