/*
 * Drives an excavator shop screen where the index i, moved by keys or the left and right handlers
 * within 0 to 3, picks the camera point, price label and which buttons show. Coins and unlock
 * flags are loaded from PlayerPrefs at start and written back when a purchase succeeds. The done
 * handler saves i as the chosen excavator and returns to scene 0.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class levelSelectManager : MonoBehaviour {
	
	public Transform[] camPoints;
	public Transform[] excavatorLink;

	public int i;

	public int excavatorCost;

	
	public GameObject doneButton;
	public GameObject buyButton;

	public int[] cost;

	public GameObject costText11;
	public GameObject costText22;
	
	public tk2dTextMesh costText;

	public int availableCoins;
	public tk2dTextMesh availableCoinsText;

	public GameObject notEnoughMoney;

	public int[] excavUnlocked;
	

	public virtual void Start () {
		
		availableCoins = PlayerPrefs.GetInt("gameMoneyTest1");
		availableCoinsText.text = availableCoins.ToString() + "$";
		
		// Only slots 1 to 3 are loaded from PlayerPrefs, and slot 0 keeps the value set on the
		// component; these key names match what buyBtn writes.
		excavUnlocked[1] = PlayerPrefs.GetInt("excav11");
		excavUnlocked[2] = PlayerPrefs.GetInt("excav22");
		excavUnlocked[3] = PlayerPrefs.GetInt("excav33");
		
	
	}
	
	public virtual void Update () {

			if (Input.GetKeyDown("escape"))
		backBtn();
		
		
		camUpdate();
		simpleRotate();
		
		
		if(Input.GetKeyDown(KeyCode.C))
		{
		// Adds coins only in memory, so they are stored only if a later purchase saves the
		// balance.
		availableCoins +=100;
		availableCoinsText.text = availableCoins.ToString() + "$";
		}
		
		if(i == 0) 
costText.text = "0$";
		if(i == 1)
costText.text = "150$";
		if(i == 2)
costText.text = "350$";
		if(i == 3)
costText.text = "750$";
		
		Debug.Log(excavUnlocked[i]);
		Debug.Log(i);
		
		// This runs every frame, so a purchase in buyBtn switches the buy controls to the done
		// button on the next frame.
		if(excavUnlocked[i] == 1)
		{
		doneButton.SetActive(true);
		buyButton.SetActive(false);
		costText11.SetActive(false);
		costText22.SetActive(false);
		}
		else
		{
		doneButton.SetActive(false);
		buyButton.SetActive(true);
		costText11.SetActive(true);
		costText22.SetActive(true);
		}
		
		
		
		if(Input.GetKeyDown("a") && i >0 )
		i--;
		
		if(Input.GetKeyDown("s") && i < 3)
		i++;
		
		
	
	}
	
	public virtual void buyBtn()
	{
		
		if(availableCoins >= cost[i])
		{
		availableCoins-=cost[i];
		PlayerPrefs.SetInt("gameMoneyTest1", availableCoins);
		excavUnlocked[i] = 1;
		// The key repeats the index, e.g. i = 2 gives excav22, the same key Start reads.
		PlayerPrefs.SetInt("excav"+i.ToString()+i.ToString(), 1);
		availableCoinsText.text = availableCoins.ToString()+"$";
		
		}
		else
		{
		notEnoughMoney.SetActive(true);
		}
		
		
	}

	public virtual void notEnoughMoneyOK()
	{
		notEnoughMoney.SetActive(false);
	}
	
	/// <summary>
	/// Stores i as 0 to 3 under the excavator key, which spawnManager reads, then loads scene 0
	/// after one second.
	/// </summary>
	public virtual IEnumerator doneBtn()
	{
		print(i);
		PlayerPrefs.SetInt("excavator", i);
		yield return new WaitForSeconds(1);
		Application.LoadLevel(0);
	}
	
	public virtual void backBtn()
	{
		Application.LoadLevel(0);
	}
	
	public virtual void selectExcavator(string other)
	{
		
	}

	public virtual void moveLeft()
	{
		if(i > 0)
		i--;
		
		
	}
	
	public virtual void moveRight()
	{
		
		if(i < 3)
		i++;
	}
	
	public virtual void camUpdate()
	{
		// Moves at most 100 units per second toward camPoints[i], so a change of i glides the
		// camera over several frames.
		transform.position = Vector3.MoveTowards(transform.position, camPoints[i].position, 100 * Time.deltaTime);
		
	}
	
	public virtual void simpleRotate()
	{
		
		excavatorLink[0].Rotate(Vector3.up * Time.deltaTime * 10);
		excavatorLink[1].Rotate(Vector3.up * Time.deltaTime * 10);
		excavatorLink[2].Rotate(Vector3.up * Time.deltaTime * 10);
		excavatorLink[3].Rotate(Vector3.up * Time.deltaTime * 10);
	
	}
	
	
}
