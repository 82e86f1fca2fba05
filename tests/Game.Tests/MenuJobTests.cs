// The main menu played through the host: commands in, the screen and the game's state out.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GameAnalyticsSDK.Setup;
using InfiniteRunner.Game;
using MiniGames;
using SmartLocalization;
using Soomla.Store;
using UnityEngine;
using Xunit;
using StudioGame = GameAnalyticsSDK.Setup.Game;

namespace Game.Tests
{
    /// <summary>
    /// Each test drives the menu scene through Run's text commands and reads the outcome either
    /// from Run's returned text or straight from the game's singletons; tests that need the
    /// tutorial done, coins or unlocked levels set these up through DataManager before clicking.
    /// </summary>
    public class MenuJobTests : HostTest
    {
        static DataManager Data => DataManager.instance;
        /// <summary>
        /// Coins and Thc read the store's currency balances, so assertions check what the store
        /// holds rather than what a menu label prints.
        /// </summary>
        static int Coins => BMFMIAPStoreAssets.COIN_CURRENCY.GetBalance();
        static int Thc => BMFMIAPStoreAssets.GEM_CURRENCY.GetBalance();
        /// <summary>
        /// Expected strings go through the localization lookup, so the tests follow the language
        /// file instead of hard-coding its wording.
        /// </summary>
        static string Text(string key) => LanguageManager.Instance.GetTextValue(key);

        static string Label(GameObject go) => go.GetComponent<tk2dTextMesh>().text;
        /// <summary>
        /// Copies made from a prefab carry Unity's "(Clone)" suffix; only copies active in the
        /// hierarchy count, so hidden or disabled copies do not inflate the numbers.
        /// </summary>
        static List<GameObject> Instances(string prefab) => Engine.Objects.Where(go => go.name == prefab + "(Clone)" && go.activeInHierarchy).ToList();

        // The names of the open panels, from the screen's "open:" line.
        static string[] Open() => Run("screen").Split('\n')[1].Substring("open: ".Length).Split(", ");

        /// <summary>
        /// Writes the tutorial state directly instead of playing it; the endless run, the next
        /// episode, the leaderboard and the gallery stay shut before it, as the tests below show.
        /// </summary>
        static void FinishTutorial() => Data.setTutorialIntroState(TutorialIntroState.tutorialDone);

        [Fact]
        public void MenuButtonsSaveTheAudioSwitchesAndKeepTheirGates()
        {
            // Both switches go off before the check, so the OR fails if either one is still on.
            Run("click AudioMusicOff", "click AudioSFXOff");
            Assert.False(Data.getAudioMusicOn() || Data.getAudioSFXOn());
            Run("click AudioMusicOn");
            Assert.True(Data.getAudioMusicOn());
            // The garage's, the leaderboard's (its friends invite too) and a locked episode's buttons are not there on the open
            // episode 1's map, nor a level's way back to the menu.
            Assert.Equal("error: no button StorePurchase\nerror: no button HighScoresFriends\nerror: no button BuyEpisodeNow\n" +
                "error: no button FacebookLoginOrInviteForCoins\nerror: no button MainMenuRestart\n", Run("click StorePurchase",
                "click HighScoresFriends", "click BuyEpisodeNow", "click FacebookLoginOrInviteForCoins", "click MainMenuRestart"));

            // With the tutorial unfinished, the endless start is refused: after 150 frames the
            // scene is still MAIN.
            Run("click StartEndlessGame", "frames 150");
            Assert.Equal("MAIN", Engine.CurrentScene);
            Run("click HighScoresOpen", "click MenuGallery");
            Assert.DoesNotContain("HighScorePanel", Open());
            Assert.DoesNotContain("MenuBarManager/panelGallery", Open());

            // With every life still held, the lives shop does not open; once one life is taken
            // away, the same click opens the store panel.
            Run("click MenuIAPStoreLives");
            Assert.DoesNotContain("MenuBarManager/panelIAPStore", Open());
            Data.AdjustLives(-1);
            Run("click MenuIAPStoreLives");
            Assert.Contains("MenuBarManager/panelIAPStore", Open());

            Assert.Contains("mainText: " + Text("popup.episodelocked1"), Run("click ShowPopUpEpisodeLocked", "screen"));
            Run("click DropDownMenuToggle");
            Assert.Contains("GUIManagerMainMenu/dropDownMenu", Open());
        }

