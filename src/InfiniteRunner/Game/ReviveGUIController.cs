/*
 * Runs the revive offer shown when a run ends. It shows either a free revive or a priced one with
 * its cost and a revive counter. countDownSlow reschedules itself once a second and keeps its
 * state only in the displayed countdown text. countDownPaused is set by the revive and store paths
 * and freezes that countdown without stopping it. The revive buttons choose between a free revive,
 * opening the store, or a paid TryRevive. hidePopup puts the countdown back to 3 for the next
 * showing.
 */
using UnityEngine;
using SmartLocalization;
namespace InfiniteRunner.Game{
public class ReviveGUIController : MonoBehaviour {
	public static ReviveGUIController instance;
	public GameObject countDownText;
	tk2dTextMesh countDownTextMesh;
	public GameObject characterText;
	tk2dTextMesh characterTextTextMesh;
	public GameObject character;
	public GameObject singleButton;
	public GameObject singleButtonText;
	public GameObject giveUpButton;
	tk2dTextMesh singleButtonTextMesh;
	public GameObject costText;
	tk2dTextMesh costTextTextMesh;
	public GameObject continueText;
	public GameObject currencyIcon;
	/// <summary>
	/// Local x of continueText when the cost text and currency icon are shown; the unpriced value
	/// below is used when they are hidden.
	/// </summary>
	float continueTextPricedPosition = 0.87f;
	float continueTextUnPricedPosition = 0.53f;
	
