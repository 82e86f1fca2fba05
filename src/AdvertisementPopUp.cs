/*
 * Shows a modal offer popup for in-app purchase bundles, store redirects and a rate prompt, and
 * handles its two buttons. A caller passes either a store item, whose product ID is mapped to an
 * AdvertisementTypes value, or that value directly. showDialog clears the previous character and
 * item prefabs, fills the localized texts, spawns new prefabs from Resources, writes the store
 * price into the cost prefab and logs a GameAnalytics event. The chosen type is kept in adType, so
 * LeftButtonPressed and RightButtonPressed act on whatever offer was shown last. The first of
 * those two handlers closes the offer and may start a level, while the second buys the pack or
 * opens another screen.
 */
using UnityEngine;
using SmartLocalization;
using GameAnalyticsSDK;

public class AdvertisementPopUp : MonoBehaviour
{
	/// <summary>
	/// Root of the popup, switched on by showDialog and off by hideDialog or by most button cases.
	/// Its active state is the only thing that shows or hides the popup.
	/// </summary>
	public GameObject panelParent;
	/// <summary>
	/// Container for the spawned character prefab. showDialog destroys its old children before
	/// adding a new one.
	/// </summary>
	public GameObject characterParent;
	/// <summary>
	/// Title, description and both button labels are overwritten on every showDialog call with
	/// LanguageManager values looked up by key. A missing branch leaves the previous offer's text
	/// in place.
	/// </summary>
	public tk2dTextMesh titleText;
	public tk2dTextMesh descriptionText;
	public tk2dTextMesh buttonLeft;
	public tk2dTextMesh buttonRight;
	/// <summary>
	/// Three slots for item prefabs. Each is emptied on every show. The third slot normally holds a
	/// cost prefab whose text mesh receives the market price.
	/// </summary>
	public GameObject item1Parent;
	public GameObject item2Parent;
	public GameObject item3Parent;
	/// <summary>
	/// Dimming backdrop. It is tinted translucent black on each show and red only for OutOfLives.
	/// </summary>
	public tk2dSprite backgroundSprite;

	/// <summary>
	/// Set in Start, so it stays null until this component's Start has run, and callers that use it
	/// earlier get nothing.
	/// </summary>
	public static AdvertisementPopUp instance;
	/// <summary>
	/// Offer type of the last showDialog call. The button handlers switch on it, so it must be set
	/// before either button can be pressed.
	/// </summary>
	AdvertisementTypes adType;

	// Use this for initialization
	void Start ()
	{
		// Hides the panel first, so the popup starts closed until some caller asks for an offer.
		hideDialog();
		instance = this;
	}
	
	// Update is called once per frame
	void Update ()
	{	
	}

	/// <summary>
	/// Maps a store item's product ID onto an offer type and shows that offer. More than one enum
	/// value (RateMe, OutOfLives, GetModo and others) has no ID here and is reached only through
	/// the overload that takes the type.
	/// </summary>
	public void showDialog(Soomla.Store.PurchasableVirtualItem toDisplay)
	{
		// An ID that matches no case falls through the switch, and nothing is shown or logged.
		switch(toDisplay.ID)
		{
		case "com.caldafen.iap.life_discount_pack":
			showDialog(AdvertisementTypes.LifeDiscountPack);
			break;
		case "com.caldafen.iap.thc_story_pack":
			showDialog(AdvertisementTypes.THCStoryPack);
			break;
		case "com.caldafen.iap.thc_runner_pack":
			showDialog(AdvertisementTypes.THCRunnerPack);
			break;
		case "com.caldafen.iap.thc_story_pack2":
			showDialog(AdvertisementTypes.THCStoryPack50pc);
			break;
		case "com.caldafen.iap.thc_runner_pack2":
			showDialog(AdvertisementTypes.THCRunnerPack50pc);
			break;
		case "com.caldafen.iap.thc_story_pack3":
			showDialog(AdvertisementTypes.THCStoryPack25pc);
			break;
		case "com.caldafen.iap.thc_runner_pack3":
			showDialog(AdvertisementTypes.THCRunnerPack25pc);
			break;
		case "com.caldafen.iap.thc_sale_100":
			showDialog(AdvertisementTypes.THCSale);
			break;
		case "com.caldafen.iap.bonus_thc_150":
			showDialog(AdvertisementTypes.BonusTHCPack);
			break;
		case "com.caldafen.iap.big_bonus_thc_150":
			showDialog(AdvertisementTypes.BigBonusTHC);
			break;
		case "com.caldafen.iap.all_upgrades_pack":
			showDialog(AdvertisementTypes.AllUpgradesPack);
			break;
		case "com.caldafen.iap.champions_pack":
			showDialog(AdvertisementTypes.ChampionsPack);
			break;
		case "com.caldafen.iap.coin_doubler":
			showDialog(AdvertisementTypes.COINDOUBLER);
			break;
		case "com.caldafen.iap.low_thc_high_coins":
			showDialog(AdvertisementTypes.LowTHCHighCoin);
			break;
		}
	}
	
