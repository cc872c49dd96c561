/*
 * Sends obstacleBrake to the assigned parent object whenever this body collides with a collider
 * tagged obstacle.
 */
using UnityEngine;

public class collisionCheck : MonoBehaviour
{
	public GameObject parent;
	public GameObject joint1Ref;
	public GameObject joint2Ref;
	public GameObject joint3Ref;
	
	void Start ()
	{	
	}
	
	void Update ()
	{	
	}
	
	void OnCollisionEnter (Collision other)
	{
		if (other.collider.tag == "obstacle") {
			print ("The other transform is behind me!");
			parent.SendMessage ("obstacleBrake");
		}
	}
	
	void OnCollisionExit (Collision other)
	{	
	}
}
