// Stand-in for the publisher SDK's in-app store (SDK and billing not available here): placed in the
// start scene, it lists three non-consumables and answers unpaid: every purchase is refused, a
// restore finds nothing, and no purchase is ever stored. With STORE_OFFLINE=1 in the environment it
// stays uninitialised, as on a phone without network.
using System;
using UnityEngine;

public class DDDStoreManager : MonoBehaviour
{
	public static DDDStoreManager Instance { get; private set; }

	public bool inited;

	// [0] unlocks modes 2-3, [1] modes 4-5, [2] the bundle of both.
	public DDDItemBase[] nonconsumables = new DDDItemBase[]
	{
		new DDDItemBase("modes_2_3", "$0.99"),
		new DDDItemBase("modes_4_5", "$0.99"),
		new DDDItemBase("modes_bundle", "$1.49"),
	};

	void Awake()
	{
		Instance = this;
		DontDestroyOnLoad(gameObject);
		inited = Environment.GetEnvironmentVariable("STORE_OFFLINE") != "1";
	}

	public DDDItemBase FindItemByID(string id)
	{
		foreach (DDDItemBase item in nonconsumables)
		{
			if (item.id == id)
				return item;
		}
		return null;
	}

	public void BuyItem(DDDItemBase item, Action<DDDItemBase> onDone, Action<DDDItemBase> onFailure)
	{
		Console.WriteLine("Store: purchase of " + (item != null ? item.id : "nothing") + " refused");
		if (onFailure != null)
			onFailure(item);
	}

	public void Restore()
	{
		Console.WriteLine("Store: restore found no purchases");
	}
}
