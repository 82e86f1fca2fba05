/*
 * Runs an in-game store screen on top of the Soomla store events. Awake subscribes to the
 * purchase, restore and balance events, and OnDestroy removes the same handlers. The purchase
 * handlers hide any open loading panels, report analytics, and grant each pack's coins, THC, lives
 * or episodes through DataManager, then rebuild the list. setupItemsTextures is the one rebuild
 * path: it scales the object to the camera width, sizes the scroll area, replaces all rows, and
 * uses storeType to pick the item list and which category goes on top. The show methods only set
 * storeType and then rebuild.
 */
using UnityEngine;
using System.Collections.Generic;
using Soomla.Store;
using System.Diagnostics;
using Debug = UnityEngine.Debug;
using InfiniteRunner.Game;
using GameAnalyticsSDK;

public class IAPStore : MonoBehaviour
{
	/// <summary>
	/// Vertical distance between rows in the parent's local units: row i sits at y = -0.9 * i.
	/// </summary>
	private const float LIST_ITEM_HEIGHT = 0.9f;
	/// <summary>
	/// Added to the rows' total height when sizing the scroll area in setupItemsTextures.
	/// </summary>
	private const float LIST_LENGTH_OFFSET = -2.9f;

	/// <summary>
	/// PREMIUM_CURRENCY_ONLY, PREMIUM_CURRENCY_SALE_ONLY and the two discount values load their own
	/// item lists. The FIRST values put one ID category on top. ALL matches no category, so rows
	/// keep the list's order.
	/// </summary>
	public enum StoreType
	{
		ALL,
		PREMIUM_CURRENCY_ONLY,
		GEMSFIRST,
		COINSFIRST,
		LIVESFIRST,
		OTHERSFIRST,
		PREMIUM_CURRENCY_SALE_ONLY,
        GEMSFIRSTDISCOUNT25,
        GEMSFIRSTDISCOUNT75
	}

	public StoreType storeType = StoreType.ALL;
	public GameObject storeItemsParent;
	public GameObject storeItemsPrefab;
	
	public GameObject saleNotice;

	public GameObject scrollView;
	private tk2dUIScrollableArea scrollArea;
	private float scaleFactor;

	/// <summary>
	/// Holds the first store that wakes. Later stores don't replace it, but each one still
	/// subscribes its own handlers in Awake.
	/// </summary>
	public static IAPStore instance;
	/// <summary>
	/// Public flag checked only in OnRestoreTransactionsFinished. Nothing in this class sets or
	/// clears it.
	/// </summary>
	public bool restoreTriggered;
	
