/*
 * Keeps the player's owned store items and finds them by a linear search on item_id. Add and
 * Remove treat consumables as counted stacks and all other items as single entries. StoreAssets
 * decides which ids are consumable.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class OwnedShopItemsList{
	
	public OwnedShopItemsList(OwnedShopItemsList other)
	{
		// This makes a new list holding the same item objects, so a change to an item shows in
		// both lists.
		ownedItems = new List<OwnedShopItem>(other.ownedItems);
	}
	
	public OwnedShopItemsList()
	{
		ownedItems = new List<OwnedShopItem>();
	}
	
	public List<OwnedShopItem> ownedItems{ get; set;}
	
	public void Print(){
		
		Debug.Log("kupione:");
		foreach(OwnedShopItem item in ownedItems)
		{
			if(item.isConsumable) {
				Debug.Log("consumable: " + item.item_id + ":" + item.quantity);
			}else{
				Debug.Log("non consumable: " + item.item_id);
			}
		}
		
	}
	
	public void Remove(String itemId) {
		OwnedShopItem owned = null;
		foreach(OwnedShopItem item in ownedItems){
			if( item.item_id == itemId ){
				owned = item;
				break;
			}
		}
		
		if(owned == null) {
			return;
		} 
		
		// Non-consumables are removed at once. Consumables lose one, and the entry goes when the
		// count reaches zero, so a count of 2 becomes 1 and the entry stays.
		if(!owned.isConsumable) {
			ownedItems.Remove(owned);
		} else {
			owned.quantity--;
			
			if(owned.quantity <= 0) {
				ownedItems.Remove(owned);		
			}
		}
	}
	
	public bool OwnsAtLeastOneItem()
	{
		if(ownedItems != null && ownedItems.Count > 0)
			return true;
		
		return false;
	}
	
	public bool Contains(String itemId){

		foreach(OwnedShopItem item in ownedItems){
			
			if(item.item_id == itemId)
				return true;
		}
		
		return false;
	}
	
		public int QuantityOf(String itemId){

		OwnedShopItem owned = null;
		foreach(OwnedShopItem item in ownedItems){
			if(item.item_id == itemId){
				owned = item;
				break;
			}
		}
		
		// Missing ids and non-consumables both give 0.
		if(owned == null || owned.isConsumable == false) {
			return 0;
		} 
		
		return owned.quantity;
	}
	
	public void Add(String itemId){
		bool consumable = false;
		
		int i = Array.IndexOf(StoreAssets.GetConsumableItems(), itemId );
		
		if( i > -1 ){
			consumable = true;
		} 
		
		// A non-consumable already owned is left as it is, so it is never listed twice.
		if( !consumable ){
			
			if( !Contains(itemId)) {
				OwnedShopItem item = new OwnedShopItem();
				item.item_id = itemId;
				item.isConsumable = false;
				
				if(ownedItems == null)
					ownedItems = new List<OwnedShopItem>();
					
				ownedItems.Add(item);
			
			}
		} else { /* consumable */
			if( !Contains(itemId)) {
				OwnedShopItem item = new OwnedShopItem();
				item.item_id = itemId;
				item.isConsumable = true;
				// The constructor starts quantity at 0, so a new consumable stack holds 1. A
				// repeat purchase increments the existing stack instead.
				item.quantity++;
				
				if(ownedItems == null)
					ownedItems = new List<OwnedShopItem>();
					
				ownedItems.Add(item);
				
			} else {
				
				OwnedShopItem item = null;
				
				foreach(OwnedShopItem itm in ownedItems){
					
					if(itm.item_id == itemId) {
						item = itm;
						break;
					}
				}
				
				item.quantity++;
				
			}
			
		}
		
		
	}
	
}
