/*
 * Drives an excavator bucket. Each frame it casts down from the bucket to dig terrain, to grab
 * objects tagged Pipe and to signal the tagged Player object through SendMessage. A sphere cast
 * attaches a pipe as a kinematic child of the bucket, and low joint angles release it a second
 * later through tripperPipe. Start must find the tagged Player and joint objects before Update
 * runs, and the Terrain as well if digging is to work.
 */
using UnityEngine;

public class jawCollisionTrigger : MonoBehaviour
{
	public TerrainDeformer deformer;
	public GameObject dustParticle;
	public GameObject tempParticle;
	public bool spawnParticle;
	/// <summary>
	/// Counts the frames in which the downward ray hits Terrain. Nothing here resets it, so after
	/// the fifth such frame activateSand2 is sent on every later hit.
	/// </summary>
	public int hitCounter;
	public excavatorControlManager excav;

	public GameObject player;
	public GameObject pipe;
	/// <summary>
	/// Stays true while a pipe is held, which stops the sphere cast from grabbing another pipe
	/// until tripperPipe clears it.
	/// </summary>
	public bool pipeRelease;
	public bool canSensePipe;
	public GameObject joint3;
	public GameObject joint2;
	
	// Use this for initialization
	void Start ()
	{
		if(GameObject.FindGameObjectWithTag("Terrain")!= null)
		{
			deformer = GameObject.FindGameObjectWithTag("Terrain").GetComponent<TerrainDeformer>();
		}
		player = GameObject.FindGameObjectWithTag("Player");
		excav = player.GetComponent<excavatorControlManager>();
		joint3 = GameObject.FindGameObjectWithTag("joint3");
		joint2 = GameObject.FindGameObjectWithTag("joint2");
	}


	void FixedUpdate()
	{
		Vector3 tempVelocity = GetComponent<Rigidbody>().velocity;
		// Only upward velocity is removed, so the bucket can fall or slide but not rise under
		// physics; (1, 3, 0) becomes (1, 0, 0).
		if(tempVelocity.y > 0)
		{
		tempVelocity.y = 0; 
		GetComponent<Rigidbody>().velocity = tempVelocity;
		}
	}
	// Update is called once per frame
	void Update ()
	{
		if (joint3 == null)
						joint3 = GameObject.FindGameObjectWithTag ("joint3");

		// Both checks run every frame while a pipe is held, so several delayed tripperPipe calls
		// can queue. Only the first finds a pipe.
		if (joint3.GetComponent<MouseLook> ().rotationY < 25.0f && pipe != null) {
						Invoke ("tripperPipe", 1f);
				}

		if (joint2.GetComponent<MouseLook> ().rotationY < -50f && pipe != null) {
						Invoke ("tripperPipe", 1f);
				}

		// Detaches the pipe but leaves pipe and pipeRelease set; only tripperPipe clears them.
		if (Input.GetKeyDown (KeyCode.T) && pipe != null) {
						pipe.transform.parent = null;
						pipe.GetComponent<Rigidbody> ().constraints = RigidbodyConstraints.None;
						pipe.GetComponent<Rigidbody> ().isKinematic = false;

				}

		Vector3 localDir = transform.TransformDirection (Vector3.up);
		Debug.DrawRay (transform.position, -localDir * 2, Color.green);
		
		RaycastHit hit1;

		// A sphere of radius 4 starts 4 units along the bucket's up axis and sweeps 1 unit back
		// down.
		if (Physics.SphereCast (transform.position + localDir * 4, 4f, -localDir, out hit1, 1)) {
						if (hit1.collider.gameObject.tag == "Pipe" && !pipeRelease && canSensePipe) {
								pipe = hit1.collider.gameObject;
								// Frozen and kinematic, the pipe follows its new parent without
								// physics pulling it away.
								pipe.GetComponent<Rigidbody> ().constraints = RigidbodyConstraints.FreezePosition | RigidbodyConstraints.FreezeRotation;
								pipe.GetComponent<Rigidbody> ().isKinematic = true;
								pipe.transform.SetParent (transform);
								pipeRelease = true;
						}
				}
		
		Debug.DrawRay (transform.position, -localDir * 20, Color.red);
		
		RaycastHit hit;

		if (Physics.Raycast (transform.position, -localDir, out hit, 20.0f)) {
						if (hit.collider.gameObject.tag == "Terrain") {
			
								excav.jointSpeed = 1;
			
								deformer.Damage(hit.point, 20f);
								
								hitCounter ++;

								GameObject.FindGameObjectWithTag("Player").SendMessage("activateSand", 1);
								
								// A destroyed particle compares equal to null, so a new one spawns
								// only after the previous one is gone.
								if(tempParticle == null && spawnParticle)
								{
								tempParticle = Instantiate(dustParticle,hit.point,transform.rotation);
								}
								
								if(hitCounter > 4)
								{
								GameObject.FindGameObjectWithTag("Player").SendMessage("activateSand2");
								}

						}
				}

	}

	void tripperPipe()
	{
		if (pipe != null) {
						pipe.transform.parent = null;
						pipe.GetComponent<Rigidbody> ().constraints = RigidbodyConstraints.None;
						pipe.GetComponent<Rigidbody> ().isKinematic = false;
						pipe = null;
						pipeRelease = false;
				}
	}

	// A loaded bucket that enters the target zone is emptied there, and the drop is counted on the HUD.
	void OnTriggerEnter(Collider other)
	{
		// An active sandQuad marks a loaded bucket; the 2dCam object is optional.
		if(other.gameObject.tag == "Finish" && excav.sandQuad.activeSelf)
		{
			player.SendMessage("activateSand", 2);
			if(GameObject.FindGameObjectWithTag("2dCam") != null)
			{
				GameObject.FindGameObjectWithTag("2dCam").SendMessage("updateSandPercentage");
			}
		}
	}

	void OnCollisionEnter(Collision other)
	{
		if(other.gameObject.tag == "Terrain")
		{
			// Only the first contact point is used.
			ContactPoint hit = other.contacts[0];
			deformer.Damage (hit.point, 15f);
		}
	}
}
