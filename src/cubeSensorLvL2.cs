/*
 * Counts a cube toward the goal by sending incCubes to the object tagged 2dCam when the cube
 * enters a Finish trigger. type1 cubes count on entry and uncount on exit. type2 cubes count once,
 * set used, and then remove this component.
 */
using UnityEngine;

public class cubeSensorLvL2 : MonoBehaviour
{
	public int count;
	public GameObject mainCam;
	public bool type1;
	public bool type2;
	public bool type4;
	bool used;

	void Start ()
	{
		mainCam = GameObject.FindGameObjectWithTag ("2dCam");
	}
	
	void FixedUpdate ()
	{	
	}
	
	void OnCollisionEnter (Collision other)
	{	
		Debug.Log ("boom " + other.gameObject.tag);
	}
	
	void OnTriggerEnter (Collider other)
	{
		Debug.Log (other.gameObject.tag);
		if (other.gameObject.tag == "Finish") {
			
			if (used) {
				return;
			}
			

			if (type1) {
				count++;
				mainCam.SendMessage ("incCubes");
			}

			if (type2) {
				count++;
				mainCam.SendMessage ("incCubes");
				used = true;
				Destroy (this);
			}
		}
		
	}
	
	void OnTriggerExit (Collider other)
	{
		if (other.gameObject.tag == "Finish") {
			
			if (type1) {
				count--;
				mainCam.SendMessage ("decCubes");
			}
			
			
			if (type2) {
				count++;
				mainCam.SendMessage ("incCubes");
			}
		}	
	}
}
