using System;

using UnityEngine;
using SmartLocalization;
using Soomla.Store;

public class BMFMIAPStoreAssets : IStoreAssets {
	/// <summary>
	/// These ids are the keys Soomla stores balances under. Renaming one orphans the balances
	/// players already hold.
	/// </summary>
	public const string COIN_CURRENCY_ITEM_ID = "currency_coin";
	public const string ADVERT_COINS_ID = "advert_coin";
	public const string GEM_CURRENCY_ITEM_ID = "currency_gem";

	/// <summary>
	/// Market ids must match the product ids set up in the app stores exactly. Each is also used as
	/// the item id, so it serves as the localization key base too.
	/// </summary>
	public const string FOURGEM_PACK_PRODUCT_ID = "com.caldafen.iap.thc_4";
	public const string TWENTYGEM_PACK_PRODUCT_ID = "com.caldafen.iap.thc_20";
	public const string ONEHUNDREDFIFTYGEM_PACK_PRODUCT_ID = "com.caldafen.iap.thc_150";
	public const string FOURHUNDGEM_PACK_PRODUCT_ID = "com.caldafen.iap.thc_400";

	public const string LIVES_REFILL_ITEM_ID = "com.caldafen.lives_refill";
	public const string SINGLELIFE_ITEM_ID = "com.caldafen.singlelife";
	public const string SINGLELIFEFREE_ITEM_ID = "com.caldafen.singlelifefree";
	public const string SINGLELIFEFREEINVITE_ITEM_ID = "com.caldafen.singlelifefreeinvite";

	public const string NO_ADS_LIFETIME_PRODUCT_ID = "com.caldafen.iap.no_ads";
	public const string UNLOCK_EPISODE_2 = "com.caldafen.iap.ep2";
	public const string UNLOCK_EPISODE_3 = "com.caldafen.iap.ep3";
	public const string UNLOCK_EPISODE_4 = "com.caldafen.iap.ep4";
	public const string COIN_DOUBLER_LIFETIME_PRODUCT_ID = "com.caldafen.iap.coin_doubler";
	public const string TWENTYGEM_PACK_SALE_PRODUCT_ID = "com.caldafen.iap.thc_20_sale";
	public const string ONEHUNDREDFIFTYGEM_PACK_SALE_PRODUCT_ID = "com.caldafen.iap.thc_150_sale";
	public const string FOURHUNDGEM_PACK_SALE_PRODUCT_ID = "com.caldafen.iap.thc_400_sale";
	public const string LIFE_DISCOUNT_PACK_ID = "com.caldafen.iap.life_discount_pack";
	public const string THC_STORY_PACK_ID = "com.caldafen.iap.thc_story_pack";
	public const string THC_STORY_PACK2_ID = "com.caldafen.iap.thc_story_pack2";
	public const string THC_STORY_PACK3_ID = "com.caldafen.iap.thc_story_pack3";
	public const string THC_RUNNER_PACK_ID = "com.caldafen.iap.thc_runner_pack";
	public const string THC_RUNNER_PACK2_ID = "com.caldafen.iap.thc_runner_pack2";
	public const string THC_RUNNER_PACK3_ID = "com.caldafen.iap.thc_runner_pack3";
	/// <summary>
	/// Discount variants are separate store products rather than price overrides. Each needs its
	/// own product and its own translation keys.
	/// </summary>
	public const string THCSALE_PACK_ID = "com.caldafen.iap.thc_sale_100";
	public const string TWENTYGEM_PACK_PRODUCT_75DC_ID = "com.caldafen.iap.thc_20_75dc";
	public const string ONEHUNDREDFIFTYGEM_PRODUCT_75DC_ID = "com.caldafen.iap.thc_150_75dc";
	public const string FOURHUNDGEM_PRODUCT_75DC_ID = "com.caldafen.iap.thc_400_75dc";

	public const string TWENTYGEM_PACK_PRODUCT_25DC_ID = "com.caldafen.iap.thc_20_25dc";
	public const string ONEHUNDREDFIFTYGEM_PRODUCT_25DC_ID = "com.caldafen.iap.thc_150_25dc";
	public const string FOURHUNDGEM_PRODUCT_25DC_ID = "com.caldafen.iap.thc_400_25dc";

	public const string LOW_THC_HIGH_COINS_PACK_ID = "com.caldafen.iap.low_thc_high_coins";
	public const string BONUS_THC_150_PACK_ID = "com.caldafen.iap.bonus_thc_150";
	public const string BIG_BONUS_THC_150_PACK_ID = "com.caldafen.iap.big_bonus_thc_150";

	public const string ALL_UPGRADES_PACK_ID = "com.caldafen.iap.all_upgrades_pack";
	public const string CHAMPIONS_PACK_ID = "com.caldafen.iap.champions_pack";