	/// <summary>
	/// Rebuilds the whole popup for one offer type. It clears old prefabs, picks texts, a
	/// character, up to three item prefabs, a market item and an analytics name, then activates the
	/// panel and spawns the prefabs.
	/// </summary>
	public void showDialog(AdvertisementTypes adType)
	{
		// Stored before anything else so that later button presses react to this offer.
		this.adType = adType;
		// Alpha 149/255 is about 0.58. It is reset on every call because the OutOfLives branch
		// turns the backdrop red, and without this line later offers would stay red.
		backgroundSprite.color = new Color(0,0,0,149f/255f);
		//delete old object
		for (int i = 0; i < item1Parent.transform.childCount; i++)
		{
			Destroy(item1Parent.transform.GetChild(i).gameObject);
		}
		//delete old object
		for (int i = 0; i < item2Parent.transform.childCount; i++)
		{
			Destroy(item2Parent.transform.GetChild(i).gameObject);
		}
		//delete old object
		for (int i = 0; i < item3Parent.transform.childCount; i++)
		{
			Destroy(item3Parent.transform.GetChild(i).gameObject);
		}
		//delete old object
		for (int i = 0; i < characterParent.transform.childCount; i++)
		{
			Destroy(characterParent.transform.GetChild(i).gameObject);
		}

		//show character
		string character = "Modo1";
		string item1 = string.Empty;
		string item2 = string.Empty;
		string item3 = string.Empty;
		// Stays null for offers that are not sold through the market, which keeps the cost
		// prefab's own text.
		Soomla.Store.MarketItem marketItem = null;
		string analyticsItemName = string.Empty;

		// Each case sets the localized keys, a character prefab name and item prefab names that
		// Resources.Load must find, plus the analytics label. Paid packs also look up their market
		// item by product ID.
		switch (adType)
		{
		case AdvertisementTypes.RateMe:
			titleText.text = LanguageManager.Instance.GetTextValue("advertisement.RateMeTitle");
			descriptionText.text = LanguageManager.Instance.GetTextValue("advertisement.RateMeDesc");
			buttonLeft.text = LanguageManager.Instance.GetTextValue("advertisement.notnow");
			buttonRight.text = LanguageManager.Instance.GetTextValue("advertisement.YesNow");
			character = "Throttle2Rev";
			// RateMe puts a non-price prefab in the third slot, so the price step below does not
			// touch it.
			item3 = "RateMe";
			analyticsItemName = "RateMe";

			break;
		case AdvertisementTypes.OutOfLives:
			titleText.text = LanguageManager.Instance.GetTextValue("advertisement.OutOfLivesTitle");
			descriptionText.text = LanguageManager.Instance.GetTextValue("advertisement.OutOfLivesDescription");
			buttonLeft.text = LanguageManager.Instance.GetTextValue("advertisement.roger");
			buttonRight.text = LanguageManager.Instance.GetTextValue("advertisement.OutOfLivesbuttonright");
			item2 = string.Empty;
			item3 = string.Empty;
			character = "Modo1PlayEndless";
			// Overrides the black backdrop set at the top for this offer only.
			backgroundSprite.color = new Color(1,0,0,149f/255f);
			analyticsItemName=  "OutOfLives";
			
			break;
		case AdvertisementTypes.NotEnoughCoinsForUpgrade:
			titleText.text = LanguageManager.Instance.GetTextValue("advertisement.NotEnoughCoinsForUpgradeTitle");
			descriptionText.text = LanguageManager.Instance.GetTextValue("advertisement.NotEnoughCoinsForUpgradeDescription");
			buttonLeft.text = LanguageManager.Instance.GetTextValue("advertisement.NotEnoughCoinsForUpgradeLoudClear");
			buttonRight.text = LanguageManager.Instance.GetTextValue("advertisement.NotEnoughCoinsbuttonright");
			character = "Modo2";
			analyticsItemName = "OutOfCoins";
			break;
		case AdvertisementTypes.LifeDiscountPack:
			// Some cases re-enable the title object. The other cases leave its active state as it
			// already was.
			titleText.gameObject.SetActive(true);
			titleText.text = LanguageManager.Instance.GetTextValue("advertisement.LifeDiscountPackTitle");
			descriptionText.text = LanguageManager.Instance.GetTextValue("advertisement.LifeDiscountPackeDescription");
			buttonLeft.text = LanguageManager.Instance.GetTextValue("advertisement.LifeDiscountPacNodice");
			buttonRight.text = LanguageManager.Instance.GetTextValue("advertisement.LifeDiscountPackbuttonright");
			character = "Modo2";
			item1 = "5Lives";
			item2 = string.Empty;
			// This pack shows a fixed cost prefab instead of CostMoney and sets no market item, so
			// no store price is written into it.
			item3 = "Cost8THC";
			analyticsItemName = "LifeDiscountPack";
			break;
		case AdvertisementTypes.THCStoryPack:
			titleText.gameObject.SetActive(true);
			titleText.text = LanguageManager.Instance.GetTextValue("advertisement.THCStoryPackTitle");
			descriptionText.text = LanguageManager.Instance.GetTextValue("advertisement.THCStoryPackDescription");
			buttonLeft.text = LanguageManager.Instance.GetTextValue("advertisement.THCStoryPackPass");
			buttonRight.text = LanguageManager.Instance.GetTextValue("advertisement.THCStoryPackbuttonright");
			character = "Throttle2Rev";
			item1 = "12THC1500Coins";
			item2 = string.Empty;
			item3 = "CostMoney";
			analyticsItemName = "BikerRepairKit";
			// The cast assumes the item is bought with real money. Its MarketItem supplies the
			// localized price string shown later in the CostMoney prefab.
			marketItem = ((Soomla.Store.PurchaseWithMarket)(Soomla.Store.StoreInfo.GetPurchasableItemWithProductId("com.caldafen.iap.thc_story_pack").PurchaseType)).MarketItem;
			break;
		case AdvertisementTypes.THCRunnerPack:
			titleText.text = LanguageManager.Instance.GetTextValue("advertisement.THCRunnerPackTitle");
			descriptionText.text = LanguageManager.Instance.GetTextValue("advertisement.THCRunnerPackDescription");
			buttonLeft.text = LanguageManager.Instance.GetTextValue("advertisement.THCStoryPackPass");
			buttonRight.text = LanguageManager.Instance.GetTextValue("advertisement.THCRunnerPackButtonRight");
			character = "Throttle2Rev";
			item1 = "16THC500Coins";
			item2 = string.Empty;
			item3 = "CostMoney";
			analyticsItemName = "RushinRunners";
			marketItem = ((Soomla.Store.PurchaseWithMarket)(Soomla.Store.StoreInfo.GetPurchasableItemWithProductId("com.caldafen.iap.thc_runner_pack").PurchaseType)).MarketItem;
			break;
		case AdvertisementTypes.THCStoryPack50pc:
			titleText.gameObject.SetActive(true);
			titleText.text = LanguageManager.Instance.GetTextValue("advertisement.THCStoryPackTitle");
			descriptionText.text = LanguageManager.Instance.GetTextValue("advertisement.THCStoryPackDescription");
			buttonLeft.text = LanguageManager.Instance.GetTextValue("advertisement.THCStoryPackPass");
			buttonRight.text = LanguageManager.Instance.GetTextValue("advertisement.THCStoryPackbuttonright");
			character = "Vinnie1_ad";
			item1 = "12THC1500Coins";
			item2 = string.Empty;
			item3 = "CostMoney";
			// The 50% and 25% story sales both log as BikerRepairKitSale, so analytics cannot tell
			// them apart.
			analyticsItemName = "BikerRepairKitSale";
			marketItem = ((Soomla.Store.PurchaseWithMarket)(Soomla.Store.StoreInfo.GetPurchasableItemWithProductId("com.caldafen.iap.thc_story_pack2").PurchaseType)).MarketItem;
			break;
		case AdvertisementTypes.THCRunnerPack50pc:
			titleText.text = LanguageManager.Instance.GetTextValue("advertisement.THCRunnerPackTitle");
			descriptionText.text = LanguageManager.Instance.GetTextValue("advertisement.THCRunnerPackDescription");
			buttonLeft.text = LanguageManager.Instance.GetTextValue("advertisement.THCStoryPackPass");
			buttonRight.text = LanguageManager.Instance.GetTextValue("advertisement.THCRunnerPackButtonRight");
			character = "Vinnie1_ad";
			item1 = "16THC500Coins";
			item2 = string.Empty;
			item3 = "CostMoney";
			analyticsItemName = "RushinRunnersSale";
			marketItem = ((Soomla.Store.PurchaseWithMarket)(Soomla.Store.StoreInfo.GetPurchasableItemWithProductId("com.caldafen.iap.thc_runner_pack2").PurchaseType)).MarketItem;
			break;
		case AdvertisementTypes.THCStoryPack25pc:
			titleText.gameObject.SetActive(true);
			titleText.text = LanguageManager.Instance.GetTextValue("advertisement.THCStoryPackTitle");
			descriptionText.text = LanguageManager.Instance.GetTextValue("advertisement.THCStoryPackDescription");
			buttonLeft.text = LanguageManager.Instance.GetTextValue("advertisement.THCStoryPackPass");
			buttonRight.text = LanguageManager.Instance.GetTextValue("advertisement.THCStoryPackbuttonright");
			character = "Vinnie1_ad";
			item1 = "12THC1500Coins";
			item2 = string.Empty;
			item3 = "CostMoney";
			analyticsItemName = "BikerRepairKitSale";
			marketItem = ((Soomla.Store.PurchaseWithMarket)(Soomla.Store.StoreInfo.GetPurchasableItemWithProductId("com.caldafen.iap.thc_story_pack3").PurchaseType)).MarketItem;
			break;
		case AdvertisementTypes.THCRunnerPack25pc:
			titleText.text = LanguageManager.Instance.GetTextValue("advertisement.THCRunnerPackTitle");
			descriptionText.text = LanguageManager.Instance.GetTextValue("advertisement.THCRunnerPackDescription");
			buttonLeft.text = LanguageManager.Instance.GetTextValue("advertisement.THCStoryPackPass");
			buttonRight.text = LanguageManager.Instance.GetTextValue("advertisement.THCRunnerPackButtonRight");
			character = "Throttle2Rev";
			item1 = "16THC500Coins";
			item2 = string.Empty;
			item3 = "CostMoney";
			analyticsItemName = "RushinRunnersSale";
			marketItem = ((Soomla.Store.PurchaseWithMarket)(Soomla.Store.StoreInfo.GetPurchasableItemWithProductId("com.caldafen.iap.thc_runner_pack3").PurchaseType)).MarketItem;
			break;
		case AdvertisementTypes.THCSale:
			titleText.gameObject.SetActive(true);
			titleText.text = LanguageManager.Instance.GetTextValue("advertisement.THCSalePackTitle");
			descriptionText.text = LanguageManager.Instance.GetTextValue("advertisement.THCSalePackDescription");
			buttonLeft.text = LanguageManager.Instance.GetTextValue("advertisement.THCSalePackNope");
			buttonRight.text = LanguageManager.Instance.GetTextValue("advertisement.THCSalePackButtonRight");
			character = "Throttle2Rev";
			item1 = "100THC";
			item2 = string.Empty;
			item3 = "CostMoney";
			analyticsItemName = "FlashSale";
			marketItem = ((Soomla.Store.PurchaseWithMarket)(Soomla.Store.StoreInfo.GetPurchasableItemWithProductId("com.caldafen.iap.thc_sale_100").PurchaseType)).MarketItem;
			break;
		// No items and no market item. Only texts and the character appear, and the right button
		// only logs an event for this type.
		case AdvertisementTypes.THC75pc:
			titleText.gameObject.SetActive(true);
			titleText.text = LanguageManager.Instance.GetTextValue("advertisement.THC75pcTitle");
			descriptionText.text = LanguageManager.Instance.GetTextValue("advertisement.THC75pcDescription");
			buttonLeft.text = LanguageManager.Instance.GetTextValue("advertisement.THCStoryPackPass");
			buttonRight.text = LanguageManager.Instance.GetTextValue("advertisement.THC75pcPackButtonRight");
			character = "Throttle2Rev";
			analyticsItemName = "THC75pc";
			break;
		case AdvertisementTypes.LowTHCHighCoin:
			titleText.gameObject.SetActive(true);
			titleText.text = LanguageManager.Instance.GetTextValue("advertisement.LowTHCHighCoinTitle");
			descriptionText.text = LanguageManager.Instance.GetTextValue("advertisement.LowTHCHighCoinDescription");
			buttonLeft.text = LanguageManager.Instance.GetTextValue("advertisement.LowTHCHighCoinButtonLeft");
			buttonRight.text = LanguageManager.Instance.GetTextValue("advertisement.LowTHCHighCoinButtonRight");
			character = "Modo2";
			item1 = "4THC2000Coins";
			item2 = string.Empty;
			item3 = "CostMoney";
			analyticsItemName = "MoneyforNothing";
			marketItem = ((Soomla.Store.PurchaseWithMarket)(Soomla.Store.StoreInfo.GetPurchasableItemWithProductId("com.caldafen.iap.low_thc_high_coins").PurchaseType)).MarketItem;
			break;
		case AdvertisementTypes.BonusTHCPack:
			titleText.text = LanguageManager.Instance.GetTextValue("advertisement.BonusTHCPackTitle");
			descriptionText.text = LanguageManager.Instance.GetTextValue("advertisement.BonusTHCPackDescription");
			buttonLeft.text = LanguageManager.Instance.GetTextValue("advertisement.BonusTHCPackButtonLeft");
			buttonRight.text = LanguageManager.Instance.GetTextValue("advertisement.BonusTHCPackButtonRight");
			character = "Modo2";
			item1 = "200THC";
			item2 = string.Empty;
			item3 = "CostMoney";
			analyticsItemName = "LuckyDuckBundle";
			marketItem = ((Soomla.Store.PurchaseWithMarket)(Soomla.Store.StoreInfo.GetPurchasableItemWithProductId("com.caldafen.iap.bonus_thc_150").PurchaseType)).MarketItem;
			break;
		case AdvertisementTypes.BigBonusTHC:
			titleText.text = LanguageManager.Instance.GetTextValue("advertisement.BigBonusTHCTitle");
			descriptionText.text = LanguageManager.Instance.GetTextValue("advertisement.BigBonusTHCDescription");
			buttonLeft.text = LanguageManager.Instance.GetTextValue("advertisement.BigBonusTHCButtonLeft");
			buttonRight.text = LanguageManager.Instance.GetTextValue("advertisement.BigBonusTHCButtonRight");
			character = "Modo2";
			item1 = "250THC5000coins";
			item2 = string.Empty;
			item3 = "CostMoney";
			analyticsItemName = "TGIBFORPBundle";
			marketItem = ((Soomla.Store.PurchaseWithMarket)(Soomla.Store.StoreInfo.GetPurchasableItemWithProductId("com.caldafen.iap.big_bonus_thc_150").PurchaseType)).MarketItem;
			break;
		case AdvertisementTypes.AllUpgradesPack:
			titleText.text = LanguageManager.Instance.GetTextValue("advertisement.AllUpgradesPackTitle");
			descriptionText.text = LanguageManager.Instance.GetTextValue("advertisement.AllUpgradesPackDescription");
			buttonLeft.text = LanguageManager.Instance.GetTextValue("advertisement.AllUpgradesPackButtonLeft");
			buttonRight.text = LanguageManager.Instance.GetTextValue("advertisement.AllUpgradesPackButtonRight");
			character = "Modo2";
			// The only offer that fills the middle slot, with a second reward prefab.
			item1 = "coinDoublerNoAds";
			item2 = "20000coins";
			item3 = "CostMoney";
			analyticsItemName = "Pimpinpack";
			marketItem = ((Soomla.Store.PurchaseWithMarket)(Soomla.Store.StoreInfo.GetPurchasableItemWithProductId("com.caldafen.iap.all_upgrades_pack").PurchaseType)).MarketItem;
			break;
		// GetModo and GetVinnie spawn no items. Their right button opens the store on that
		// character.
		case AdvertisementTypes.GetModo:
			titleText.text = LanguageManager.Instance.GetTextValue("advertisement.GetModoTitle");
			descriptionText.text = LanguageManager.Instance.GetTextValue("advertisement.GetModoDescription");
			buttonLeft.text = LanguageManager.Instance.GetTextValue("advertisement.GetModoButtonLeft");
			buttonRight.text = LanguageManager.Instance.GetTextValue("advertisement.GetModoButtonRight");
			character = "Modo2";
			analyticsItemName = "getModo";
			break;
		case AdvertisementTypes.GetVinnie:
			titleText.text = LanguageManager.Instance.GetTextValue("advertisement.GetVinnieTitle");
			descriptionText.text = LanguageManager.Instance.GetTextValue("advertisement.GetVinnieDescription");
			buttonLeft.text = LanguageManager.Instance.GetTextValue("advertisement.GetVinnieButtonLeft");
			buttonRight.text = LanguageManager.Instance.GetTextValue("advertisement.GetModoButtonRight");
			character = "Vinnie1_ad";
			analyticsItemName = "getVinnie";
			break;
		case AdvertisementTypes.ChampionsPack:
			titleText.text = LanguageManager.Instance.GetTextValue("advertisement.ChampionsPackTitle");
			descriptionText.text = LanguageManager.Instance.GetTextValue("advertisement.ChampionsPackDescription");
			buttonLeft.text = LanguageManager.Instance.GetTextValue("advertisement.ChampionsPackButtonLeft");
			buttonRight.text = LanguageManager.Instance.GetTextValue("advertisement.ChampionsPackButtonRight");
			character = "Vinnie1_ad";
			item1 = "1000THC10000coins";
			item2 = string.Empty;
			item3 = "CostMoney";
			analyticsItemName = "TripleBBundle";
			marketItem = ((Soomla.Store.PurchaseWithMarket)(Soomla.Store.StoreInfo.GetPurchasableItemWithProductId("com.caldafen.iap.champions_pack").PurchaseType)).MarketItem;
			break;
		case AdvertisementTypes.COINDOUBLER:
			titleText.text = LanguageManager.Instance.GetTextValue("advertisement.THCRunnerPackTitle");
			descriptionText.text = LanguageManager.Instance.GetTextValue("advertisement.COINDOUBLERDescription");
			buttonLeft.text = LanguageManager.Instance.GetTextValue("advertisement.THCStoryPackPass");
			buttonRight.text = LanguageManager.Instance.GetTextValue("advertisement.THCRunnerPackButtonRight");
			character = "Vinnie1_ad";
			item1 = "COINDOUBLER";
			item2 = string.Empty;
			item3 = "CostMoney";
			analyticsItemName = "CoinDoubler";
			marketItem = ((Soomla.Store.PurchaseWithMarket)(Soomla.Store.StoreInfo.GetPurchasableItemWithProductId("com.caldafen.iap.coin_doubler").PurchaseType)).MarketItem;
			break;
		}
		// Logged when the popup is built, before the panel is shown. The label is the per-case
		// analytics name, not the enum name.
		GameAnalytics.NewDesignEvent("MainMenu:OfferShown:" + analyticsItemName);
		
		// The panel is activated before the prefabs are parented under it.
		panelParent.SetActive(true);

		// Resource paths are the names chosen in the switch, for example "Throttle2Rev" for
		// RateMe.
		GameObject characterObject = Instantiate(Resources.Load(character,typeof(GameObject))) as GameObject;
		
		// Assigning transform.parent keeps the world transform, which would change the local
		// values. Saving and restoring them keeps the prefab's own local layout relative to the
		// new parent.
		Vector3 tempLocalScale = characterObject.transform.localScale;
		Vector3 tempLocalPos = characterObject.transform.localPosition;
		
		characterObject.transform.parent = characterParent.transform;
		characterObject.transform.localScale = tempLocalScale;
		characterObject.transform.localPosition = tempLocalPos;

		if(item1 != string.Empty)
		{
			GameObject item1Object = Instantiate(Resources.Load(item1,typeof(GameObject))) as GameObject;
			
			tempLocalScale = item1Object.transform.localScale;
			tempLocalPos = item1Object.transform.localPosition;
			
			item1Object.transform.parent = item1Parent.transform;
			// Items are shrunk to 60% of their prefab scale. For example, a prefab at (1,1,1) ends
			// up at (0.6,0.6,0.6), while the character keeps its scale.
			item1Object.transform.localScale = tempLocalScale*0.6f;
			item1Object.transform.localPosition = tempLocalPos;
		}

		if(item2 != string.Empty)
		{
			GameObject item2Object = Instantiate(Resources.Load(item2,typeof(GameObject))) as GameObject;
			
			tempLocalScale = item2Object.transform.localScale;
			tempLocalPos = item2Object.transform.localPosition;
			
			item2Object.transform.parent = item2Parent.transform;
			item2Object.transform.localScale = tempLocalScale*0.6f;
			item2Object.transform.localPosition = tempLocalPos;
		}

		if(item3 != string.Empty)
		{
			GameObject item3Object = Instantiate(Resources.Load(item3,typeof(GameObject))) as GameObject;
			
			tempLocalScale = item3Object.transform.localScale;
			tempLocalPos = item3Object.transform.localPosition;
			
			item3Object.transform.parent = item3Parent.transform;
			item3Object.transform.localScale = tempLocalScale*0.6f;
			item3Object.transform.localPosition = tempLocalPos;
			// Only CostMoney prefabs get the live price, and only when the branch set a market
			// item.
			if(item3 == "CostMoney")
			{
				if(marketItem != null)
				{
					// Takes the first tk2dTextMesh found on the cost prefab or its children as the
					// price label.
					tk2dTextMesh costText = item3Object.GetComponentInChildren<tk2dTextMesh>();
					if(costText != null)
					{
						// The price and currency string comes from the store's market data, so the
						// label follows the player's store region.
						costText.text = marketItem.MarketPriceAndCurrency;
					}
				}
			}
		}
	}