	PopUpType currentPopUpType;
	bool countDownPaused = false;
	public void Awake(){
		instance = this;
	}
	// Use this for initialization
	void Start () {
		singleButtonTextMesh = singleButtonText.GetComponent<tk2dTextMesh>();
		countDownTextMesh = countDownText.GetComponent<tk2dTextMesh>();		
		characterTextTextMesh = characterText.GetComponent<tk2dTextMesh>();
		costTextTextMesh = costText.GetComponent<tk2dTextMesh>();	
		countDownTextMesh.gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	/// <summary>
	/// One countdown tick, scheduled through Util.DelayCall one second after the previous tick. The
	/// value is parsed from the displayed text. If it is 1 and not paused, the run ends. Otherwise
	/// it drops by one unless paused, and the next tick is scheduled. From "3" the ticks show 2,
	/// then 1, and the third tick ends the run. While paused, ticks keep coming but the number
	/// stays put, so unpausing resumes from the same value.
	/// </summary>
	public void countDownSlow(bool dummy){

		int currentNumber = int.Parse(countDownTextMesh.text);
		if(currentNumber == 1 && !countDownPaused){
			countDownText.SetActive(false);
			GUIManagerInGame.instance.ShowGUI(GUIState.EndGame);
			DataManager.instance.GameOver(false);
			if(GameManager.instance.gaimAim == GameAim.Endless){
				IntroManager.instance.startOutroSuccess(0.4f);
			}else{
				IntroManager.instance.startOutroCrash(0.4f);
			}
		}else{
			if(!countDownPaused){
				currentNumber--;
			}
			countDownTextMesh.text = currentNumber.ToString();
			StartCoroutine(InfiniteRunner.Util.Util.DelayCall(new InfiniteRunner.Util.Util.Del(countDownSlow), 1f,true));
		}
	}
	
	/// <summary>
	/// Ends the run at once with the same steps the countdown takes at 1, passing 0.4f to the
	/// outro.
	/// </summary>
	public void GiveUp(){
		GUIManagerInGame.instance.ShowGUI(GUIState.EndGame);
		DataManager.instance.GameOver(false);
		if(GameManager.instance.gaimAim == GameAim.Endless){
			IntroManager.instance.startOutroSuccess(0.4f);
		}else{
			IntroManager.instance.startOutroCrash(0.4f);
		}
	}
	
	/// <summary>
	/// A persisted counter of revive presses decides the store's promo flag. At 5 or more the flag
	/// is set and the counter resets to 0; otherwise the counter grows by one. With the counter at
	/// 4, a press makes it 5 without the promo; the next press sees 5, sets the promo and resets.
	/// The counter moves on every press, even when the revive turns out to be free.
	/// </summary>
	public void RideOn(){
		bool promoActive = false;
		if(DataManager.instance.getRevivesTHCWithoutPurchase() >= 5){
			promoActive = true;
			DataManager.instance.setRevivesTHCWithoutPurchase(0);
		}else{
			DataManager.instance.setRevivesTHCWithoutPurchase(DataManager.instance.getRevivesTHCWithoutPurchase()+1);
		}
		// Free revives come first; otherwise the store opens when a revive cannot be bought, and
		// TryRevive runs when it can.
		if(GameManager.instance.FreeRevives){
			GameManager.instance.FreeRevive();
		}else if(!DataManager.instance.CanPurchaseRevive()){
			IAPStore.instance.showTHCReviveStore(promoActive);
		}else{
			GameManager.instance.TryRevive();
		}
	}
	
	public void showPopup(){
		gameObject.SetActive(true);
		// Start runs again after activation to refetch the meshes, and it hides the countdown text
		// each time.
		Start ();
		characterTextTextMesh.text = string.Empty;
		// Tutorial or free-revive mode: no price, no give-up button, and continueText moves to the
		// unpriced x.
		if(GameManager.instance.showTutorial || GameManager.instance.FreeRevives){
			//NO MORE COUNTDOWN
			countDownText.SetActive(false);
			countDownTextMesh.text = string.Empty;
			costText.SetActive(false);
			currencyIcon.SetActive(false);
			characterTextTextMesh.text = LanguageManager.Instance.GetTextValue("button.freerevive");
			Vector3 pos = continueText.transform.localPosition;
			pos.x = continueTextUnPricedPosition;
			continueText.transform.localPosition = pos;
			giveUpButton.SetActive(false);
		}else{
			
			//show with cost
			giveUpButton.SetActive(true);
			Vector3 pos = continueText.transform.localPosition;
			pos.x = continueTextPricedPosition;
			continueText.transform.localPosition = pos;
			costText.SetActive(true);
			currencyIcon.SetActive(true);
			// The cost text ends in " x " to sit beside the currency icon. The counter is
			// one-based, so with GetReviveCount() at 0 it reads "Revive 1 of " followed by
			// MAX_REVIVES.
			costTextTextMesh.text = DataManager.instance.GetReviveCost()+" x ";
			characterTextTextMesh.text = "Revive "+(DataManager.instance.GetReviveCount()+1)+" of "+DataManager.MAX_REVIVES;
		}
		countDownPaused = false;		
	}
	
	/// <summary>
	/// Resetting the text to "3" and unpausing gives the next showing a full countdown.
	/// </summary>
	public void hidePopup(){
		gameObject.SetActive (false);
		countDownPaused = false;
		countDownTextMesh.text = "3";
		giveUpButton.SetActive(false);
	}
	
	/// <summary>
	/// Same counting and choice as RideOn, but it also pauses the countdown while the store is open
	/// or a paid revive runs. After a paid revive it puts the countdown text back to "3".
	/// </summary>
	public void buttonRevivePressed(){
		bool promoActive = false;
		if(DataManager.instance.getRevivesTHCWithoutPurchase() >= 5){
			promoActive = true;
			DataManager.instance.setRevivesTHCWithoutPurchase(0);
		}else{
			DataManager.instance.setRevivesTHCWithoutPurchase(DataManager.instance.getRevivesTHCWithoutPurchase()+1);
		}
		if(GameManager.instance.FreeRevives){
			GameManager.instance.FreeRevive();
		}else if(!DataManager.instance.CanPurchaseRevive()){
			countDownPaused = true;
			IAPStore.instance.showTHCReviveStore(promoActive);
		}else{
			GameManager.instance.TryRevive();
			countDownPaused = true;
			countDownTextMesh.text = "3";
		}
	}
	
	/// <summary>
	/// Closes the store and revives only when a revive can now be bought; otherwise nothing
	/// changes.
	/// </summary>
	public void checkForCostAvailable(){
		//no funds ? does nothing, otherwise, revive and goes straight to tap screen
		if(!DataManager.instance.CanPurchaseRevive()){
			return;
		}else{
			IAPStore.instance.gameObject.SetActive(false);
			GameManager.instance.TryRevive();
			countDownPaused = true;
			countDownTextMesh.text = "3";
		}
	}
	
	/// <summary>
	/// Unpauses the countdown, so the next tick counts down again.
	/// </summary>
	public void IAPCancelled(){
		countDownPaused = false;
	}
	
	
}
}