	// store currency
	public static VirtualCurrency COIN_CURRENCY = new VirtualCurrency(
		"Coins",						//name
		"", 							//description
		COIN_CURRENCY_ITEM_ID 			//item id
		);
	public static VirtualCurrency GEM_CURRENCY = new VirtualCurrency(
		"Gems",
		"",
		GEM_CURRENCY_ITEM_ID
	);
	public static VirtualCurrency ADVERT_CURRENCY = new VirtualCurrency(
		"Advert Coins",
		"",
		ADVERT_COINS_ID
	);
	
	// Virtual Currency Packs 


	public static VirtualCurrencyPack FIVEHUNDCOIN_PACK = new VirtualCurrencyPack(
		"500 Coins", 					//name
		"A pack of 500 awesome coins", 	//description
		"coins_500", 					//item id
		500, 							//number currency
		COIN_CURRENCY_ITEM_ID,		 					//interconnected currency itemId
		new PurchaseWithVirtualItem(GEM_CURRENCY_ITEM_ID, 2) //purchase type (with virtual item - CURRENCY only in this case)
	);
	public static VirtualCurrencyPack FIFTYCOIN_PACK = new VirtualCurrencyPack(
		"50 Coins", 					//name
		"A pack of 50 awesome coins", 	//description
		"coins_50", 					//item id
		50, 							//number currency
		COIN_CURRENCY_ITEM_ID,		 					//interconnected currency itemId
		new PurchaseWithVirtualItem(GEM_CURRENCY_ITEM_ID, 1) //purchase type (with virtual item - CURRENCY only in this case)
		);
	public static VirtualCurrencyPack ONETHOUSANDFIVEHUNDCOIN_PACK = new VirtualCurrencyPack(
		"1500 Coins", 					//name
		"A pack of 1500 awesome coins", 	//description
		"coins_1500", 					//item id
		1500, 							//number currency
		COIN_CURRENCY_ITEM_ID,		 					//interconnected currency itemId
		new PurchaseWithVirtualItem(GEM_CURRENCY_ITEM_ID, 5) //purchase type (with virtual item - CURRENCY only in this case)
		);
	public static VirtualCurrencyPack THREETHOUSANDFIVEHUNDCOIN_PACK = new VirtualCurrencyPack(
		"3500 Coins", 					//name
		"A pack of 3500 awesome coins", 	//description
		"coins_3500", 					//item id
		3500, 							//number currency
		COIN_CURRENCY_ITEM_ID,		 					//interconnected currency itemId
		new PurchaseWithVirtualItem(GEM_CURRENCY_ITEM_ID, 10) //purchase type (with virtual item - CURRENCY only in this case)
		);
	public static VirtualCurrencyPack FIFTYTHOUSANDCOIN_PACK = new VirtualCurrencyPack(
		"50000 Coins", 					//name
		"A pack of 50000 awesome coins", 	//description
		"coins_50000", 					//item id
		50000, 							//number currency
		COIN_CURRENCY_ITEM_ID,		 					//interconnected currency itemId
		new PurchaseWithVirtualItem(GEM_CURRENCY_ITEM_ID, 100) //purchase type (with virtual item - CURRENCY only in this case)
		);