        // The garage's biker steps round the three; its info and choice follow. The rocket, bought for the chosen
        // biker, fires at a goon on its ride, a level won as that biker unlocks gallery item 2, and its own level starts.
        [Fact]
        public void GarageChoosesTheBikerAndBuysTheRocket()
        {
            // Two episodes and level 2 of the third are unlocked and 200 coins added, so the
            // garage, the purchase and the later level on episode index 2 are all reachable.
            FinishTutorial();
            Data.AdjustTotalCoins(200, true);
            Data.setEpisodeUnlocked(2);
            Data.setLevelUnlocked(2, 2, true);
            // One step back and two forward leave a net step of one from the first biker shown, so
            // both the preview and the info title must match Garage_Biker1.
            string screen = Run("click Store", "click StorePrevious", "click StoreNext", "click StoreNext", "click ShowCurrentBikeInfo", "screen");
            Assert.Contains("storeItemPreview [Garage_Biker1]", screen);
            Assert.Contains("title: " + Text("bikers.modoTitle"), screen);
            // With 200 coins, two purchase presses end at rocket level 1 with the not-enough-coins
            // title showing.
            screen = Run("click SelectCurrentBiker", "click StoreTogglePowerUps", "click StorePurchase", "click StorePurchase", "screen");
            Assert.Contains("storePowerUpImage [PowerUp_Rocket]", screen);
            Assert.Contains("titleText: " + Text("advertisement.NotEnoughCoinsForUpgradeTitle"), screen);
            Assert.Equal(1, Data.GetCurrenCharacterPowerUpLevel(PowerUpTypes.Rocket));

            // Sixty frames after the intro skip are enough for the rocket to launch at a goon,
            // which the launch sound and the +1000 kill text confirm.
            screen = Run("click OpenEpisodes", "send LevelMarker0 gotoLevel", "frames 130", "send IntroManager skip", "frames 60", "screen");
            Assert.Contains("audio rocketLaunchSFX", screen);
            Assert.Contains("killTextMeshPrefab(Clone): +1000", screen);
            // 1800 frames run the level out, and the intro's next closes its ending so the reward
            // is recorded.
            Run("frames 1800", "send IntroManager next", "frames 30");
            Assert.True(Data.isGalleryItemUnlocked(2));
            // Two steps move the map to episode index 2, and marker 2 loads level_E3_L3: the map's
            // zero-based episode 2 and level 2 become the one-based names E3 and L3.
            Run("send EpisodeManager nextEpisodeScreen", "send EpisodeManager nextEpisodeScreen", "send LevelMarker2 gotoLevel", "frames 130");
            Assert.Equal("level_E3_L3", Engine.CurrentScene);
        }

        [Fact]
        public void MenuBarKeepsOnePanelOpenAndBackClosesIt()
        {
            // Opening a second panel from the bar closes the first, so no more than one bar panel
            // is open at a time.
            Run("click MenuSocial");
            Assert.Contains("MenuBarManager/panelSocial", Open());
            Run("click MenuMessages");
            Assert.Contains("MenuBarManager/panelMessages", Open());
            Assert.DoesNotContain("MenuBarManager/panelSocial", Open());
            Assert.True(MenuBarManager.instance.IsMenuActive());
            Run("click MenuBack");
            Assert.False(MenuBarManager.instance.IsMenuActive());
            Assert.DoesNotContain("MenuBarManager/panelMessages", Open());
        }

