using UnityEngine;

public class PickupShroom : MonoBehaviour 
{
	private float initR;
	private float initG;
	private float initB;
	private int successCount; 
	public float distance = 3;
	/// <summary>
	/// Only the first child renderer's colour is saved, and every renderer reverts to it. Start
	/// throws if there are no renderers.
	/// </summary>
	void Start () {	// get color before doing stuff
		Renderer[] rs = GetComponentsInChildren<Renderer>(); // check out all children
		 if (rs[0].material.HasProperty("_Color"))
		 {
		 initR = rs[0].material.color.r;
		 initG = rs[0].material.color.g;
		 initB = rs[0].material.color.b;
		 }
		
	}
	
	// Update is called once per frame
	void Update () 
	{	// we want to look at him
		if(GameObject.FindGameObjectWithTag("Player"))
		{
			transform.LookAt (GameObject.FindGameObjectWithTag("Player").transform);
			if(Camera.main)// if theres a camera
			{
				Plane[] planes = GeometryUtility.CalculateFrustumPlanes( Camera.main ); // get planes from frustum
				Renderer[] rs = GetComponentsInChildren<Renderer>(); // check out all children
				// if a point being renderered is in view
				 if( GeometryUtility.TestPlanesAABB( planes, rs[0].bounds ) ) 
				 {	// so close things
					if(Vector3.Distance(this.gameObject.transform.position, GameObject.FindGameObjectWithTag("Player").transform.position) < distance)
					{
	
						Renderer[] r = GetComponentsInChildren<Renderer>();
						 foreach(Renderer rend in r)	// give each a color
						 {
						 if (rend.material.HasProperty("_Color"))
						 {
						 // Adding 10 to each channel pushes it far above 1. The material instance
						 // keeps the value until the revert branch restores the saved colour.
						 rend.material.color = new Color(rend.material.color.r + 10, rend.material.color.g+10, rend.material.color.b+10);
						 }
						 }
					}
					else
					{
						Renderer[] r = GetComponentsInChildren<Renderer>(); // check out all children
						 foreach(Renderer rend in r)	// revert all other colors
						 {
						 if (rend.material.HasProperty("_Color"))
						 {
						 rend.material.color = new Color(initR, initG, initB);
						 }
						 }
					}
					if(Input.GetKey(KeyCode.P) && (Vector3.Distance(this.gameObject.transform.position, GameObject.FindGameObjectWithTag("Player").transform.position) < distance)) // kill him
					{
						// Half the time a pickup turns on chasing and resets the streak. Otherwise
						// it adds a coin and holds chasing off for a streak of five; the sixth
						// such pickup turns chasing back on and resets the count.
						if(Random.value < .5f)
						{
							GoulieAI.doChase = true;
							successCount = 0;
						}
					else
					{
						PlayerControl.coins++;
						if(successCount <= 4)
						{
							GoulieAI.doChase = false;
							successCount++;
						}
						else
						{
							GoulieAI.doChase = true;
							successCount = 0;
						}
					}
					// Destroying the parent removes the whole mushroom when this script sits on a
					// child object.
					if(this.gameObject.transform.parent)
					{
							Destroy(this.gameObject.transform.parent.gameObject);
					}
					else
					{
						Destroy(this.gameObject);
					}
				}
			}
		}
	}
}
}