	/// <summary>
	/// Gem packs cost real money, and the per-gem price drops with size: 4 for 0.99 is about 0.25
	/// each, 20 for 3.99 about 0.20, 150 for 24.99 about 0.17, and 400 for 49.99 about 0.125.
	/// </summary>
	public static VirtualCurrencyPack FOURGEM_PACK = new VirtualCurrencyPack(
		"4 THC",										//name
		"A pack of 4 TetraHydroCarbons", 				//description
		FOURGEM_PACK_PRODUCT_ID, 					//item id
		4, 												//number currency
		GEM_CURRENCY_ITEM_ID, 							//interconnected currency itemId
		new PurchaseWithMarket(FOURGEM_PACK_PRODUCT_ID, 0.99) 	//purchase type (with Pay Real Money - MARKET - only in this case)
	);
	public static VirtualCurrencyPack TWENTYGEM_PACK = new VirtualCurrencyPack(
		"20 THC",										//name
		"A pack of 20 TetraHydroCarbons", 				//description
		TWENTYGEM_PACK_PRODUCT_ID, 					//item id
		20, 												//number currency
		GEM_CURRENCY_ITEM_ID, 							//interconnected currency itemId
		new PurchaseWithMarket(TWENTYGEM_PACK_PRODUCT_ID, 3.99) 	//purchase type (with Pay Real Money - MARKET - only in this case)
	);
	public static VirtualCurrencyPack ONEHUNDREDFIFTYGEM_PACK= new VirtualCurrencyPack(
		"150 THC",								//name
		"A pack of 150 TetraHydroCarbons", 					//description
		ONEHUNDREDFIFTYGEM_PACK_PRODUCT_ID, 					//item id
		150, 										//number currency
		GEM_CURRENCY_ITEM_ID, 							//interconnected currency itemId
		new PurchaseWithMarket(ONEHUNDREDFIFTYGEM_PACK_PRODUCT_ID, 24.99) 	//purchase type (with Pay Real Money - MARKET - only in this case)
	);
	public static VirtualCurrencyPack FOURHUNDGEM_PACK = new VirtualCurrencyPack(
		"400 THC",								//name
		"A pack of 400 TetraHydroCarbons", 					//description
		FOURHUNDGEM_PACK_PRODUCT_ID, 					//item id
		400, 										//number currency
		GEM_CURRENCY_ITEM_ID, 							//interconnected currency itemId
		new PurchaseWithMarket(FOURHUNDGEM_PACK_PRODUCT_ID, 49.99) 	//purchase type (with Pay Real Money - MARKET - only in this case)
	);
	
	
	/// <summary>
	/// The price is 0 of ADVERT_COINS_ID, so the purchase deducts nothing, and each completed
	/// purchase adds 300 coins.
	/// </summary>
	public static VirtualCurrencyPack WATCH_AD = new VirtualCurrencyPack(
		"Video AD",										//name
		"Watch for 100 coins", 				//description
		"VideoAd", 					//item id 
		300, 										//number currency
		COIN_CURRENCY_ITEM_ID, 							//interconnected currency itemId
		new PurchaseWithVirtualItem(ADVERT_COINS_ID, 0) 	//purchase type (with virtual item)
		);

	/// <summary>
	/// The sale prices run about 25% under the regular packs: 3.99 becomes 2.99, 24.99 becomes
	/// 18.99, and 49.99 becomes 37.99.
	/// </summary>
	public static VirtualCurrencyPack TWENTYGEM_SALE_PACK = new VirtualCurrencyPack(
		"20 THC 25% Off",									//name
		"A pack of 20 TetraHydroCarbons", 				//description
		TWENTYGEM_PACK_SALE_PRODUCT_ID, 					//item id
		20, 												//number currency
		GEM_CURRENCY_ITEM_ID, 							//interconnected currency itemId
		new PurchaseWithMarket(TWENTYGEM_PACK_SALE_PRODUCT_ID, 2.99) 	//purchase type (with Pay Real Money - MARKET - only in this case)
		);
	public static VirtualCurrencyPack ONEHUNDREDFIFTYGEM_SALE_PACK= new VirtualCurrencyPack(
		"150 THC 25% Off",								//name
		"A pack of 150 TetraHydroCarbons", 					//description
		ONEHUNDREDFIFTYGEM_PACK_SALE_PRODUCT_ID, 					//item id
		150, 										//number currency
		GEM_CURRENCY_ITEM_ID, 							//interconnected currency itemId
		new PurchaseWithMarket(ONEHUNDREDFIFTYGEM_PACK_SALE_PRODUCT_ID, 18.99) 	//purchase type (with Pay Real Money - MARKET - only in this case)
		);
	public static VirtualCurrencyPack FOURHUNDGEM_SALE_PACK = new VirtualCurrencyPack(
		"400 THC 25% Off",								//name
		"A pack of 400 TetraHydroCarbons", 					//description
		FOURHUNDGEM_PACK_SALE_PRODUCT_ID, 					//item id
		400, 										//number currency
		GEM_CURRENCY_ITEM_ID, 							//interconnected currency itemId
		new PurchaseWithMarket(FOURHUNDGEM_PACK_SALE_PRODUCT_ID, 37.99) 	//purchase type (with Pay Real Money - MARKET - only in this case)
		);
	

	// Virtual Goods

	public static VirtualGood LIVES_REFILL = new SingleUseVG (
		"5 Lives",																		// name
		"Lives Refill",													// description
		LIVES_REFILL_ITEM_ID,										// item id
		new PurchaseWithVirtualItem(GEM_CURRENCY_ITEM_ID, 10)										// the way this virtual good is purchased
		);
	public static VirtualGood SINGLELIFE = new SingleUseVG (
		"1 Life",																		// name
		"Single Life",													// description
		SINGLELIFE_ITEM_ID,										// item id
		new PurchaseWithVirtualItem(GEM_CURRENCY_ITEM_ID, 3)										// the way this virtual good is purchased
		);
	