        [Fact]
        public void EpisodeMapShowsMarkersAndNavigatesOnceTheTutorialIsDone()
        {
            // A new save opens on the first episode's map.
            string screen = Run("screen");
            Assert.Contains("episodeNumberTextObject: " + Text("general.episode") + " 1:", screen);
            Assert.Contains("image [Marker_E1_L1]", screen);
            // Only the first level's marker is built on a new save, while the episode list holds
            // four entries.
            Assert.Single(Instances("LevelMarker"));
            Assert.Equal(4, Instances("EpisodeListItem").Count);

            // Before the tutorial is done, paging to the next episode is ignored and the current
            // episode stays 0.
            Run("send EpisodeManager nextEpisodeScreen");
            Assert.Equal(0, Data.getCurrentEpisode());

            FinishTutorial();
            Run("send EpisodeManager nextEpisodeScreen");
            // Two frames let the page change reach the screen before it is read.
            screen = Run("frames 2", "screen");
            Assert.Contains("episodeNameTextObject2: " + Text("episode2.name"), screen);
            // The screen text escapes line breaks, so the expected localized text has its newlines
            // turned into a literal backslash-n.
            Assert.Contains("episodeLockedText: " + Text("episode.unlocktext").Replace("\n", "\\n"), screen);
            Assert.Contains("episodeUnlockNowObject: " + Text("button.buyepisode") + " $1.99", screen);
            Assert.Contains("EpisodeManager/prevButton", Open());

            // A swipe to the right goes back to the first episode.
            Run("touch 100 300 Began", "frames 1", "touch 400 300 Moved", "frames 1", "touch 400 300 Ended", "frames 1");
            // The touch moves from x 100 to x 400, a swipe to the right, which takes the map from
            // episode index 1 back to 0.
            Assert.Equal(0, Data.getCurrentEpisode());

            Run("send EpisodeManager toggleEpisodeList");
            Assert.Contains("EpisodeManager/episodeListAlpha", Open());
            // Picking the locked second episode keeps the list open; only picking the open first
            // episode closes it.
            Run("send EpisodeListItem1 openEpisode");
            Assert.Contains("EpisodeManager/episodeListAlpha", Open());
            Run("send EpisodeListItem0 openEpisode");
            Assert.DoesNotContain("EpisodeManager/episodeListAlpha", Open());

            // A completed level's marker is shrunk, an unlocked one keeps its size.
            PlayerPrefs.SetInt("completed_E0_L0", 1);
            // Level 0 is marked completed through its "completed_E0_L0" key and level 1 is
            // unlocked; MAIN is reloaded so the markers are rebuilt from these values, giving
            // scales 0.6 and 1.
            Data.setLevelUnlocked(0, 1, true);
            Run("load MAIN");
            Assert.Equal(new[] { 0.6f, 1f }, Instances("LevelMarker").Select(m => m.GetComponent<LevelMarker>().imageParent.transform.localScale.x));
        }

        [Fact]
        public void BuyingALockedEpisodeIsUnpaidAndKeepsItLocked()
        {
            FinishTutorial();
            // A real-money purchase cannot complete in the host, so the failure popup shows and
            // episode index 1 stays locked.
            Run("send EpisodeManager nextEpisodeScreen", "click BuyEpisodeNow", "frames 2");
            Assert.Contains("title: " + Text("popup.purchaseFailedTitle"), Run("screen"));
            Assert.False(Data.isEpisodeUnlocked(1));
        }

        [Fact]
        public void StartingAStoryLevelSpendsALifeAndLoadsItsScene()
        {
            // Ten frames in, a life is already spent and the loading panel is open; the scene
            // itself only arrives after the further 120 frames.
            Run("send LevelMarker0 gotoLevel", "frames 10");
            Assert.Equal(4, Data.GetLives());
            Assert.Contains("GUIManagerMainMenu/loadingPanel", Open());
            Run("frames 120");
            Assert.Equal("level_E1_L1", Engine.CurrentScene);
        }

        [Fact]
        public void NoLivesOpensTheOutOfLivesPanelAndRequirementsShowADialog()
        {
            // Removing five lives leaves none, so the level marker opens the out-of-lives panel
            // instead of loading.
            Data.AdjustLives(-5);
            Run("send LevelMarker0 gotoLevel");
            Assert.Contains("GUIManagerMainMenu/outOfLivesPanel", Open());
            Run("click CloseOutOfLives");
            Assert.DoesNotContain("GUIManagerMainMenu/outOfLivesPanel", Open());

            // MAIN is reloaded so that the newly unlocked level 2 gets its marker; its start then
            // shows the requirement dialog instead of loading.
            Data.setLevelUnlocked(0, 2, true);
            Run("load MAIN", "send LevelMarker2 gotoLevel");
            Assert.Contains("title: " + Text("popup.requirementTitle"), Run("screen"));
        }

