/*
 * Singleton store component that survives scene loads and owns the list of purchased items. Awake
 * keeps the first instance, destroys any duplicates, and loads the list from Store.bin under
 * Application.persistentDataPath. The static methods forward to that instance, so they need Awake
 * to have run first. Prices, currencies, names and descriptions come from SmartIAP, and every
 * ownership change is saved back to the file at once.
 */
using UnityEngine;
using System;
using Polenter.Serialization;
using System.IO;

public class StoreAssets : MonoBehaviour {
	
	public const string DONATE1_ID = "donate1";
	public const string DONATE2_ID = "donate2";
	public const string DONATE3_ID = "donate3";
	public const string DONATE4_ID = "donate4";
	public const string DONATE5_ID = "donate5";
	public const string DONATE6_ID = "donate6";
	public const string DONATE7_ID = "donate7";
	public const string DONATE8_ID = "donate8";
	
	public static bool itemsLoaded = false;

	private OwnedShopItemsList ownedItems;

	private static StoreAssets instance = null;
	
	void Awake () {
		if(instance != null && instance != this){
			Destroy(gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(gameObject);
		
		ownedItems = new OwnedShopItemsList();
	
		Load();

	}
	
	public static string[] GetAllItems() {
		return new string[] {DONATE1_ID,DONATE2_ID,DONATE3_ID, DONATE4_ID, DONATE5_ID, DONATE6_ID, DONATE7_ID, DONATE8_ID};
	}
	
	public static string[] GetNonConsumableItems() {
		return new string[] {DONATE1_ID, DONATE2_ID, DONATE3_ID, DONATE4_ID, DONATE5_ID, DONATE6_ID, DONATE7_ID, DONATE8_ID};
	}
	
	/// <summary>
	/// The list is empty, so IsItemConsumable is false for every id and OwnedShopItemsList.Add
	/// treats each purchase as non-consumable.
	/// </summary>
	public static string[] GetConsumableItems() {
		return new string[] {};
	}
	
	public static bool IsItemConsumable(String item) {
		
		int i = Array.IndexOf(GetConsumableItems(), item );
		
		if( i > -1 ){
			return true;
		}
	
		return false;
		
	}

	public static string GetPriceString(string item_id)
	{
		return instance.GetPrice(item_id).ToString() + " " + instance.GetCurrency(item_id); 
	}
	
	private double GetPrice(string item_id)
	{
		double price = SmartIAP.Instance().GetItemPrice(item_id);
		// Rounds to two decimals using .NET's default midpoint-to-even rule, so 1.234 becomes
		// 1.23.
		price = Math.Round(price, 2);
		return price;
	}
	
	public static int QuantityOf(String itemId) {
		return instance.ownedItems.QuantityOf(itemId);
	}
	
	private string GetCurrency(string item_id)
	{
		SmartIAPItem item = SmartIAP.Instance().GetItemInfo(item_id);
		// Falls back to a dollar sign when SmartIAP has no info for the id.
		if(item == null)
			return "$";
		
		return item.currency;
	}
	
	public static string GetName(string item_id)
	{
		
		SmartIAPItem item = SmartIAP.Instance().GetItemInfo(item_id);
		if(item == null)
			return string.Empty;
		
		// Drops a fixed suffix from the store title.
		return item.title.Replace(" (Another Dream)", string.Empty);
	}
	
	public static string GetDescription(string item_id)
	{
		SmartIAPItem item = SmartIAP.Instance().GetItemInfo(item_id);
		if(item == null)
			return string.Empty;
		
		return item.description;
	}
	
	public static void OnMarketPurchase(string item)
	{
		instance.ownedItems.Add(item);
		
		instance.Save();
	}
	
	public static void SetItemOwned(string item, bool owned = true) {
		
		if( !owned) {
			instance.ownedItems.Remove(item);
		}else{
			// The check comes first, so marking an owned item again adds nothing.
			if( !instance.ownedItems.Contains(item) )
				instance.ownedItems.Add(item);
		}
		
		instance.Save();
	}
	
	public static bool IsItemOwned(string item)
	{
		return instance.ownedItems.Contains(item);
	}
	
	public static bool OwnsAtLeastOneItem()
	{
		return instance.ownedItems.OwnsAtLeastOneItem();
	}
	
	private void Save() {
		
		if(ownedItems == null)
			return;
		
		var serializer = new SharpSerializer(true);
		
		// FileMode.Create overwrites any earlier file with the full current list.
		FileStream strm = 
		File.Open(Application.persistentDataPath + "/Store.bin", FileMode.Create);
		
		serializer.Serialize(ownedItems, strm);
		strm.Close();
	}
	
	private void Load() {
		
		if (System.IO.File.Exists (Application.persistentDataPath +"/Store.bin")) {
				
			var serializer = new SharpSerializer(true);
			FileStream strm =
				File.Open(Application.persistentDataPath + "/Store.bin", FileMode.Open);
			OwnedShopItemsList _item = (OwnedShopItemsList) serializer.Deserialize(strm);
			strm.Close();
			
			// A null result keeps the empty list created in Awake. Otherwise the loaded items are
			// copied into a new list.
			if(_item == null)
				return;
			
			ownedItems = new OwnedShopItemsList(_item);
		}
	}
}
