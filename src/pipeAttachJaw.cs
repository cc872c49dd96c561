using UnityEngine;

public class pipeAttachJaw : MonoBehaviour {

		private void Start ()
		{

		}

		private void Update ()
		{
	
		}

		/// <summary>
		/// Holds a touching pipe by making it kinematic and parenting it, then pauses the editor
		/// for inspection.
		/// </summary>
		void OnCollisionEnter (Collision other)
		{
				if(other.collider.tag == "Pipe")
				{
					other.gameObject.transform.GetComponent<Rigidbody>().isKinematic = true;
					other.gameObject.transform.parent = gameObject.gameObject.transform;
					Debug.Break();

				}

		}




		void OnTriggerEnter(Collider other)
		{
			if(other.GetComponent<Collider>().tag == "Pipe")
		{
			Debug.Break();
		}
		}
}