	/// <summary>
	/// This has the same cost and text as SINGLELIFE. Only the item id differs, so its balance is
	/// counted apart from SINGLELIFE.
	/// </summary>
	public static VirtualGood SINGLELIFEFREE = new SingleUseVG (
		"1 Life",																		// name
		"Single Life",													// description
		SINGLELIFEFREE_ITEM_ID,										// item id
		new PurchaseWithVirtualItem(GEM_CURRENCY_ITEM_ID, 3)										// the way this virtual good is purchased
		);
	
	public static VirtualGood SINGLELIFEFREEINVITE = new SingleUseVG (
		"1 Life",																		// name
		"Single Life",													// description
		SINGLELIFEFREEINVITE_ITEM_ID,										// item id
		new PurchaseWithVirtualItem(GEM_CURRENCY_ITEM_ID, 3)										// the way this virtual good is purchased
		);

	
	/// <summary>
	/// A LifetimeVG is owned once and kept after purchase. Use this type for unlocks, not for
	/// consumables.
	/// </summary>
	public static VirtualGood NO_ADS_LTVG = new LifetimeVG(
		"No Ads",														// name
		"No More Ads!", 											// description
		NO_ADS_LIFETIME_PRODUCT_ID, 									// item id (product id in the Android Market so we can keep track of our purchases)
		new PurchaseWithMarket(NO_ADS_LIFETIME_PRODUCT_ID, 2.99)  // the way this virtual good is purchased
		);
	
	public static VirtualGood EP_2_LTVG = new LifetimeVG(
		"Unlock Episode 2",														// name
		"Unlock Episode 2", 											// description
		UNLOCK_EPISODE_2, 									// item id (product id in the Android Market so we can keep track of our purchases)
		new PurchaseWithMarket(UNLOCK_EPISODE_2, 1.99)  // the way this virtual good is purchased
		);
	
	public static VirtualGood EP_3_LTVG = new LifetimeVG(
		"Unlock Episode 3",														// name
		"Unlock Episode 3", 											// description
		UNLOCK_EPISODE_3, 									// item id (product id in the Android Market so we can keep track of our purchases)
		new PurchaseWithMarket(UNLOCK_EPISODE_3, 1.99)  // the way this virtual good is purchased
		);
	
	public static VirtualGood EP_4_LTVG = new LifetimeVG(
		"Unlock Episode 4",														// name
		"Unlock Episode 4", 											// description
		UNLOCK_EPISODE_4, 									// item id (product id in the Android Market so we can keep track of our purchases)
		new PurchaseWithMarket(UNLOCK_EPISODE_4, 1.99)  // the way this virtual good is purchased
		);
	
	public static VirtualGood COIN_DOUBLER = new LifetimeVG (
		"Coin Doubler",								// name
		"All coins collected count double. Forever!",						// description
		COIN_DOUBLER_LIFETIME_PRODUCT_ID,            // item id (product id in the Android Market so we can keep track of our purchases)
		new PurchaseWithMarket(COIN_DOUBLER_LIFETIME_PRODUCT_ID, 1.99)  // the way this virtual good is purchased
	);
	
	public static VirtualGood LIFE_DISCOUNT_PACK = new SingleUseVG (
		"5 Lives",																		// name
		"Lives Discount Pack",													// description
		LIFE_DISCOUNT_PACK_ID,										// item id
		new PurchaseWithVirtualItem(GEM_CURRENCY_ITEM_ID, 8)										// the way this virtual good is purchased
	);
	
	/// <summary>
	/// The STORY and RUNNER packs come in three price tiers (1.99, 0.99 and 1.49) with identical
	/// contents. Code picks a tier by choosing which product to sell.
	/// </summary>
	public static VirtualGood THC_STORY_PACK = new SingleUseVG (
		"12 THC, 1500 coins",																		// name
		"A pack of 12 TetraHydroCarbons and 1500 coins", 				//description
		THC_STORY_PACK_ID,										// item id
		new PurchaseWithMarket(THC_STORY_PACK_ID, 1.99)										// the way this virtual good is purchased
	);
	
	public static VirtualGood THC_STORY_PACK2 = new SingleUseVG (
		"12 THC, 1500 coins",																		// name
		"A pack of 12 TetraHydroCarbons and 1500 coins", 				//description
		THC_STORY_PACK2_ID,										// item id
		new PurchaseWithMarket(THC_STORY_PACK2_ID, 0.99)										// the way this virtual good is purchased
	);
	
	public static VirtualGood THC_STORY_PACK3 = new SingleUseVG (
		"12 THC, 1500 coins",																		// name
		"A pack of 12 TetraHydroCarbons and 1500 coins", 				//description
		THC_STORY_PACK3_ID,										// item id
		new PurchaseWithMarket(THC_STORY_PACK3_ID, 1.49)										// the way this virtual good is purchased
	);
	
