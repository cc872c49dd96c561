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
	/// used lets only the first Finish entry count. Exits still call decCubes every time, so a
	/// counted cube that leaves lowers the score.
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
			mainCam.SendMessage ("decCubes");
		}
	}
}
