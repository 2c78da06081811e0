/*
 * Stand-in for the OUYA store (a billing service, not rebuilt): it lists the products that the
 * scene hands it and records purchase attempts, but completes none, so the game stays unpaid.
 */
using System.Collections.Generic;
using UnityEngine;

public class OuyaGameObject : MonoBehaviour
{
	public List<OuyaSDK.Product> products = new List<OuyaSDK.Product>();
	public bool haveInternetConnection = true;
	public List<string> purchaseAttempts = new List<string>();
	bool purchased;

	static OuyaGameObject m_instance;

	public static OuyaGameObject Singleton
	{
		get
		{
			if (null == m_instance)
			{
				GameObject go = GameObject.Find("OuyaGameObject");
				if (go) m_instance = go.GetComponent<OuyaGameObject>();
			}
			return m_instance;
		}
	}

	public List<OuyaSDK.Product> ProductList() { return new List<OuyaSDK.Product>(products); }

	public void AttemptGamePurchase(string identifier)
	{
		purchaseAttempts.Add(identifier);
		Debug.Log("Purchase of '" + identifier + "' not completed: the store stand-in sells nothing");
	}

	public bool FullGamePurchased() { return purchased; }
}