        [Fact]
        public void EndlessRunLoadsItsSceneAfterTheTutorial()
        {
            FinishTutorial();
            Run("click StartEndlessGame", "frames 150");
            Assert.Equal("level_endless_E1", Engine.CurrentScene);
            // The endless scene sets the game aim to Endless, unlike the story levels.
            Assert.Equal(GameAim.Endless, GameManager.instance.gaimAim);
        }

        [Fact]
        public void PopupsShowTheirTextsAndButtonsClose()
        {
            // The welcome popup is shown through the singleton, with no menu click behind it.
            PopUpGUIController.instance.showPopup(PopUpType.welcomeToGame);
            string screen = Run("screen");
            Assert.Contains("characterText: " + Text("popup.welcometext"), screen);
            Assert.Contains("singleButtonText: " + Text("popup.buttonLetsGo"), screen);
            Run("send PopUp buttonOKPressed");
            Assert.DoesNotContain("PopUp", Open());

            // Cancel on the episode-locked popup leaves it open; only OK closes it.
            Run("click ShowPopUpEpisodeLocked", "send PopUp buttonCancelPressed");
            Assert.Contains("PopUp", Open());
            Run("send PopUp buttonOKPressed");
            Assert.DoesNotContain("PopUp", Open());
        }

        [Fact]
        public void StoreListsItemsAndBuysWithCoinsButNotWithMoney()
        {
            Run("click MenuIAPStoreCoins", "frames 1");
            List<GameObject> rows = Instances("IAPStoreItem");
            // The coins tab builds one row for each item GetAllItemsForIAPStore returns, starting
            // with the FIVEHUNDCOIN_PACK item.
            Assert.Equal(BMFMIAPStoreAssets.GetAllItemsForIAPStore().Length, rows.Count);
            Assert.Equal(BMFMIAPStoreAssets.FIVEHUNDCOIN_PACK.Name, rows[0].GetComponentInChildren<tk2dTextMesh>().text);
            Run("click MenuIAPStoreOther", "frames 1");
            // Switching to the other tab yields the same number of rows, so the row count does not
            // change with the tab.
            Assert.Equal(rows.Count, Instances("IAPStoreItem").Count);
            // The watch-ad row's pack and its price's currency are in the store.
            Assert.Same(BMFMIAPStoreAssets.WATCH_AD, StoreInfo.GetItemByItemId(BMFMIAPStoreAssets.WATCH_AD.ItemId));
            Assert.NotNull(StoreInfo.GetItemByItemId(BMFMIAPStoreAssets.ADVERT_COINS_ID));
            Run("click MenuIAPStoreCoins", "frames 1");

            // With no currency, buying the first row shows the not-enough dialog and the coin
            // balance stays 0; the dialog is answered with its left button before the next buy.
            Run("send IAPStoreItem0 buyItem");
            Assert.Contains("titleText: " + Text("advertisement.NotEnoughCoinsForUpgradeTitle"), Run("screen"));
            Assert.Equal(0, Coins);
            Run("send AdvertisementPopUp LeftButtonPressed");

            // The balances after the buy show the ten went to Thc and the pack took two of them:
            // 10 − 2 = 8 Thc, and 0 + 500 coins.
            Data.AdjustTotalCoins(10, false);
            Run("send IAPStoreItem0 buyItem");
            Assert.Equal(500, Coins);
            Assert.Equal(8, Thc);

            // The gems tab's first row costs real money, so its purchase fails, its $0.99 price is
            // shown, and Thc stays at 8.
            Run("click MenuIAPStoreGems", "frames 1", "send IAPStoreItem0 buyItem", "frames 2");
            string screen = Run("screen");
            Assert.Contains("title: " + Text("popup.purchaseFailedTitle"), screen);
            Assert.Contains("priceText: $0.99", screen);
            Assert.Equal(8, Thc);

            Run("send PopUp buttonOKPressed", "click RestorePurchases");
            Assert.Contains("title: " + Text("popup.restoreCompleteTitle"), Run("screen"));
        }