	public static VirtualGood THC_RUNNER_PACK = new SingleUseVG (
		"16 THC, 500 coins",																		// name
		"A pack of 16 TetraHydroCarbons and 500 coins", 				//description
		THC_RUNNER_PACK_ID,										// item id
		new PurchaseWithMarket(THC_RUNNER_PACK_ID, 1.99)										// the way this virtual good is purchased
	);
	
	public static VirtualGood THC_RUNNER_PACK2 = new SingleUseVG (
		"16 THC, 500 coins",																		// name
		"A pack of 16 TetraHydroCarbons and 500 coins", 				//description
		THC_RUNNER_PACK2_ID,										// item id
		new PurchaseWithMarket(THC_RUNNER_PACK2_ID, 0.99)										// the way this virtual good is purchased
	);
	
	public static VirtualGood THC_RUNNER_PACK3 = new SingleUseVG (
		"16 THC, 500 coins",																		// name
		"A pack of 16 TetraHydroCarbons and 500 coins", 				//description
		THC_RUNNER_PACK3_ID,										// item id
		new PurchaseWithMarket(THC_RUNNER_PACK3_ID, 1.49)										// the way this virtual good is purchased
	);

	public static VirtualCurrencyPack THCSALE_PACK = new VirtualCurrencyPack(
		"100 THC",								//name
		"A pack of 100 TetraHydroCarbons", 					//description
		THCSALE_PACK_ID, 					//item id
		100, 										//number currency
		GEM_CURRENCY_ITEM_ID, 							//interconnected currency itemId
		new PurchaseWithMarket(THCSALE_PACK_ID, 9.99) 	//purchase type (with Pay Real Money - MARKET - only in this case)
	);
	
	/// <summary>
	/// These are about 75% under the regular prices: 3.99 becomes 0.99, 24.99 becomes 5.99, and
	/// 49.99 becomes 11.99.
	/// </summary>
	public static VirtualCurrencyPack TWENTYGEM_PACK_75DC = new VirtualCurrencyPack(
		"20 THC 75% Off",										//name
		"A pack of 20 TetraHydroCarbons", 				//description
		TWENTYGEM_PACK_PRODUCT_75DC_ID, 					//item id
		20, 												//number currency
		GEM_CURRENCY_ITEM_ID, 							//interconnected currency itemId
		new PurchaseWithMarket(TWENTYGEM_PACK_PRODUCT_75DC_ID, 0.99) 	//purchase type (with Pay Real Money - MARKET - only in this case)
	);
	public static VirtualCurrencyPack ONEHUNDREDFIFTYGEM_75DC_PACK
		= new VirtualCurrencyPack(
			"150 THC 75% Off",								//name
			"A pack of 150 TetraHydroCarbons", 					//description
			ONEHUNDREDFIFTYGEM_PRODUCT_75DC_ID, 					//item id
			150, 										//number currency
			GEM_CURRENCY_ITEM_ID, 							//interconnected currency itemId
			new PurchaseWithMarket(ONEHUNDREDFIFTYGEM_PRODUCT_75DC_ID, 5.99) 	//purchase type (with Pay Real Money - MARKET - only in this case)
	);
	public static VirtualCurrencyPack FOURHUNDGEM_75DC_PACK 
		= new VirtualCurrencyPack(
			"400 THC 75% Off",								//name
			"A pack of 400 TetraHydroCarbons", 					//description
			FOURHUNDGEM_PRODUCT_75DC_ID, 					//item id
			400, 										//number currency
			GEM_CURRENCY_ITEM_ID, 							//interconnected currency itemId
			new PurchaseWithMarket(FOURHUNDGEM_PRODUCT_75DC_ID, 11.99) 	//purchase type (with Pay Real Money - MARKET - only in this case)
	);

