using UnityEngine;

public class CowrieMaterialScript : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	/// <summary>
	/// Reapplies the shop's current material on every enable, so a new skin shows on the next
	/// throw.
	/// </summary>
	void OnEnable ()
	{
		
		GetComponent<MeshRenderer>().sharedMaterial= IstoShopManager.Instance.GetCurrentCowrieMaterial;
	}
}