	/// <summary>
	/// The null check lets this run from Start even when the panel was not wired in the inspector.
	/// </summary>
	public void hideDialog()
	{
		if(panelParent != null)
			panelParent.SetActive(false);
	}

	/// <summary>
	/// Handles the dismiss button. It always closes the panel for the listed types, and for most
	/// paid packs and the character offers it then starts a level through EpisodeManager. An enum
	/// value not listed leaves the panel open.
	/// </summary>
	public void LeftButtonPressed()
	{
		switch (adType)
		{
			
		case AdvertisementTypes.RateMe:
			panelParent.SetActive(false);
			break;
		case AdvertisementTypes.OutOfLives:
			panelParent.SetActive(false);
			break;
		case AdvertisementTypes.NotEnoughCoinsForUpgrade:
			panelParent.SetActive(false);
			break;
		case AdvertisementTypes.LifeDiscountPack:
			panelParent.SetActive(false);
			break;
		case AdvertisementTypes.THCStoryPack:
			panelParent.SetActive(false);
			// The panel is hidden before the level starts, so the popup does not stay over the
			// level.
			InfiniteRunner.Game.EpisodeManager.instance.startLevel();
			break;
		case AdvertisementTypes.THCRunnerPack:
			panelParent.SetActive(false);
			InfiniteRunner.Game.EpisodeManager.instance.startLevel();
			break;
		case AdvertisementTypes.THCStoryPack50pc:
			panelParent.SetActive(false);
			InfiniteRunner.Game.EpisodeManager.instance.startLevel();
			break;
		case AdvertisementTypes.THCRunnerPack50pc:
			panelParent.SetActive(false);
			InfiniteRunner.Game.EpisodeManager.instance.startLevel();
			break;
		case AdvertisementTypes.THCStoryPack25pc:
			panelParent.SetActive(false);
			InfiniteRunner.Game.EpisodeManager.instance.startLevel();
			break;
		case AdvertisementTypes.THCRunnerPack25pc:
			panelParent.SetActive(false);
			InfiniteRunner.Game.EpisodeManager.instance.startLevel();
			break;
		case AdvertisementTypes.THCSale:
			panelParent.SetActive(false);
			InfiniteRunner.Game.EpisodeManager.instance.startLevel();
			break;
		// Like the rate, life and coin prompts, THC75pc closes without starting a level.
		case AdvertisementTypes.THC75pc:
			panelParent.SetActive(false);
			break;
		case AdvertisementTypes.BonusTHCPack:
			panelParent.SetActive(false);
			InfiniteRunner.Game.EpisodeManager.instance.startLevel();
			break;
		case AdvertisementTypes.BigBonusTHC:
			panelParent.SetActive(false);
			InfiniteRunner.Game.EpisodeManager.instance.startLevel();
			break;
		case AdvertisementTypes.AllUpgradesPack:
			panelParent.SetActive(false);
			InfiniteRunner.Game.EpisodeManager.instance.startLevel();
			break;
		case AdvertisementTypes.GetModo:
			panelParent.SetActive(false);
			InfiniteRunner.Game.EpisodeManager.instance.startLevel();
			break;
		case AdvertisementTypes.GetVinnie:
			panelParent.SetActive(false);
			InfiniteRunner.Game.EpisodeManager.instance.startLevel();
			break;
		case AdvertisementTypes.ChampionsPack:
			panelParent.SetActive(false);
			InfiniteRunner.Game.EpisodeManager.instance.startLevel();
			break;
		case AdvertisementTypes.COINDOUBLER:
			panelParent.SetActive(false);
			InfiniteRunner.Game.EpisodeManager.instance.startLevel();
			break;
		case AdvertisementTypes.LowTHCHighCoin:
			panelParent.SetActive(false);
			InfiniteRunner.Game.EpisodeManager.instance.startLevel();
			break;
		}
	}

