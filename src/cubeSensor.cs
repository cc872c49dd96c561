using UnityEngine;

public class cubeSensor : MonoBehaviour
{
	public int count;
	public GameObject mainCam;

	bool used;

	void Start ()
	{
		mainCam = GameObject.FindGameObjectWithTag ("MainCamera");
	}
 
	void FixedUpdate ()
	{
	}
	
	void OnCollisionEnter (Collision other)
	{
		Debug.Log (other.gameObject.tag);
	}

	/// <summary>
	/// used lets a Finish entry count once until the cube leaves; the exit uncounts it, so a cube
	/// that comes back counts again.
	/// </summary>
	void OnTriggerEnter (Collider other)
	{
		Debug.Log (other.gameObject.tag);
		if (other.gameObject.tag == "Finish") {
			
			if (used) {
				return;
			}

			count++;
			used = true;
			mainCam.SendMessage ("incCubes");
		}
	}

	void OnTriggerExit (Collider other)
	{
		if (other.gameObject.tag == "Finish") {
			count--;
			used = false;
			mainCam.SendMessage ("decCubes");
		}
	}
}