        [Fact]
        public void OffersShowTheirTextsDeclineStartsTheLevelAndAcceptIsUnpaid()
        {
            // The menu's offer before a level start (GUIManagerMainMenu.CheckForIAPDisplay) shows it so.
            Run("send AdvertisementPopUp showDialog THCStoryPack");
            string screen = Run("screen");
            Assert.Contains("titleText: " + Text("advertisement.THCStoryPackTitle"), screen);
            Assert.Contains("buttonLeft: " + Text("advertisement.THCStoryPackPass"), screen);
            Assert.Contains("costText: $1.99", screen);
            // The right button accepts the offer, which needs real money, so the purchase fails
            // and no Thc arrives.
            Run("send AdvertisementPopUp RightButtonPressed", "frames 2");
            Assert.Contains("title: " + Text("popup.purchaseFailedTitle"), Run("screen"));
            Assert.Equal(0, Thc);
            // The left button declines: the panel closes, and the level start that follows leaves
            // four lives.
            Run("send AdvertisementPopUp LeftButtonPressed");
            Assert.DoesNotContain("AdvertisementPopUp/panelParent", Open());
            Assert.Equal(4, Data.GetLives());

            // Accepting the out-of-lives offer opens the store panel.
            Run("send AdvertisementPopUp showDialog OutOfLives");
            Run("send AdvertisementPopUp RightButtonPressed");
            Assert.Contains("MenuBarManager/panelIAPStore", Open());

            Data.AdjustTotalCoins(8, false);
            // With 8 Thc, the life discount pack is bought: lives go from 4 to 5 and Thc from 8 to
            // 0.
            Run("send AdvertisementPopUp showDialog LifeDiscountPack", "send AdvertisementPopUp RightButtonPressed");
            Assert.Equal(5, Data.GetLives());
            Assert.Equal(0, Thc);
        }

        [Fact]
        public void PushGiftAddsItsCoinsOnce()
        {
            // The notification's pkg and p fields make it a coin gift, whose popup shows the gift
            // text.
            Run("notify Gift \"500 coins for you\" pkg=1 p=7", "frames 1");
            string screen = Run("screen");
            Assert.Contains("titleText: Here's some coins bro!", screen);
            Assert.Contains("descriptionText: 500 coins for you", screen);
            // The coins fly to the coins counter, 3 units off, and no further; a second press claims nothing more.
            PushPopUp.instance.coinsGUI.position = new Vector3(3, 0, 0);
            // The second press comes while the coins are still flying and must claim nothing more.
            Run("send PushPopUp LeftButtonPressed", "frames 10", "send PushPopUp LeftButtonPressed", "frames 30");
            Assert.All(Instances("Coins"), coin => Assert.InRange(coin.transform.position.x, 0f, 3f));
            Run("frames 50");
            Assert.Equal(500, Coins);
            // After the flight the gift popup is gone, and thirty more frames leave the balance at
            // exactly 500.
            Assert.DoesNotContain("coins bro", Run("frames 30", "screen"));
            Assert.Equal(500, Coins);
            // A notification without gift fields brings no gift popup.
            Assert.DoesNotContain("coins bro", Run("notify Hello \"No gift\"", "frames 1", "screen"));
        }

        [Fact]
        public void DailyRewardIsCollectedOnceAndRecorded()
        {
            string screen = Run("screen");
            Assert.Contains("DayText: CLAIM", screen);
            Assert.Contains("Label: " + Text("button.claim"), screen);
            // Pressing twice still pays 100 coins once, and the recorded last reward is day index
            // 0.
            Run("send RewardPopUp rewardPressed", "send RewardPopUp rewardPressed");
            Assert.Equal(100, Coins);
            Assert.Equal(0, PlayerPrefs.GetInt("DailyRewards_lastRewardWon"));
            // After a reload the claim label is gone, because the day's reward is recorded as
            // taken.
            Run("send RewardPopUp LeftButtonPressed", "load MAIN");
            Assert.DoesNotContain("DayText: CLAIM", Run("screen"));
        }