	public void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}

		// Each subscription here has a matching removal in OnDestroy, so a destroyed store stops
		// getting callbacks. A handler added here must also be removed there.
		StoreEvents.OnCurrencyBalanceChanged += onCurrencyBalanceChanged;
		StoreEvents.OnItemPurchased += OnItemPurchased;
		StoreEvents.OnMarketPurchase += OnMarketPurchase;
		StoreEvents.OnMarketPurchaseCancelled += OnMarketPurchaseCancelled;
		StoreEvents.OnRestoreTransactionsFinished += OnRestoreTransactionsFinished;
		StoreEvents.OnGoodBalanceChanged += OnGoodBalanceChanged;
	}

	public void OnDestroy()
	{
		StoreEvents.OnCurrencyBalanceChanged -= onCurrencyBalanceChanged;
		StoreEvents.OnItemPurchased -= OnItemPurchased;
		StoreEvents.OnMarketPurchase -= OnMarketPurchase;
		StoreEvents.OnMarketPurchaseCancelled -= OnMarketPurchaseCancelled;
		StoreEvents.OnRestoreTransactionsFinished -= OnRestoreTransactionsFinished;
		StoreEvents.OnGoodBalanceChanged -= OnGoodBalanceChanged;
	}
	
	// Use this for initialization
	void Start () {
		// Rebuilds with scrollup true, so the list starts at the top for the initial storeType.
		setupItemsTextures();
		if (saleNotice != null)
		{
			saleNotice.SetActive(false);
		}
	}

    public void showGEMSStore()
    {
        // The 25% check comes first, so if both discounts are active the 25% list is shown.
        if (DataManager.instance.isIn25PCDiscount())
        {
            storeType = StoreType.GEMSFIRSTDISCOUNT25;
        }
        else if (DataManager.instance.isIn75PCDiscount())
        {
            storeType = StoreType.GEMSFIRSTDISCOUNT75;
        }
        else
        {
            storeType = StoreType.GEMSFIRST;
        }
        setupItemsTextures();
    }

    public void showGEMSStoreDiscount25()
    {
        storeType = StoreType.GEMSFIRSTDISCOUNT25;
        setupItemsTextures();
    }

    public void showGEMSStoreDiscount75()
    {
        storeType = StoreType.GEMSFIRSTDISCOUNT75;
        setupItemsTextures();
    }
    public void showCOINSStore()
    {
		storeType = StoreType.COINSFIRST;
		setupItemsTextures();
	}
	
	public void showLIVESStore()
	{
		storeType = StoreType.LIVESFIRST;
		setupItemsTextures();
	}

    public void showOTHERSStore()
    {
        storeType = StoreType.OTHERSFIRST;
        setupItemsTextures();
    }

    /// <summary>
    /// Unlike the other show methods, this one also activates the store object after the rebuild.
    /// It uses saleNotice without a null check, so the reference must be assigned for this path.
    /// </summary>
    public void showTHCReviveStore(bool isSale)
    {
        if (isSale)
        {
            storeType = StoreType.PREMIUM_CURRENCY_SALE_ONLY;
			saleNotice.SetActive(true);
        }
        else
        {
            storeType = StoreType.PREMIUM_CURRENCY_ONLY;
			saleNotice.SetActive(false);
        }
        setupItemsTextures();
        gameObject.SetActive(true);
    }

	/// <summary>
	/// The panels are hidden on whichever GUI manager exists, main menu or in-game, before the
	/// failure popup is shown.
	/// </summary>
	public void OnMarketPurchaseCancelled(PurchasableVirtualItem item)
	{
		if(GUIManagerMainMenu.instance!=null)
		{
			GUIManagerMainMenu.instance.buyingLoadingPanel.SetActive(false);
		}
		if(GUIManagerInGame.instance!=null)
		{
			GUIManagerInGame.instance.buyingLoadingPanel.SetActive(false);
		}
		PopUpGUIController.instance.showPopup(PopUpType.purchaseFailed);
	}

	/// <summary>
	/// Handles a failed refresh the same way as a cancelled purchase: hide the loading panels and
	/// show the failed popup.
	/// </summary>
	public void OnMarketItemsRefreshFailed(string errorMessage)
	{
		if(GUIManagerMainMenu.instance!=null)
		{
			GUIManagerMainMenu.instance.buyingLoadingPanel.SetActive(false);
		}
		if(GUIManagerInGame.instance!=null)
		{
			GUIManagerInGame.instance.buyingLoadingPanel.SetActive(false);
		}
  		PopUpGUIController.instance.showPopup(PopUpType.purchaseFailed);
	}

    public void OnRestoreTransactionsFinished(bool successIThink)
    {
		// Restoring restores the upgrades pack itself but not its two bundled goods. The two goods
		// are given again only when their balance is zero or less, so a restore can't stack them.
		if(BMFMIAPStoreAssets.ALL_UPGRADES_PACK.GetBalance()>0)
		{
			if(BMFMIAPStoreAssets.NO_ADS_LTVG.GetBalance() <= 0)
            {
                BMFMIAPStoreAssets.NO_ADS_LTVG.Give(1);
			}
			if(BMFMIAPStoreAssets.COIN_DOUBLER.GetBalance() <= 0)
			{
				BMFMIAPStoreAssets.COIN_DOUBLER.Give(1);
			}
		}

		// Only the popup depends on restoreTriggered. The grants and episode unlocks run on every
		// restore.
		if(restoreTriggered)
		{
			PopUpGUIController.instance.showPopup(PopUpType.RestoreComplete);
		}

        // The episode index is one less than the number in the good's name: EP_2 unlocks 1, EP_3
        // unlocks 2, EP_4 unlocks 3. The same mapping appears in OnItemPurchased.
        if (BMFMIAPStoreAssets.EP_2_LTVG.GetBalance() > 0)
        {
            DataManager.instance.setEpisodeUnlocked(1);
        }

        if (BMFMIAPStoreAssets.EP_3_LTVG.GetBalance() > 0)
        {
            DataManager.instance.setEpisodeUnlocked(2);
        }

        if (BMFMIAPStoreAssets.EP_4_LTVG.GetBalance() > 0)
        {
            DataManager.instance.setEpisodeUnlocked(3);
        }

    }

	public void OnUnexpectedStoreError(int errorCode)
	{
		if(GUIManagerMainMenu.instance!=null)
		{
			GUIManagerMainMenu.instance.buyingLoadingPanel.SetActive(false);
		}
		if(GUIManagerInGame.instance!=null)
		{
			GUIManagerInGame.instance.buyingLoadingPanel.SetActive(false);
		}
		PopUpGUIController.instance.showPopup(PopUpType.purchaseFailed);
	}

	/// <summary>
	/// Handles real-money purchases. Item rewards for the same purchase are granted in
	/// OnItemPurchased.
	/// </summary>
	public void OnMarketPurchase(PurchasableVirtualItem pvi, string payload, Dictionary<string, string> extra)
	{
		if(GUIManagerMainMenu.instance!=null)
		{
			GUIManagerMainMenu.instance.buyingLoadingPanel.SetActive(false);
		}
		if(GUIManagerInGame.instance!=null)
		{
			GUIManagerInGame.instance.buyingLoadingPanel.SetActive(false);
		}
		// The cast assumes the item was bought with market currency. If it wasn't, the later
		// dereferences would throw.
		PurchaseWithMarket purchaseWithMarket =  pvi.PurchaseType as PurchaseWithMarket;
		// Any real-money purchase sets this DataManager value to zero.
		DataManager.instance.setRevivesTHCWithoutPurchase(0);
        string receiptURL = string.Empty;
        // If the receipt key is missing, receiptURL stays empty and the analytics event is sent
        // with an empty signature.
        if(extra.ContainsKey("receiptUrl"))
        {
            if(Debug.isDebugBuild)
            {
                Debug.Log("recieptUrl key exists....getting data");
            }
            receiptURL = extra["receiptUrl"];
            if(Debug.isDebugBuild)
            {
                Debug.Log("recieptUrl : " + receiptURL);
            }
        }

        // The price string is parsed and converted to cents for the amount, e.g. "2.50" gives 250.
        GameAnalytics.NewBusinessEventGooglePlay(purchaseWithMarket.MarketItem.MarketCurrencyCode, //currency
		                                         (int)(float.Parse(purchaseWithMarket.GetPrice()) * 100),//amount
		                                         "Market Purchase",//type
		                                         purchaseWithMarket.AssociatedItem.ItemId,//itemid
		                                         "Game",//cartype
        		                                 receiptURL, //signature
                                                 null //extra
                                                 );

		// Passes false so the rebuild keeps the current scroll position after a purchase.
		setupItemsTextures(false);
		if(AdvertisementPopUp.instance!=null)
		{
			AdvertisementPopUp.instance.hideDialog();
		}
		// Adds the parsed price, in major units rather than cents, to the player's total spend.
		DataManager.instance.addToSpend(float.Parse(purchaseWithMarket.GetPrice()));
    }

	public void OnItemPurchased(PurchasableVirtualItem pvi, string payload)
	{
		if(GUIManagerMainMenu.instance!=null)
		{
			GUIManagerMainMenu.instance.buyingLoadingPanel.SetActive(false);
		}
		if(GUIManagerInGame.instance!=null)
		{
			GUIManagerInGame.instance.buyingLoadingPanel.SetActive(false);
		}

		// The design event is reported only for items bought with another virtual item.
		if(pvi.PurchaseType is PurchaseWithVirtualItem)
		{
			GameAnalytics.NewDesignEvent("Purchased:"+pvi.ItemId, 1);
		}

		// Without the main menu's GUI (in a level) the lives are added without its counter.
		if(pvi.ItemId == "com.caldafen.lives_refill")
		{
			if(GUIManagerMainMenu.instance!=null) GUIManagerMainMenu.instance.RefillPurchased();
			else DataManager.instance.AdjustLives(DataManager.MAX_LIVES);
		}
		if(pvi.ItemId == "com.caldafen.singlelife")
		{
			if(GUIManagerMainMenu.instance!=null) GUIManagerMainMenu.instance.SingleLifeRefillPurchased();
			else DataManager.instance.AdjustLives(1);
		}
        if (pvi.ItemId == BMFMIAPStoreAssets.LIFE_DISCOUNT_PACK.ItemId)
		{
			if(GUIManagerMainMenu.instance!=null) GUIManagerMainMenu.instance.RefillPurchased();
			else DataManager.instance.AdjustLives(DataManager.MAX_LIVES);
		}	

		// Each pack group below has a fixed grant. The second AdjustTotalCoins argument picks
		// coins (true) or THC (false).
		if(pvi.ItemId == BMFMIAPStoreAssets.THC_STORY_PACK.ItemId || pvi.ItemId == BMFMIAPStoreAssets.THC_STORY_PACK2.ItemId || pvi.ItemId == BMFMIAPStoreAssets.THC_STORY_PACK3.ItemId)
		{
			DataManager.instance.AdjustTotalCoins(12, false);	//add THC
			DataManager.instance.AdjustTotalCoins(1500, true);	//add coins
        }

        if (pvi.ItemId == BMFMIAPStoreAssets.THC_RUNNER_PACK.ItemId || pvi.ItemId == BMFMIAPStoreAssets.THC_RUNNER_PACK2.ItemId || pvi.ItemId == BMFMIAPStoreAssets.THC_RUNNER_PACK3.ItemId)
		{
			DataManager.instance.AdjustTotalCoins(16, false);	//add THC
			DataManager.instance.AdjustTotalCoins(500, true);	//add coins
		}

		if(pvi.ItemId == BMFMIAPStoreAssets.LOW_THC_HIGH_COINS_PACK.ItemId)
		{
			DataManager.instance.AdjustTotalCoins(4, false);	//add THC
			DataManager.instance.AdjustTotalCoins(2000, true);	//add coins
		}

		if(pvi.ItemId == BMFMIAPStoreAssets.BONUS_THC_150_PACK.ItemId)
		{
			DataManager.instance.AdjustTotalCoins(200, false);	//add THC
		}

		if(pvi.ItemId == BMFMIAPStoreAssets.BIG_BONUS_THC_150_PACK.ItemId)
		{
			DataManager.instance.AdjustTotalCoins(250, false);	//add THC
			DataManager.instance.AdjustTotalCoins(5000, true);	//add coins
		}
		
		// The upgrades pack also gives the no-ads and coin-doubler goods.
		// OnRestoreTransactionsFinished checks these same two goods when it restores the pack.
		if(pvi.ItemId == BMFMIAPStoreAssets.ALL_UPGRADES_PACK.ItemId)
		{
			DataManager.instance.AdjustTotalCoins(20000, true);	//add coins
            BMFMIAPStoreAssets.NO_ADS_LTVG.Give(1);
			BMFMIAPStoreAssets.COIN_DOUBLER.Give(1);
		}

		if(pvi.ItemId == BMFMIAPStoreAssets.CHAMPIONS_PACK.ItemId)
		{
			DataManager.instance.AdjustTotalCoins(10000, true);	//add coins
			DataManager.instance.AdjustTotalCoins(1000, false);	//add THC
		}

		// Rebuilds first so the list shows new balances. The revive panel, if it is open, then
		// checks whether the revive cost is now affordable.
		setupItemsTextures(false);
		if (AdvertisementPopUp.instance != null)
			AdvertisementPopUp.instance.hideDialog();
		if (ReviveGUIController.instance != null && ReviveGUIController.instance.gameObject.activeSelf)
			ReviveGUIController.instance.checkForCostAvailable();

		if (pvi.ItemId == BMFMIAPStoreAssets.EP_2_LTVG.ItemId)
		{
			DataManager.instance.setEpisodeUnlocked(1);
			// Before the tutorial is done, the episode is only unlocked, not switched to or shown.
			if (DataManager.instance.getTutorialIntroState() == TutorialIntroState.tutorialDone)
			{
				DataManager.instance.setCurrentEpisode(1);
				EpisodeManager.instance.showEpisode(1);
			}
		}
		
		if (pvi.ItemId == BMFMIAPStoreAssets.EP_3_LTVG.ItemId)
		{
			DataManager.instance.setEpisodeUnlocked(2);
			if (DataManager.instance.getTutorialIntroState() == TutorialIntroState.tutorialDone)
			{
				DataManager.instance.setCurrentEpisode(2);
				EpisodeManager.instance.showEpisode(2);
			}
		}
		
		if (pvi.ItemId == BMFMIAPStoreAssets.EP_4_LTVG.ItemId)
		{
			DataManager.instance.setEpisodeUnlocked(3);
			if (DataManager.instance.getTutorialIntroState() == TutorialIntroState.tutorialDone)
			{
				DataManager.instance.setCurrentEpisode(3);
				EpisodeManager.instance.showEpisode(3);
			}
		}
	}
	
	public void onCurrencyBalanceChanged (VirtualCurrency virtualCurrency, int balance, int amountAdded)
	{
        // isCoins is true only for the coin currency; every other currency passes false.
        bool isCoins = virtualCurrency == BMFMIAPStoreAssets.COIN_CURRENCY;
		if(GUIManagerMainMenu.instance!=null)
		{
			// The coin flag tells the main menu which counter to update. Nothing is shown when no
			// main menu exists, e.g. inside a level.
			GUIManagerMainMenu.instance.SetCoinCount(balance, isCoins);
		}
	}

	public void OnGoodBalanceChanged (VirtualItem virtualItem, int balance, int amountAdded)
	{
		// The free single life is consumed as soon as it arrives. Take(1) keeps its balance from
		// building up, and the refill is applied through the GUI, or without it in a level.
		if(virtualItem.ItemId == "com.caldafen.singlelifefree" && virtualItem.GetBalance() > 0)
		{
			if(GUIManagerMainMenu.instance!=null) GUIManagerMainMenu.instance.SingleLifeRefillPurchased();
			else DataManager.instance.AdjustLives(1);
			virtualItem.Take(1);
		}
	}
	/// <summary>
	/// Compares exact runtime types, so only the listed good types and VirtualCurrencyPack get a
	/// row, each through its own view method. Any other type produces no row.
	/// </summary>
	private void addItem(PurchasableVirtualItem pvi, int i)
	{
		if(typeof(VirtualGood) == pvi.GetType() ||typeof(VirtualItem) == pvi.GetType() || typeof(SingleUsePackVG) == pvi.GetType() || typeof(SingleUseVG) == pvi.GetType() || typeof(LifetimeVG) == pvi.GetType())
		{
			GameObject row = GameObject.Instantiate(storeItemsPrefab);
			IAPStoreItem storeItem = row.GetComponent<IAPStoreItem>();
			row.transform.parent = storeItemsParent.transform;
			// The index i comes from the caller's running count, so rows stack downward from y =
			// 0.
			row.transform.localPosition = new Vector3(0, i*-LIST_ITEM_HEIGHT, 0);
			storeItem.viewForVirtualGood((VirtualGood)pvi);
		
		}
		if(typeof(VirtualCurrencyPack) == pvi.GetType())
		{
			GameObject row = GameObject.Instantiate(storeItemsPrefab);
			IAPStoreItem storeItem = row.GetComponent<IAPStoreItem>();
			row.transform.parent = storeItemsParent.transform;
			row.transform.localPosition = new Vector3(0, i*-LIST_ITEM_HEIGHT, 0);
			storeItem.viewForCurrencyPack((VirtualCurrencyPack)pvi);
		}
	}

	public void setupItemsTextures()
	{
		setupItemsTextures(true);
	}

	public void setupItemsTextures(bool scrollup)
	{
		int count = 0;
		// Looked up on every rebuild rather than cached once.
		scrollArea = scrollView.GetComponent<tk2dUIScrollableArea>();

		Rect extents = tk2dCamera.Instance.ScreenExtents;
		
		float minDimension = extents.width;

		// Scale follows the camera's screen width: a width of 7.68 gives a factor of 2, and 3.84
		// gives 1.
		scaleFactor = minDimension / 3.84f;
		transform.localScale = new Vector3(scaleFactor, scaleFactor, scaleFactor);

		if(scrollup)
		{
			scrollArea.Value = 0;
		}

		scaleFactor = minDimension / 3.84f;
		// Sized from the length of the general item list. For example, 10 items at factor 1 give 3
		// + (9 - 2.9) = 9.1. The two premium types overwrite this below with a fixed 3.2 and a
		// fixed 0.85 scale.
		scrollArea.ContentLength = 3 + (BMFMIAPStoreAssets.GetAllItemsForIAPStore().Length*LIST_ITEM_HEIGHT+LIST_LENGTH_OFFSET)*scaleFactor;

		// Destroy is deferred to the end of the frame, so iterating the children here is not
		// disturbed. The rows added below are new objects and are not affected.
		foreach(Transform child in storeItemsParent.transform) {
			GameObject.Destroy(child.gameObject);
		}
		
		PurchasableVirtualItem[] items = BMFMIAPStoreAssets.GetAllItemsForIAPStore();
		if(storeType == StoreType.PREMIUM_CURRENCY_ONLY)
		{
			items = BMFMIAPStoreAssets.GetAllItemsForTHCIAPStore();
			scrollArea.ContentLength = 3.2f;
			transform.localScale = new Vector3(0.85f, 0.85f, 0.85f);
		}
		else if(storeType == StoreType.PREMIUM_CURRENCY_SALE_ONLY)
		{
			items = BMFMIAPStoreAssets.GetAllItemsForTHC_SALE_IAPStore();
			scrollArea.ContentLength = 3.2f;
			transform.localScale = new Vector3(0.85f, 0.85f, 0.85f);
		}
        else if(storeType == StoreType.GEMSFIRSTDISCOUNT75)
        {
            items = BMFMIAPStoreAssets.GetAllItemsForIAPStoreDiscount75();
        }
        else if(storeType == StoreType.GEMSFIRSTDISCOUNT25)
        {
            items = BMFMIAPStoreAssets.GetAllItemsForIAPStoreDiscount25();
        }
		// First pass places only items whose ID matches storeType's category. A skipped item runs
		// count-- before count += 1, so count moves only when a row is placed. Example with
		// GEMSFIRST and IDs [thcA, coinsB, thcC]: thcA goes to index 0, thcC to 1, and count ends
		// at 2.
		foreach(PurchasableVirtualItem value in items)
		{
			if(value.ID.Contains("thc") && (storeType == StoreType.GEMSFIRST || storeType == StoreType.GEMSFIRSTDISCOUNT25 || storeType == StoreType.GEMSFIRSTDISCOUNT75))
			{
				addItem(value, count);
			}
			else if(value.ID.Contains("coins") && storeType == StoreType.COINSFIRST)
			{
				addItem(value, count);
			}
			else if((value.ID.Contains("lives") || value.ID.Contains("life")) && storeType == StoreType.LIVESFIRST)
			{
				addItem(value, count);
			}
			else if(storeType == StoreType.OTHERSFIRST && !value.ID.Contains("thc") && !value.ID.Contains("coins") && !value.ID.Contains("lives") && !value.ID.Contains("life"))
			{
				addItem(value, count);
			}
            else
            {
                count--;
            }
			count += 1;
		}

		// Second pass continues from the first pass's count and adds the remaining categories in
		// list order. In the example, coinsB is placed at index 2. For ALL and the premium types,
		// the first pass adds nothing, so every category is placed here.
		foreach(PurchasableVirtualItem value in items)
		{
			if(value.ID.Contains("thc") && storeType != StoreType.GEMSFIRST && storeType != StoreType.GEMSFIRSTDISCOUNT25 && storeType != StoreType.GEMSFIRSTDISCOUNT75)
			{
				addItem(value, count);
			}
			else if(value.ID.Contains("coins") && storeType != StoreType.COINSFIRST)
			{
				addItem(value, count);
			}
			else if((value.ID.Contains("lives") || value.ID.Contains("life")) && storeType != StoreType.LIVESFIRST)
			{
				addItem(value, count);
			}
            else if(!value.ID.Contains("thc") &&
                    !value.ID.Contains("coins") && 
                    !value.ID.Contains("lives") && 
                    !value.ID.Contains("life") && 
                    storeType != StoreType.OTHERSFIRST)
            {
                addItem(value, count);
            }
            else
            {
                count--;
            }
			count += 1;
		}
	}

	void Update()
	{
	
	}

	
	/// <summary>
	/// Hides the store and tells the revive controller that the purchase was abandoned. This
	/// expects ReviveGUIController.instance to exist.
	/// </summary>
	public void CloseReviveCostPanel()
	{
		gameObject.SetActive(false);
		ReviveGUIController.instance.IAPCancelled();
	}
}
