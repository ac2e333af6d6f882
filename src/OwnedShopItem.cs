/*
 * One owned store item: its id, whether it is consumable, and how many are held.
 */
using System;

public class OwnedShopItem{
	
	public OwnedShopItem() {
		isConsumable = false;
		quantity = 0;
	}

	public String item_id{ get; set;}
	public bool isConsumable { get; set; }
	public int quantity { get; set; }
}