	/// <summary>
	/// Handles the accept button and always logs the pressed offer afterwards. Purchase cases call
	/// Buy on the matching asset and leave the panel open. Store and social cases close it first
	/// and then open the target screen.
	/// </summary>
	public void RightButtonPressed()
	{
		string itemName = string.Empty;
		switch (adType)
		{
		case AdvertisementTypes.RateMe:
			panelParent.SetActive(false);
			// The panel is closed before the rate prompt is opened.
			InfiniteRunner.Game.SocialManager.instance.ShowRateMe();
			itemName = "RateMe";
			break;
		case AdvertisementTypes.OutOfLives:
			panelParent.SetActive(false);
			// The IAP store must be opened before its lives tab is selected.
			MenuBarManager.instance.showIAPStore();
			IAPStore.instance.showLIVESStore();
			itemName = "OutOfLives";
			break;
		case AdvertisementTypes.NotEnoughCoinsForUpgrade:
			panelParent.SetActive(false);
			MenuBarManager.instance.showIAPStore();
			IAPStore.instance.showGEMSStore();
			itemName = "OutOfCoins";
			break;
		case AdvertisementTypes.LifeDiscountPack:
			// No SetActive(false) here, so the popup stays visible while the purchase flow runs.
			// Something else has to close it afterwards.
			BMFMIAPStoreAssets.LIFE_DISCOUNT_PACK.Buy("Test");
			itemName = "LifeDiscountPack";
			break;
		case AdvertisementTypes.THCStoryPack:
			BMFMIAPStoreAssets.THC_STORY_PACK.Buy("Test");
			itemName = "BikerRepairKit";
			break;
		case AdvertisementTypes.THCRunnerPack:
			BMFMIAPStoreAssets.THC_RUNNER_PACK.Buy("Test");
			itemName = "RushinRunners";
			break;
		case AdvertisementTypes.THCStoryPack50pc:
			BMFMIAPStoreAssets.THC_STORY_PACK2.Buy("Test");
			itemName = "BikerRepairKitSale";
			break;
		case AdvertisementTypes.THCRunnerPack50pc:
			BMFMIAPStoreAssets.THC_RUNNER_PACK2.Buy("Test");
			itemName = "RushinRunnersSale";
			break;
		case AdvertisementTypes.THCStoryPack25pc:
			BMFMIAPStoreAssets.THC_STORY_PACK3.Buy("Test");
			itemName = "BikerRepairKitSale";
			break;
		case AdvertisementTypes.THCRunnerPack25pc:
			BMFMIAPStoreAssets.THC_RUNNER_PACK3.Buy("Test");
			itemName = "RushinRunnersSale";
			break;
		case AdvertisementTypes.THCSale:
			BMFMIAPStoreAssets.THCSALE_PACK.Buy("Test");
			itemName = "FlashSale";
			break;
		// No action for this offer beyond the analytics event, and the panel stays open.
		case AdvertisementTypes.THC75pc:
			itemName = "THC75pc";
			break;
		case AdvertisementTypes.BonusTHCPack:
			BMFMIAPStoreAssets.BONUS_THC_150_PACK.Buy("Test");
			itemName = "LuckyDuckBundle";
			break;
		case AdvertisementTypes.BigBonusTHC:
			BMFMIAPStoreAssets.BIG_BONUS_THC_150_PACK.Buy("Test");
			itemName = "TGIBFORPBundle";
			break;
		case AdvertisementTypes.AllUpgradesPack:
			BMFMIAPStoreAssets.ALL_UPGRADES_PACK.Buy("Test");
			itemName = "Pimpinpack";
			break;
		case AdvertisementTypes.GetModo:
			// The index is set before ShowGUI so that the store opens with that character
			// selected. GetVinnie uses 2 in the same way.
			InfiniteRunner.Game.GUIManagerMainMenu.instance.selectedCharacterIndex = 1;
			InfiniteRunner.Game.GUIManagerMainMenu.instance.ShowGUI(InfiniteRunner.Game.GUIState.Store);
			panelParent.SetActive(false);
			itemName = "getModo";
			break;
		case AdvertisementTypes.GetVinnie:
			InfiniteRunner.Game.GUIManagerMainMenu.instance.selectedCharacterIndex = 2;
			InfiniteRunner.Game.GUIManagerMainMenu.instance.ShowGUI(InfiniteRunner.Game.GUIState.Store);
			panelParent.SetActive(false);
			itemName = "getVinnie";
			break;
		case AdvertisementTypes.ChampionsPack:
			BMFMIAPStoreAssets.CHAMPIONS_PACK.Buy("Test");
			itemName = "TripleBBundle";
			break;
		case AdvertisementTypes.COINDOUBLER:
			BMFMIAPStoreAssets.COIN_DOUBLER.Buy("Test");
			itemName = "CoinDoubler";
			break;
		case AdvertisementTypes.LowTHCHighCoin:
			BMFMIAPStoreAssets.LOW_THC_HIGH_COINS_PACK.Buy("Test");
			itemName = "MoneyforNothing";
			break;
		}
		// Runs for every type. An unlisted type logs the event with an empty suffix, as the
		// initial itemName is never replaced.
		GameAnalytics.NewDesignEvent("MainMenu:OfferRightPressed:" + itemName);
	}
}
