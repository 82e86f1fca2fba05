using UnityEngine;
using Soomla.Store;

/// <summary>
/// One row of the in-app store list: the item's name and price in its text meshes, and a buy button
/// (message buyItem) that starts the purchase.
/// </summary>
public class IAPStoreItem : MonoBehaviour
{
	public tk2dTextMesh nameText;
	public tk2dTextMesh priceText;
	PurchasableVirtualItem item;

	public void viewForVirtualGood(VirtualGood good)
	{
		show(good);
	}

	public void viewForCurrencyPack(VirtualCurrencyPack pack)
	{
		show(pack);
	}

	// Market items show their market price; items bought with coins or THC show their description,
	// which states that price (the language file's ".desc" texts).
	void show(PurchasableVirtualItem pvi)
	{
		item = pvi;
		nameText.text = pvi.Name;
		PurchaseWithMarket market = pvi.PurchaseType as PurchaseWithMarket;
		priceText.text = market != null ? market.MarketItem.MarketPriceAndCurrency : pvi.Description;
	}

	public void buyItem()
	{
		try
		{
			item.Buy("Test");
		}
		catch (InsufficientFundsException)
		{
			AdvertisementPopUp.instance.showDialog(AdvertisementTypes.NotEnoughCoinsForUpgrade);
		}
	}
}