        [Fact]
        public void LeaderboardRanksUploadedScoresAndMarksThePlayer()
        {
            Run("frames 2");
            // The score is uploaded before the tutorial is marked done and the leaderboard opened,
            // so the board's fetch finds it.
            ParseDataManager.instance.uploadHighScore(1234, 0);
            FinishTutorial();
            Run("click HighScoresOpen", "frames 2");
            GameObject row = Assert.Single(Instances("HighScoreEntry"));
            HighScoreEntry entry = row.GetComponent<HighScoreEntry>();
            Assert.Equal("1", Label(entry.rankText));
            Assert.Equal("1234", Label(entry.scoreText));
            Assert.Equal(Data.getBikerName(), Label(entry.nameText));
            // The player's own row has a green background.
            Assert.Equal(new Color(0, 1, 0), entry.background.color);

            // Before any login the friends tab lists no rows and shows the invite panel instead.
            Run("click HighScoresFriends", "frames 2");
            Assert.Empty(Instances("HighScoreEntry"));
            Assert.True(HighScorePanel.instance.FriendsInvitePanel.activeInHierarchy);

            // Invite for coins on the tab's invite panel logs in first (name and Facebook id saved); then the contacts'
            // Facebook ids pick the rows: the player's own id brings its row.
            Environment.SetEnvironmentVariable("PROFILE_CONTACTS", "friend,local-user");
            Run("click FacebookLoginOrInviteForCoins", "frames 1", "click HighScoresFriends", "frames 2");
            Environment.SetEnvironmentVariable("PROFILE_CONTACTS", null);
            Assert.Equal("local-user", PlayerPrefs.GetString("fbProfileId"));
            entry = Assert.Single(Instances("HighScoreEntry")).GetComponent<HighScoreEntry>();
            Assert.Equal("Local Player", Label(entry.nameText));
            Assert.Equal("1234", Label(entry.scoreText));
            Assert.Equal(new Color(0, 1, 0), entry.background.color);
        }

        [Fact]
        public void FirstStartSignsUpAndTheNextLogsIn()
        {
            // The first start has already made a password and a "Biker " name for the new account.
            Assert.NotEmpty(Data.getPassword());
            Assert.StartsWith("Biker ", Data.getBikerName());
            // With an account saved, loading the menu again logs in instead of signing up.
            Assert.Contains("User Log In Called", Run("load MAIN"));
            // Back in the menu after more than 10 s, the save file goes up with the account.
            Run("frames 310", "load MAIN");
            // Returning to the menu after the 310 frames uploads the save data into
            // parse_users.json under dataPath.
            Assert.Contains("newSaveData", File.ReadAllText(Path.Combine(dataPath, "parse_users.json")));
            // Credentials that the server rejects give way to a new account.
            Data.setPassword("rejected");
            Assert.Contains("User Sign Up Called", Run("load MAIN", "frames 1"));
            Assert.NotEqual("rejected", Data.getPassword());
            Assert.NotNull(Parse.ParseUser.CurrentUser);
        }

        [Fact]
        public void SocialLoginSavesTheProfileAndInvitesReward()
        {
            // The social login replaces the biker name with the profile name and stores the
            // profile id.
            Run("click FacebookConnect", "frames 1");
            Assert.Equal("Local Player", Data.getBikerName());
            Assert.Equal("local-user", PlayerPrefs.GetString("fbProfileId"));
            Assert.True(SocialManager.instance.IsLoggedIn());
            FinishTutorial();
            Run("click HighScoresOpen", "click HighScoresFriends", "frames 2", "click FacebookLoginOrInviteForCoins");
            // The invite from the friends tab pays 50 coins.
            Assert.Equal(50, Coins);
            Run("click RateMe");
            Assert.StartsWith("market://", Engine.OpenedURL);
        }

        // The sign-in answers in a task on the engine's thread: an exception there (invite for coins before the
        // leaderboard ever opened) is logged as a script's is.
        [Fact]
        public void AnExceptionInAnAnswerIsLogged()
        {
            // Inviting before the leaderboard has opened throws inside the answer; Run's output
            // shows it as an error line, and the test goes on.
            Assert.Contains("Error: System.IndexOutOfRangeException", Run("send SocialManager inviteFriendsForCoins", "frames 1"));
        }

        [Fact]
        public void NotificationsRegisterQueueAndKeepTheClickedOne()
        {
            // The device token registered at startup is written into parse_users.json.
            Assert.Contains((string)Data.parseDataStore.GetStoredData["deviceToken"], File.ReadAllText(Path.Combine(dataPath, "parse_users.json")));
            // The debug label waits for an entry notification.
            Engine.Objects.First(go => go.name == "NotificationsDebug").SetActive(true);
            Assert.DoesNotContain("Exception", Run("frames 1"));
            // The notification becomes the entry notification and is also kept in the list at
            // index 0.
            Run("notify Hello \"A message\"");
            Assert.Equal("Hello", NotificationsManager.Instance.EntryNotification.title);
            Assert.Equal("A message", NotificationsManager.Instance.GetNotification(0).text);
            Assert.Contains("debugText1: Hello", Run("frames 1", "screen"));
        }

