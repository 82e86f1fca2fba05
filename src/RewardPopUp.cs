/*
 * Runs a 30-day daily reward calendar kept in PlayerPrefs: the index of the last claimed day, plus
 * the UTC year, month, day, hour and minute of that claim. isRewardAvailable compares the stored
 * time with now and can reset the streak. updateDialog redraws the 30 day slots from that state.
 * rewardPressed grants the next day's amount, saves the new index and time, and redraws.
 */
using System;
using UnityEngine;
using SmartLocalization;
public class RewardPopUp : MonoBehaviour
{
	
    public GameObject panelParent;
    public tk2dTextMesh titleText;
    public tk2dTextMesh descriptionText;
	public GameObject rewardsParent;
	public static RewardPopUp instance;
	/// <summary>
	/// Parallel tables with 30 entries, indexed by day minus one. Type 1 shows the coins icon and
	/// passes true to AdjustTotalCoins; any other type shows the THC icon and passes false.
	/// </summary>
	int[] rewardNumber = {100,150,200,300,400,4,5,6,7,500,600,700,7,8,800,900,1000,1100,9,10,11,1200,1300,1400,1500,1600,1800,12,13,14};
	int[] rewardType = {1,1,1,1,1,2,2,2,2,1,1,1,2,2,1,1,1,1,2,2,2,1,1,1,1,1,1,2,2,2};
 
    void Start()
    {
		// The slots are drawn here and after each claim; showDialog only activates the panel.
		hideDialog();
		updateDialog();
		instance = this;
    }

    void Update()
    {
    
    }
	
	public void showDialog(){
		panelParent.SetActive(true);
	}
	
	/// <summary>
	/// With no stored year nothing was ever claimed, so a reward is ready. Otherwise the hours
	/// since the stored claim minute decide: under 24 gives nothing, and 24 to 48 offers the next
	/// day. Over 48 offers a reward but writes -1 as the index, so day 1 comes next. Claimed at
	/// 10:00 UTC, a check at 11:00 next day sees 25 hours; at 12:00 two days later it sees 50 and
	/// resets.
	/// </summary>
	public bool isRewardAvailable(){
		int lastRewardWon = PlayerPrefs.GetInt("DailyRewards_lastRewardWon",-1);
		int lastRewardWonYear = PlayerPrefs.GetInt("DailyRewards_lastRewardWonYear",0);
		int lastRewardWonMonth = PlayerPrefs.GetInt("DailyRewards_lastRewardWonMonth");
		int lastRewardWonDay = PlayerPrefs.GetInt("DailyRewards_lastRewardWonDay");
		int lastRewardWonHour = PlayerPrefs.GetInt("DailyRewards_lastRewardWonHour");
		int lastRewardWonMinute = PlayerPrefs.GetInt("DailyRewards_lastRewardWonMinute");
		bool rewardIsAvailable = false;
        if (lastRewardWonYear == 0)
        {
			rewardIsAvailable = true;
		}else{
			DateTime lastReward = new DateTime(lastRewardWonYear,lastRewardWonMonth,lastRewardWonDay,lastRewardWonHour,lastRewardWonMinute,0);
			DateTime currentDate = DateTime.UtcNow;
			TimeSpan span = currentDate.Subtract(lastReward);
			if(span.TotalHours >= 24 && span.TotalHours <= 48){
				rewardIsAvailable = true;
			}else if(span.TotalHours > 48){
				rewardIsAvailable = true;
				lastRewardWon = -1;
				PlayerPrefs.SetInt("DailyRewards_lastRewardWon", -1);
			}			
		
		}		
		return rewardIsAvailable;
	}
	
	
	
	private void updateDialog(){
		// Called before the index is read because it may reset it to -1.
		bool rewardIsAvailable = isRewardAvailable();
		int lastRewardWon = PlayerPrefs.GetInt("DailyRewards_lastRewardWon",-1);
		for(int i = 0; i < 30; i++){
			// Slots are children "Reward1" to "Reward30", each with Tick, DayText, CoinTHC and
			// AmountText children.
			Transform singleReward = rewardsParent.transform.FindChild("Reward"+(i+1));
			Transform singleTickParent = singleReward.FindChild("Tick");
			Transform singleTextParent = singleReward.FindChild("DayText");
			tk2dTextMesh singleText = singleTextParent.GetComponent<tk2dTextMesh>();
			Transform singleIconParent = singleReward.FindChild("CoinTHC");
			tk2dSprite singleIcon = singleIconParent.GetComponent<tk2dSprite>();
			Transform singleAmountParent = singleReward.FindChild("AmountText");
			tk2dTextMesh singleAmount = singleAmountParent.GetComponent<tk2dTextMesh>();
			//Texts
			singleText.text = LanguageManager.Instance.GetTextValue("text.day")+" "+(i+1);
			if(rewardType[i]==1){
				singleIcon.SetSprite("HeaderMenu_Bar_CoinsIcon");
			}else{
				singleIcon.SetSprite("HeaderMenu_Bar_THCsIcon");					
			}
			singleAmount.text = string.Empty+rewardNumber[i];
			//Tick/Icons
			if(lastRewardWon >= i){
				singleTickParent.gameObject.SetActive(true);
				singleTextParent.gameObject.SetActive(true);
				singleIconParent.gameObject.SetActive(false);
				singleAmountParent.gameObject.SetActive(false);
			}else{
				singleTickParent.gameObject.SetActive(false);
				singleTextParent.gameObject.SetActive(true);
				singleIconParent.gameObject.SetActive(true);
				singleAmountParent.gameObject.SetActive(true);
			}
			if(lastRewardWon+1 == i && rewardIsAvailable){
				singleText.text = "CLAIM";
			}
			
		}
		
	}
	
	public void rewardPressed(){
		if(isRewardAvailable()){
			int lastRewardWon = PlayerPrefs.GetInt("DailyRewards_lastRewardWon",-1);
			// The stored index stays in -1 to 28, so nextReward is always 0 to 29 and within both
			// tables.
			int nextReward = lastRewardWon +1;
			if(rewardType[nextReward]==1){
				DataManager.instance.AdjustTotalCoins (rewardNumber[nextReward], true);
			}else{
				DataManager.instance.AdjustTotalCoins(rewardNumber[nextReward], false);
			}
			if(nextReward >= 29){
				//all 30 days claimed, restart from the first day
				nextReward = -1;
			}
			PlayerPrefs.SetInt("DailyRewards_lastRewardWon", nextReward);
			// The claim time is stored as UTC parts to the minute, matching how isRewardAvailable
			// rebuilds it with zero seconds.
			DateTime currentDate = DateTime.UtcNow;
			PlayerPrefs.SetInt ("DailyRewards_lastRewardWonYear", currentDate.Year);
			PlayerPrefs.SetInt ("DailyRewards_lastRewardWonMonth", currentDate.Month);
			PlayerPrefs.SetInt ("DailyRewards_lastRewardWonDay", currentDate.Day);
			PlayerPrefs.SetInt ("DailyRewards_lastRewardWonHour", currentDate.Hour);
			PlayerPrefs.SetInt ("DailyRewards_lastRewardWonMinute", currentDate.Minute);
			updateDialog();		
		}
	}
	
	public void hideDialog(){
		if(panelParent != null){
			panelParent.SetActive(false);
		}
	}
	
	
	
	/// <summary>
	/// Closes the panel without claiming.
	/// </summary>
	public void LeftButtonPressed(){
		panelParent.SetActive(false);    
		
		
	}
}
