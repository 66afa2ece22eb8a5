/*
 * Lets the player pick up a gummy with E. While the gummy is in the main camera's view and below y
 * -1.3, it brightens when the player is within distance and returns to its starting colour when
 * the player is farther away. Holding E within distance destroys it.
 */
using UnityEngine;

public class EatGummy : MonoBehaviour {
	float initR;
	float initG;
	float initB;
	public float distance = 3;
	void Start () {
		// Caches only the first renderer's colour, and that one colour is later restored to every
		// child renderer.
		Renderer[] rs = GetComponentsInChildren<Renderer>();
		initR = rs[0].material.color.r;
		initG = rs[0].material.color.g;
		initB = rs[0].material.color.b;
	}
	void Update () {
		if (GameObject.FindGameObjectWithTag("Player"))
		{
		Plane[] planes = GeometryUtility.CalculateFrustumPlanes(Camera.main);
		// Tests this object's own renderer bounds against the camera frustum, so nothing below
		// runs while the gummy is off screen.
		if (GeometryUtility.TestPlanesAABB(planes, renderer.bounds)) {
			if (transform.position.y < -1.3f) {
				if (Vector3.Distance(gameObject.transform.position, GameObject.FindGameObjectWithTag("Player").transform.position) < distance) {
					Renderer[] rs = GetComponentsInChildren<Renderer>();
					foreach(Renderer r in rs) {
						r.material.color = new Color(r.material.color.r+10,r.material.color.g+10,r.material.color.b+10);
					}
				} else {
					Renderer[] rs = GetComponentsInChildren<Renderer>();
					foreach(Renderer r in rs) {
						r.material.color = new Color(initR,initG,initB);
					}
				}
			}
			// The E check needs the frustum test but not the height test, so a visible gummy can
			// be taken at any y.
			if (Input.GetKey(KeyCode.E)) {
				if (Vector3.Distance(gameObject.transform.position, GameObject.FindGameObjectWithTag("Player").transform.position) < distance) {
					Destroy(gameObject);
					
				}
			}
		}
		}
	}
}
