/*
 * Turns a received push notification into a gift or offer panel. Update polls the notifications
 * manager each frame and takes at most one notification. It reads the package id and push id from
 * the notification's user data, sends an analytics event for the push id, and calls showDialog.
 * showDialog fills the panel for that package and loads a character and a gift prefab from
 * Resources. LeftButtonPressed then plays the gift animation or opens a discounted store, and
 * clears the package id. pkgType, pkgValue, prefab1ToDisplay and bonusIsCoins carry the chosen
 * package from showDialog to the button and PlayAnim.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using InfiniteRunner.Game;

public class PushPopUp : MonoBehaviour
{
	
    /// <summary>
    /// Package id from the "pkg" entry; at 0 showDialog shows nothing and the button does nothing.
    /// </summary>
    private int pkgType;
    /// <summary>
    /// Gift amount; PlayAnim splits it across five animated items.
    /// </summary>
    private int pkgValue;
	/// <summary>
	/// Resources path of the gift prefab; empty means the package shows no gift item.
	/// </summary>
	string prefab1ToDisplay = string.Empty;
	
	
	public GameObject panelParent;
	public GameObject characterParent;
	public tk2dTextMesh titleText;
	public tk2dTextMesh descriptionText;
	public tk2dTextMesh buttonLeft;
	public GameObject item1Parent;
	public GameObject item2Parent;
	public GameObject item3Parent;
	public tk2dSprite backgroundSprite;
	public Transform coinsGUI;
	public Transform thcGUI;
	private UTNotifications.ReceivedNotification notification;
	
	private Vector3 animationEndPoint;
	/// <summary>
	/// True only for the coin package; it picks the animation target and is passed to each
	/// animation.
	/// </summary>
	private bool bonusIsCoins;
	
	public static PushPopUp instance;

    void Start()
    {
		hideDialog();
		instance = this;
    }

    void Update()
    {
        // The entry notification is taken first and cleared at once, so it is handled only once.
        // Only when there is none is the latest received notification used.
        notification = NotificationsManager.Instance.EntryNotification;
        NotificationsManager.Instance.EntryNotification = null;
        if (notification == null)
        {
            notification = NotificationsManager.Instance.GetLatestNotification();
            if (notification == null)
            {
                return;
            }
			
        }
        // Clearing the manager's list keeps the same notification from being found again next
        // frame.
        NotificationsManager.Instance.clearNotifications();
		

        pkgType = 0;
        if (notification.userData.ContainsKey("pkg"))
        {
            // Convert.ToInt32 throws if the value is not numeric. Without "pkg", pkgType is 0.
            pkgType = Convert.ToInt32(notification.userData["pkg"]);
            if (Debug.isDebugBuild) Debug.Log("got pkg id : " + pkgType);
        }
        else
        {
            if (Debug.isDebugBuild) Debug.LogWarning("No Package with notification");
        }

        if (notification.userData.ContainsKey("p"))
        {
            // Optional push id, reported as a design event named "PushOpened:push_" followed by
            // the number.
            int pushId = Convert.ToInt32(notification.userData["p"]);

            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("PushOpened:push_"+pushId);




        }
		
		// Runs for every notification found, including those with no package, because showDialog
		// returns early itself on pkgType 0.
		showDialog();



    }
	
	public void showDialog(){
		if(pkgType == 0){
			return;
		}
		// Darkens the backdrop to part-transparent black, alpha 149 of 255.
		backgroundSprite.color = new Color(0f,0f,0f,149f/255);
		// Each pass destroys the next child: Destroy is deferred to the end of the frame, so the
		// children stay in place while the loop runs.
		for( int i = 0; i < item1Parent.transform.childCount; i++ ){
			Destroy(item1Parent.transform.GetChild(i).gameObject);
		}
		for( int i = 0; i < item2Parent.transform.childCount; i++ ){
			Destroy(item2Parent.transform.GetChild(i).gameObject);
		}
		for( int i = 0; i < item3Parent.transform.childCount; i++ ){
			Destroy(item3Parent.transform.GetChild(i).gameObject);
		}
		for( int i = 0; i < characterParent.transform.childCount; i++ ){
			Destroy(characterParent.transform.GetChild(i).gameObject);
		}
		// Default character prefab. Every listed package replaces it with the same other prefab.
		// An unlisted id keeps this default and leaves the title and description as they were.
		string image1ToLoad = "Modo1";
		
		
		Soomla.Store.MarketItem testItem = null;
		
		// Reset so only coin gifts fly toward the coins counter, and only gifts show a prefab.
		bonusIsCoins = false;
		prefab1ToDisplay = string.Empty;
		
		// Package table: 1 sets the Coins prefab and pkgValue 500. 2 and 100 set the THC prefab
		// with 5 and 500. 3 and 4 set only text, so they keep the previous pkgValue. -1 is a test
		// entry with the Coins prefab.
		switch(pkgType){
			case -1:
			titleText.text = "Testing";
			descriptionText.text = "Again....testing";
			buttonLeft.text = SmartLocalization.LanguageManager.Instance.GetTextValue("button.claim");
			image1ToLoad = "Vinnie1_ad";		
			prefab1ToDisplay = "Coins";
			testItem = ((Soomla.Store.PurchaseWithMarket)Soomla.Store.StoreInfo.GetPurchasableItemWithProductId ("com.caldafen.iap.coin_doubler").PurchaseType).MarketItem;
			
			
			break;
			case 1:
			//500
			titleText.text = "Here's some coins bro!";
			// The body comes from the notification text; the titles are fixed strings.
			descriptionText.text = notification.text;
			buttonLeft.text = SmartLocalization.LanguageManager.Instance.GetTextValue("button.claim");
			image1ToLoad = "Vinnie1_ad";		
			prefab1ToDisplay = "Coins";
			pkgValue = 500;
			bonusIsCoins = true;
			break;
			case 2:
			titleText.text = "Here's some THC bro!";
			descriptionText.text = notification.text;
			buttonLeft.text = SmartLocalization.LanguageManager.Instance.GetTextValue("button.claim");	
			image1ToLoad = "Vinnie1_ad";		
			prefab1ToDisplay = "THC";
			pkgValue = 5;
			break;
			case 3:
			titleText.text = "Here's some deals bro!";
			descriptionText.text = notification.text;
			buttonLeft.text = SmartLocalization.LanguageManager.Instance.GetTextValue("button.claim");
			image1ToLoad = "Vinnie1_ad";		
			break;
			case 4:
			titleText.text = "Here's some deals bro!";
			descriptionText.text = notification.text;
			buttonLeft.text = SmartLocalization.LanguageManager.Instance.GetTextValue("button.claim");		
			image1ToLoad = "Vinnie1_ad";		
			break;
			
			case 100:
			//500
			titleText.text = "Here's some THC bro!";
			descriptionText.text = notification.text;
			buttonLeft.text = SmartLocalization.LanguageManager.Instance.GetTextValue("button.claim");
			image1ToLoad = "Vinnie1_ad";		
			prefab1ToDisplay = "THC";
			pkgValue = 500;
			break;
			
		}
		
		panelParent.SetActive(true);
		
		// Instantiate creates the object without a parent. Its prefab-local scale and position are
		// saved first because assigning a parent keeps the world placement and so changes the
		// local values. They are restored once the object is under characterParent.
		GameObject character = (GameObject)Instantiate(Resources.Load(image1ToLoad, typeof(GameObject)));
		Vector3 courantScale = character.transform.localScale;
		Vector3 currentPos = character.transform.localPosition;
		character.transform.parent = characterParent.transform;
		character.transform.localScale = courantScale;
		character.transform.localPosition = currentPos;




		if(prefab1ToDisplay != string.Empty){
			// The gift prefab is reparented under item1Parent the same way and enlarged by 1.2.
			GameObject newPrefab = (GameObject)Instantiate(Resources.Load(prefab1ToDisplay, typeof(GameObject)));
			courantScale = newPrefab.transform.localScale;
			currentPos = newPrefab.transform.localPosition;
			newPrefab.transform.parent = item1Parent.transform;
			newPrefab.transform.localScale = courantScale*1.2f;
			newPrefab.transform.localPosition = currentPos;
		}	
		
		
		
	}
	
	
	/// <summary>
	/// Start calls this, so the panel begins hidden when one is assigned.
	/// </summary>
	public void hideDialog(){
		if(panelParent != null){
			panelParent.SetActive(false);
		}
	}
	
	
	
	/// <summary>
	/// Claim button. Packages -1, 1, 2 and 100 start PlayAnim, which closes the panel when it
	/// finishes. 3 and 4 set the matching discount flag, open the discounted store and close the
	/// panel at once. 0 or an unlisted id does nothing.
	/// </summary>
	public void LeftButtonPressed(){
		switch(pkgType){
			case -1:
			if (Debug.isDebugBuild) Debug.Log("test complete");
			StartCoroutine(PlayAnim());						
			break;
			case 1:
			//500 coins
			StartCoroutine(PlayAnim());			
			break;
			case 2:
			//5x THC
			StartCoroutine(PlayAnim());			
			break;
			case 3:
			//25% discount
			DataManager.instance.setIsIn25PCDiscount();
			IAPStore.instance.showGEMSStoreDiscount25();
			panelParent.SetActive(false);
			break;
			case 4:
			//75% discount
			DataManager.instance.setIsIn75PCDiscount();
			IAPStore.instance.showGEMSStoreDiscount75();
			panelParent.SetActive(false);
			break;
			
			case 100:
			//500THC
			StartCoroutine(PlayAnim());			
			break;
			
		}       
		// A gift is claimed once: a second press before the panel closes finds no package.
		pkgType = 0;
		
	}
	
	/// <summary>
	/// Spawns five copies of the gift prefab a quarter second apart. Each gets a NotificationAnim
	/// from item1Parent toward a point taken from coinsGUI or thcGUI by bonusIsCoins, over 2f,
	/// carrying Math.Round(pkgValue / 5f): 500 gives 100 per copy and 5 gives 1. It reads
	/// prefab1ToDisplay, pkgValue and bonusIsCoins, which stay set after LeftButtonPressed clears
	/// pkgType.
	/// </summary>
	IEnumerator PlayAnim(){
		int count = 0;
		while(count < 5){
			GameObject newPrefab = (GameObject)Instantiate(Resources.Load(prefab1ToDisplay, typeof(GameObject)));
			Vector3 world2local = item1Parent.transform.TransformVector(item1Parent.transform.position);
			Vector3 startPoint = new Vector3(world2local.x,world2local.y,world2local.z);
			float zLocal = world2local.z;
			if(bonusIsCoins){
				world2local = coinsGUI.TransformVector(coinsGUI.position);
			}else{
				world2local = coinsGUI.TransformVector(thcGUI.position);
			}
			// The end point keeps the start's z, so only x and y change along the path.
			Vector3 endPoint = new Vector3(world2local.x,world2local.y,zLocal);
			NotificationAnim anim = newPrefab.AddComponent<NotificationAnim>();
			anim.StartAnim(startPoint, endPoint, 2f, (int)Math.Round(pkgValue/5f), bonusIsCoins);
			yield return new WaitForSeconds(.25f);
			count++;
		}
		// Reached after the fifth wait, about 1.25 seconds after the first copy.
		panelParent.SetActive(false);
	}
}