	public static VirtualCurrencyPack TWENTYGEM_PACK_25DC = new VirtualCurrencyPack(
		"20 THC",									//name
		"A pack of 20 TetraHydroCarbons", 				//description
		TWENTYGEM_PACK_PRODUCT_25DC_ID, 					//item id
		20, 												//number currency
		GEM_CURRENCY_ITEM_ID, 							//interconnected currency itemId
		new PurchaseWithMarket(TWENTYGEM_PACK_PRODUCT_25DC_ID, 2.99) 	//purchase type (with Pay Real Money - MARKET - only in this case)
	);
	public static VirtualCurrencyPack ONEHUNDREDFIFTYGEM_25DC_PACK
		= new VirtualCurrencyPack(
			"150 THC",								//name
			"A pack of 150 TetraHydroCarbons", 					//description
			ONEHUNDREDFIFTYGEM_PRODUCT_25DC_ID, 					//item id
			150, 										//number currency
			GEM_CURRENCY_ITEM_ID, 							//interconnected currency itemId
			new PurchaseWithMarket(ONEHUNDREDFIFTYGEM_PRODUCT_25DC_ID, 18.99) 	//purchase type (with Pay Real Money - MARKET - only in this case)
	);
	public static VirtualCurrencyPack FOURHUNDGEM_25DC_PACK 
		= new VirtualCurrencyPack(
			"400 THC",								//name
			"A pack of 400 TetraHydroCarbons", 					//description
			FOURHUNDGEM_PRODUCT_25DC_ID, 					//item id
			400, 										//number currency
			GEM_CURRENCY_ITEM_ID, 							//interconnected currency itemId
			new PurchaseWithMarket(FOURHUNDGEM_PRODUCT_25DC_ID, 37.99) 	//purchase type (with Pay Real Money - MARKET - only in this case)
	);

	public static VirtualGood LOW_THC_HIGH_COINS_PACK = new SingleUseVG (
		"4 THC, 2000 coins",																		// name
		"A pack of 4 TetraHydroCarbons and 2000 coins", 				//description
		LOW_THC_HIGH_COINS_PACK_ID,										// item id
		new PurchaseWithMarket(LOW_THC_HIGH_COINS_PACK_ID, 0.99)										// the way this virtual good is purchased
	);
	
	public static VirtualGood BONUS_THC_150_PACK = new SingleUseVG (
		"200 THC",																		// name
		"A pack of 200 TetraHydroCarbons", 				//description
		BONUS_THC_150_PACK_ID,										// item id
		new PurchaseWithMarket(BONUS_THC_150_PACK_ID, 24.99)										// the way this virtual good is purchased
	);
	
	public static VirtualGood BIG_BONUS_THC_150_PACK = new SingleUseVG (
		"250 THC and 5000 coins",																		// name
		"A pack of 250 TetraHydroCarbons", 				//description
		BIG_BONUS_THC_150_PACK_ID,										// item id
		new PurchaseWithMarket(BIG_BONUS_THC_150_PACK_ID, 24.99)										// the way this virtual good is purchased
		);
	
	
	public static VirtualGood ALL_UPGRADES_PACK = new LifetimeVG (
		"All Upgrades Pack",																		// name
		"20,000 coins, plus coin doubler and no ads", 				//description
		ALL_UPGRADES_PACK_ID,										// item id
		new PurchaseWithMarket(ALL_UPGRADES_PACK_ID, 14.99)										// the way this virtual good is purchased
		);
	
	public static VirtualGood CHAMPIONS_PACK = new SingleUseVG (
		"Champions Pack",																		// name
		"1,000 THC and 10,000 Coins", 				//description
		CHAMPIONS_PACK_ID,										// item id
		new PurchaseWithMarket(CHAMPIONS_PACK_ID, 99.99)										// the way this virtual good is purchased
		);
	public int GetVersion() {
		// Soomla keeps the store assets it loaded before and replaces them with these only when
		// this number goes up. Raise it whenever an item, price or id in this class changes.
		return 4;	// bump this number to overwrite previous built-in store assets with changes
	}

	/// <summary>
	/// Replaces Name and Description in place on the shared static items and returns the same
	/// array, so the translation shows up in every list that holds these objects. Calling it again
	/// just looks the keys up again.
	/// </summary>
	private static VirtualGood[] convertToLocalLanguage(VirtualGood[] goods){
		foreach(VirtualGood item in goods){
			
			// This is an exact type match, so a subclass of PurchaseWithMarket would take the
			// virtual-item branch instead.
			if(typeof(PurchaseWithMarket) == item.PurchaseType.GetType())
			{
				// Market items are keyed by their market product id plus ".title" or ".desc".
				// Nothing checks for an empty result here, so a missing key replaces the English
				// default with whatever the lookup returns.
				item.Name = LanguageManager.Instance.GetTextValue(((PurchaseWithMarket)item.PurchaseType).MarketItem.ProductId + ".title");
				item.Description = LanguageManager.Instance.GetTextValue(((PurchaseWithMarket)item.PurchaseType).MarketItem.ProductId + ".desc");
			}
			else if(LanguageManager.Instance.GetTextValue(item.ItemId + ".title") != null && LanguageManager.Instance.GetTextValue(item.ItemId + ".title").Length != 0){
				// The title and description are looked up separately, so a title key without a
				// matching ".desc" key still overwrites the description.
				item.Name = LanguageManager.Instance.GetTextValue(item.ItemId + ".title");
				item.Description = LanguageManager.Instance.GetTextValue(item.ItemId + ".desc");
			}
		}
		return goods;
	}
	