        [Fact]
        public void GalleryShowsTwelveItemsLockedUntilUnlocked()
        {
            FinishTutorial();
            // Only item 0 is unlocked, so eleven of the twelve items show the locked image:
            // splitting on "galleryImageLocked [" gives twelve pieces, and twelve minus one is
            // eleven.
            Data.setGalleryItemUnlocked(0);
            Run("click MenuGallery", "frames 1");
            List<GameObject> items = Instances("GalleryItem");
            Assert.Equal(12, items.Count);
            // Item 0, unlocked, has its info button hidden, while item 1, locked, shows it.
            Assert.False(items[0].GetComponent<GalleryItem>().infoButton.activeSelf);
            Assert.True(items[1].GetComponent<GalleryItem>().infoButton.activeSelf);
            Assert.Equal(11, Run("screen").Split("galleryImageLocked [").Length - 1);

            // A locked item answers with the locked-item popup, which is closed before the
            // unlocked item 0 opens its gallery popup.
            Run("send GalleryItem1 clickItem");
            Assert.Contains("title: " + Text("gallery.galleryItemTitleLocked"), Run("screen"));
            Run("send PopUp buttonOKPressed", "send GalleryItem0 clickItem", "frames 20");
            string screen = Run("screen");
            Assert.Contains("GalleryPopUp", Open());
            Assert.Contains("mainText: The leader of the three bikers.", screen);
            Assert.Contains("character [Gallery/Item0]", screen);
        }

        // Opens the gallery's game item with that game id (unlocked first).
        static void StartGame(int gameId)
        {
            // The gallery item is looked up by its game id, but the click uses its gallery item
            // id, since the two numbers differ; First throws if no item has that game id.
            GalleryDataItem item = StaticData.instance.galleryList.items.First(i => i.gameID == gameId);
            FinishTutorial();
            Data.setGalleryItemUnlocked(item.galleryItemId);
            Run("click MenuGallery", "frames 1", "send GalleryItem" + item.galleryItemId + " clickItem", "frames 1");
        }

        [Fact]
        public void TriviaAsksFiveQuestionsAndCountsTheRightAnswers()
        {
            StartGame(1);
            Assert.Contains("questionTitle: " + Text("trivia1.question0.title"), Run("screen"));
            // Asking for the next question without an answer keeps question 0.
            Run("send MiniGameManager nextTriviaQuestion");
            Assert.Contains("questionTitle: " + Text("trivia1.question0.title"), Run("screen"));
            // Answering index 0 five times scores 2 of 5, so index 0 is the right answer for
            // exactly two of the questions.
            for (int i = 0; i < 5; i++) Run("send trivia setAnswer0", "send MiniGameManager nextTriviaQuestion");
            Assert.Contains("mainText: You got 2 out of 5 correct!", Run("screen"));
        }

        [Fact]
        public void PhraseMatchScoresRightPairsAndCompletes()
        {
            StartGame(3);
            // Face i's phrase is Phrases/Phrase{3, 0, 4, 1, 5, 2}[i]; the pairs 1-2 and 5-0 are wrong.
            string log = Run("send Face0 OnClick", "send Phrase3 OnClick", "frames 1", "send Face1 OnClick", "send Phrase2 OnClick", "frames 1");
            Assert.Contains("Correct Match", log);
            Assert.Contains("Incorrect Match", log);
            // Of these, 2-4, 3-1 and 4-5 are right and 5-0 is wrong, since face 5's phrase is 2;
            // with 0-3 that makes four right.
            foreach (int[] pair in new[] { new[] { 2, 4 }, new[] { 3, 1 }, new[] { 4, 5 }, new[] { 5, 0 } })
                Run("send Face" + pair[0] + " OnClick", "send Phrase" + pair[1] + " OnClick", "frames 1");
            Assert.Contains("mainText: You got 4 phrases right!", Run("screen"));
        }

