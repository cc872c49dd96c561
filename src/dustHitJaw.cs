/*
 * Stops this particle emitter once it is more than 50 units from the object tagged joint3, then
 * destroys its object ten seconds later.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class dustHitJaw : MonoBehaviour {
	
	public GameObject joint3;
	public bool runOnce;

	public ParticleSystem part;
	

	public virtual void Start () {
		joint3 = GameObject.FindGameObjectWithTag("joint3");
	
	}
	
	// Update is called once per frame
	public virtual void Update () {
	
	if(Vector3.Distance(transform.position, joint3.transform.position) > 50)
		{
// runOnce keeps Update from starting the coroutine again on every frame while the distance stays
// above 50.
if(!runOnce)
{
		StartCoroutine(waitTime());
			runOnce = true;
}
		}
	}

	public virtual IEnumerator waitTime()
	{
		
		GetComponent<EllipsoidParticleEmitter>().emit = false;
		
		yield return new WaitForSeconds(10);
		
		 Destroy(gameObject);
	}
}