	private static VirtualCurrencyPack[] convertToLocalLanguage(VirtualCurrencyPack[] goods){
		foreach(VirtualCurrencyPack item in goods){
			
			// The same exact-type rule applies here: only a plain PurchaseWithMarket counts as a
			// market item.
			if(typeof(PurchaseWithMarket) == item.PurchaseType.GetType())
			{
				item.Name = LanguageManager.Instance.GetTextValue(((PurchaseWithMarket)item.PurchaseType).MarketItem.ProductId + ".title");
				item.Description = LanguageManager.Instance.GetTextValue(((PurchaseWithMarket)item.PurchaseType).MarketItem.ProductId + ".desc");
			}
			else if(LanguageManager.Instance.GetTextValue("com.caldafen.iap." + item.ItemId + ".title") != null && LanguageManager.Instance.GetTextValue("com.caldafen.iap." + item.ItemId + ".title").Length != 0){
				item.Name = LanguageManager.Instance.GetTextValue("com.caldafen.iap." + item.ItemId + ".title");
				item.Description = LanguageManager.Instance.GetTextValue("com.caldafen.iap." + item.ItemId + ".desc");
			}
		}
		return goods;
	}

	/// <summary>
	/// This variant serves the mixed shop lists, which hold both packs and goods. It therefore
	/// tries the prefixed key first and falls back to the bare item id, covering both naming
	/// schemes above.
	/// </summary>
	private static PurchasableVirtualItem[] convertToLocalLanguage(PurchasableVirtualItem[] goods){

		foreach(PurchasableVirtualItem item in goods){
			
			if(typeof(PurchaseWithMarket) == item.PurchaseType.GetType())
			{
				item.Name = LanguageManager.Instance.GetTextValue(((PurchaseWithMarket)item.PurchaseType).MarketItem.ProductId + ".title");
				item.Description = LanguageManager.Instance.GetTextValue(((PurchaseWithMarket)item.PurchaseType).MarketItem.ProductId + ".desc");
			}
			else if(LanguageManager.Instance.GetTextValue("com.caldafen.iap." + item.ItemId + ".title") == null || LanguageManager.Instance.GetTextValue("com.caldafen.iap." + item.ItemId + ".title").Length == 0){

				if(LanguageManager.Instance.GetTextValue(item.ItemId + ".title") != null && LanguageManager.Instance.GetTextValue(item.ItemId + ".title").Length != 0){
					item.Name = LanguageManager.Instance.GetTextValue(item.ItemId + ".title");
					item.Description = LanguageManager.Instance.GetTextValue(item.ItemId + ".desc");
				}
			}
			else{
			
				item.Name = LanguageManager.Instance.GetTextValue("com.caldafen.iap." + item.ItemId + ".title");
				item.Description = LanguageManager.Instance.GetTextValue("com.caldafen.iap." + item.ItemId + ".desc");
			}
			
		}
		return goods;
	}
	 
	public VirtualCurrency[] GetCurrencies()
	{
		return new VirtualCurrency[]{COIN_CURRENCY, GEM_CURRENCY, ADVERT_CURRENCY};
	}
	
	/// <summary>
	/// Every good a player can buy or hold must be listed here to be registered with Soomla. The
	/// array is translated before it is returned.
	/// </summary>
	public VirtualGood[] GetGoods() {

		VirtualGood[] goods = new VirtualGood[]{
			SINGLELIFE,
			SINGLELIFEFREE,
			LIVES_REFILL,
			NO_ADS_LTVG,
			COIN_DOUBLER,
			
			LIFE_DISCOUNT_PACK,
			
			THC_STORY_PACK,THC_STORY_PACK2,THC_STORY_PACK3,
			THC_RUNNER_PACK,THC_RUNNER_PACK2,THC_RUNNER_PACK3,

			LOW_THC_HIGH_COINS_PACK,
			BONUS_THC_150_PACK,BIG_BONUS_THC_150_PACK,
			ALL_UPGRADES_PACK,
			CHAMPIONS_PACK,

			EP_2_LTVG,EP_3_LTVG,EP_4_LTVG,
		};
		
		return convertToLocalLanguage(goods);
	}
	
