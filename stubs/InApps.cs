// Stand-in for the billing service, on the scene object named InApps. It answers unpaid: nothing is
// bought and nothing is restored. Only a test's own call may set paid; then a purchase completes.
using System;
using UnityEngine;

public class InApps : MonoBehaviour
{
	public static InApps Instance;
	public event Action onPurchaseComplete;
	public bool paid;

	void Awake () => Instance = this;

	public void BuyWithString (string product)
	{
		Console.WriteLine ("Purchase of " + product + (paid ? " completed" : " not paid: nothing bought"));
		if (paid)
			onPurchaseComplete?.Invoke ();
	}

	public void Refresh () => Console.WriteLine ("Purchases refreshed: nothing to restore");
}
