using UnityEngine;

/// <summary>
/// Donation store of the scene "ShopScene": lists StoreAssets' items with name, description and
/// price. A buy asks the billing plugin and is kept only when it reports a purchase. Back returns
/// to the scene that opened the store.
/// </summary>
public class ShopSceneManager : MonoBehaviour
{
	void OnGUI()
	{
		string[] items = StoreAssets.GetAllItems();
		
		for(int i = 0; i < items.Length; i++)
		{
			GUI.Label(new Rect(20, 20 + i * 100, 400, 40), StoreAssets.GetName(items[i]) + " " + StoreAssets.GetPriceString(items[i]));
			GUI.Label(new Rect(20, 60 + i * 100, 400, 40), StoreAssets.GetDescription(items[i]));
			
			if(GUI.Button(new Rect(440, 20 + i * 100, 180, 80), "Buy " + items[i]))
			{
				Buy(items[i]);
			}
		}
		
		if(GUI.Button(new Rect(20, 860, 200, 80), "Back"))
		{
			Application.LoadLevel(PlayerStatInfo.sceneBeforeDonateScene);
		}
	}
	
	private void Buy(string item)
	{
		SmartIAP.Instance().Purchase(item, delegate(bool purchased) {
			if(purchased)
			{
				StoreAssets.OnMarketPurchase(item);
			}
		});
	}
}