	/// <summary>
	/// Every currency pack must be registered here for Soomla to credit it. The sale and discount
	/// packs are included so that their purchases resolve.
	/// </summary>
	public VirtualCurrencyPack[] GetCurrencyPacks() {

		VirtualCurrencyPack[] goods = new VirtualCurrencyPack[]{
			FIFTYCOIN_PACK,
			FOURGEM_PACK, TWENTYGEM_PACK, ONEHUNDREDFIFTYGEM_PACK, FOURHUNDGEM_PACK,
			FIVEHUNDCOIN_PACK, ONETHOUSANDFIVEHUNDCOIN_PACK, THREETHOUSANDFIVEHUNDCOIN_PACK, FIFTYTHOUSANDCOIN_PACK,
			THCSALE_PACK,
			ONEHUNDREDFIFTYGEM_75DC_PACK,FOURHUNDGEM_75DC_PACK, TWENTYGEM_PACK_75DC,
			TWENTYGEM_SALE_PACK,
			ONEHUNDREDFIFTYGEM_SALE_PACK,
			FOURHUNDGEM_SALE_PACK,
			WATCH_AD,

		};
		return convertToLocalLanguage(goods);
	}
	
	/// <summary>
	/// No categories are defined, so the returned array is empty.
	/// </summary>
	public VirtualCategory[] GetCategories() {
		VirtualCategory[] cat = new VirtualCategory[]{
		};
		
		return cat;
	}
	
	/// <summary>
	/// This is the regular shop screen. Like the other list methods below, it builds a fresh array
	/// but reuses the shared item objects, so it runs translation over them again.
	/// </summary>
	public static PurchasableVirtualItem[] GetAllItemsForIAPStore(){
		PurchasableVirtualItem[] goods = new PurchasableVirtualItem[]{
			FOURGEM_PACK, TWENTYGEM_PACK, ONEHUNDREDFIFTYGEM_PACK, FOURHUNDGEM_PACK,
			FIVEHUNDCOIN_PACK, ONETHOUSANDFIVEHUNDCOIN_PACK, THREETHOUSANDFIVEHUNDCOIN_PACK, FIFTYTHOUSANDCOIN_PACK,
			SINGLELIFE, LIVES_REFILL, NO_ADS_LTVG, COIN_DOUBLER, WATCH_AD
			
		};
		return convertToLocalLanguage(goods);
	}
	
	/// <summary>
	/// This list matches the regular one, with the three larger gem packs swapped for their 25%
	/// sale products. The 4-gem pack stays at full price.
	/// </summary>
	public static PurchasableVirtualItem[] GetAllItemsForIAPStoreDiscount25(){
		PurchasableVirtualItem[] goods = new PurchasableVirtualItem[]{
			FOURGEM_PACK, TWENTYGEM_SALE_PACK, ONEHUNDREDFIFTYGEM_SALE_PACK, FOURHUNDGEM_SALE_PACK,
			FIVEHUNDCOIN_PACK, ONETHOUSANDFIVEHUNDCOIN_PACK, THREETHOUSANDFIVEHUNDCOIN_PACK, FIFTYTHOUSANDCOIN_PACK,
			SINGLELIFE, LIVES_REFILL, NO_ADS_LTVG, COIN_DOUBLER,
		};
		return convertToLocalLanguage(goods);
	}
	
	/// <summary>
	/// This list matches the regular one, with the three larger gem packs swapped for their 75%
	/// products.
	/// </summary>
	public static PurchasableVirtualItem[] GetAllItemsForIAPStoreDiscount75(){
		PurchasableVirtualItem[] goods = new PurchasableVirtualItem[]{
			FOURGEM_PACK, TWENTYGEM_PACK_75DC, ONEHUNDREDFIFTYGEM_75DC_PACK, FOURHUNDGEM_75DC_PACK,
			FIVEHUNDCOIN_PACK, ONETHOUSANDFIVEHUNDCOIN_PACK, THREETHOUSANDFIVEHUNDCOIN_PACK, FIFTYTHOUSANDCOIN_PACK,
			SINGLELIFE, LIVES_REFILL, NO_ADS_LTVG, COIN_DOUBLER,
		};
		
		return convertToLocalLanguage(goods);
	}
	
	/// <summary>
	/// The premium-only screen shows just the four real-money gem packs.
	/// </summary>
	public static PurchasableVirtualItem[] GetAllItemsForTHCIAPStore(){
		PurchasableVirtualItem[] goods = new PurchasableVirtualItem[]{
			FOURGEM_PACK, TWENTYGEM_PACK, ONEHUNDREDFIFTYGEM_PACK, FOURHUNDGEM_PACK,
		};
		return convertToLocalLanguage(goods);
	}
	
	/// <summary>
	/// The premium sale screen has no 4-gem pack.
	/// </summary>
	public static PurchasableVirtualItem[] GetAllItemsForTHC_SALE_IAPStore(){
		PurchasableVirtualItem[] goods = new PurchasableVirtualItem[]{
			TWENTYGEM_SALE_PACK, ONEHUNDREDFIFTYGEM_SALE_PACK, FOURHUNDGEM_SALE_PACK,
		};
		
		return convertToLocalLanguage(goods);
	}
	
}