        [Fact]
        public void MemoryMatchFlipsPairsCountsAttemptsAndCompletes()
        {
            StartGame(4);
            List<Card> cards = Engine.Objects.Select(go => go.GetComponent<Card>()).Where(c => c != null).ToList();
            string Face(Card c) => c.cardFace.CurrentSprite;
            // The second card has a different face, so the first try is a mismatch, and after 30
            // frames the first card's face is hidden again.
            Card first = cards[0], other = cards.First(c => Face(c) != Face(first));
            Run("send " + first.name + " OnClick", "frames 15", "send " + other.name + " OnClick", "frames 30");
            Assert.False(first.cardFace.gameObject.activeSelf);
            // Grouping the cards by sprite name pairs them; the nine expected attempts are the
            // mismatched try plus one for each face group.
            foreach (var pair in cards.GroupBy(Face))
                Run("send " + pair.First().name + " OnClick", "frames 15", "send " + pair.Last().name + " OnClick", "frames 15");
            Assert.Equal(9, MiniGameManager.instance.matchManager.GetTotalNumMatchAttempts());
            Assert.Matches("mainText: You took \\d+ seconds and 9 matches!", Run("screen"));
            // A second game counts its own attempts.
            Run("send PopUp buttonOKPressed");
            StartGame(4);
            // One matched pair in a new game gives an attempt count of 1, so the count starts over
            // with each game.
            IGrouping<string, Card> again = cards.GroupBy(Face).First();
            Run("send " + again.First().name + " OnClick", "frames 15", "send " + again.Last().name + " OnClick", "frames 15");
            Assert.Equal(1, MiniGameManager.instance.matchManager.GetTotalNumMatchAttempts());
        }

        [Fact]
        public void MenuMusicPlaysPerScreenAndIsSilentWhenSwitchedOff()
        {
            Assert.Contains("audio backgroundMusicAhChicago volume 1", Run("screen"));
            // After 110 frames the map's music replaces the opening track.
            Assert.Contains("audio backgroundMusicEpisode volume 1", Run("frames 110", "screen"));
            Run("click AudioMusicOff");
            // Turning music off sets the volume to 0 while the track keeps its place, and the
            // garage's music then also plays at 0.
            Assert.Contains("audio backgroundMusicEpisode volume 0", Run("screen"));
            FinishTutorial();
            Assert.Contains("audio backgroundMusicGarage volume 0", Run("click Store", "screen"));
            // Sound effects keep volume 1 after the music is switched off.
            Assert.Contains("audio clickSFX volume 1", Run("click SelectCurrentBiker", "screen"));
            // Stopped, the garage's music starts again when asked for.
            AudioManagerMainMenu.instance.PlayBackgroundMusic(BackgroundMusicMainMenu.garage, false);
            AudioManagerMainMenu.instance.PlayBackgroundMusic(BackgroundMusicMainMenu.garage, true);
            Assert.Contains("audio backgroundMusicGarage", Run("screen"));
            // The garage opened during the map's spoken intro keeps its music.
            Assert.Contains("audio backgroundMusicGarage", Run("load MAIN", "frames 1", "click Store", "frames 110", "screen"));
        }

        [Fact]
        public void LabelsTakeTheirTextFromTheLanguageFile()
        {
            Assert.Contains("Title: " + Text("episode.episode"), Run("screen"));
        }

        [Fact]
        public void AnalyticsSetupListsStartWithADashAndMakeNamesDistinct()
        {
            // Two studios share the name "A"; the first holds two games named "G" and the second
            // has no game list.
            List<Studio> studios = new List<Studio> { new Studio("A", "1", new List<StudioGame> { new StudioGame("G", 1, "k", "s"), new StudioGame("G", 2, "k", "s") }), new Studio("A", "2", null) };
            // The list begins with "-", and the duplicate name gets a trailing space so the two
            // entries differ; passing false leaves out the dash.
            Assert.Equal(new[] { "-", "A", "A " }, Studio.GetStudioNames(studios));
            Assert.Equal(new[] { "A", "A " }, Studio.GetStudioNames(studios, false));
            Assert.Equal(new[] { "-", "G", "G " }, Studio.GetGameNames(0, studios));
            // The studio with a null game list yields only the dash.
            Assert.Equal(new[] { "-" }, Studio.GetGameNames(1, studios));
        }
    }
}
