/*
 * Grabs a Pipe-tagged object it collides with by making it kinematic and parenting it, then pauses
 * the editor.
 */
using UnityEngine;

public class pipeAttachJaw : MonoBehaviour {

		private void Start ()
		{

		}

		private void Update ()
		{
	
		}

		void OnCollisionEnter (Collision other)
		{
				if(other.collider.tag == "Pipe")
				{
					other.gameObject.GetComponent<Rigidbody>().isKinematic = true;
					other.gameObject.transform.parent = transform;
					Debug.Break();

				}

		}




		/// <summary>
		/// Pipe triggers pause the editor without attaching.
		/// </summary>
		void OnTriggerEnter(Collider other)
		{
			if(other.tag == "Pipe")
		{
			Debug.Break();
		}
		}
}
