/*
 * On Awake, when canSpawn is set, instantiates one of four excavator prefabs at spawnPoint, chosen
 * by the saved excavator value.
 */
using UnityEngine;

[System.Serializable]
public class spawnManager : MonoBehaviour {
	
	public GameObject excav1;
	public GameObject excav2;
	public GameObject excav3;
	public GameObject excav4;
	
	public GameObject spawnPoint;
	public bool canSpawn;
	

	public virtual void Awake () {
		
		if(canSpawn)
		{
			int excavatorNumber = PlayerPrefs.GetInt("excavator");
			// The shop saves 0 to 3, so adding one maps it to cases 1 to 4. A missing key reads as
			// 0 and spawns excav1, and any other value matches no case and spawns nothing.
			excavatorNumber ++;
		
			switch(excavatorNumber)
			{
			case 1: 
			Instantiate(excav1, spawnPoint.transform.position, spawnPoint.transform.rotation);

			break;
			
			case 2: 
			Instantiate(excav2, spawnPoint.transform.position, spawnPoint.transform.rotation);
			
			break;
			
			case 3: 
			Instantiate(excav3, spawnPoint.transform.position, spawnPoint.transform.rotation);
			break;
			
			case 4:
			Instantiate(excav4, spawnPoint.transform.position, spawnPoint.transform.rotation);
			break;
			
			}
			
		
			
		
		}
		
		
	
	}

	public virtual void spawnExcav(int other)
	{
		
	}
	
	
	public virtual void Update () {
	
	}
}
