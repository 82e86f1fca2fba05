// The MAIN scene's builder: the objects and inspector fields that the scene holds (the menu side).
using System;
using System.Collections.Generic;
using UnityEngine;
using InfiniteRunner.Game;
using MiniGames;
using static Host.SceneKit;

namespace Host
{
    public static class MainScene
    {
        /// <summary>
        /// Registers Build under the scene name MAIN, the name that the load command passes to
        /// Load.
        /// </summary>
        public static void Register()
        {
            Engine.RegisterScene("MAIN", Build);
        }

        static void Build()
        {
            Begin();
            // The tag lets Unity's Camera.main find this camera. The three AudioSources sit on the
            // same object as the camera.
            GameObject camera = Root("Main Camera", typeof(Camera), typeof(tk2dCamera), typeof(AudioSource), typeof(AudioSource), typeof(AudioSource));
            camera.tag = "MainCamera";
            Root("DataManager", typeof(DataManager));
            Root("StaticData", typeof(StaticData));
            Root("ParseDataManager", typeof(ParseDataManager));
            Root("MissionManager", typeof(MissionManager));
            Root("NotificationsManager", typeof(NotificationsManager));
            // A debug label of the entry notification's title: off in the scene, as it reads the entry every frame.
            NotificationsDebug notificationsDebug = Root<NotificationsDebug>("NotificationsDebug");
            // Like the other Fill calls here, the string names the fields to fill, one word each,
            // with any part after a colon kept as written.
            Fill(notificationsDebug, "debugText1:U");
            Fill(Root<SocialManager>("SocialManager"), "facebookConnectButton");
            AudioManagerMainMenu audio = Root<AudioManagerMainMenu>("AudioManagerMainMenu");
            Clips(audio);
            // The chained assignment sets both volumes to 1. The screen command prints each
            // source's volume beside its clip.
            audio.backgroundMusicVolume = audio.soundEffectsVolume = 1f;

            // The menu manager, with the screens and panels it switches and the coin, THC and lives counters.
            GUIManagerMainMenu gui = Root<GUIManagerMainMenu>("GUIManagerMainMenu");
            // The menuBar/coinsText and menuBar/thcText paths named here are looked up again under
            // the gui object when the push dialog is built, so this Fill has to stay before those
            // lookups.
            Fill(gui, "loadingPanel storePanel/storePowerUpImage:S storeItemPreview:S buyingLoadingPanel menuBar/coinsText:T menuBar/thcText:T " +
                "menuBar/livesText:T menuBarBottom dropDownMenu outOfLivesPanel");
            Panel(gui.gameObject, "loadingPanel storePanel buyingLoadingPanel menuBarBottom dropDownMenu outOfLivesPanel");

            // The episode map: four maps with a path per level, markers and the episode list.
            EpisodeManager map = Root<EpisodeManager>("EpisodeManager");
            Fill(map, "mapParent/map/mapBackParent mapParent/map/pathParent mapParent/map/markerParent mapUIAnchor mapCamera " +
                "nextButton prevButton levelPanel levelPanel/levelPanelLevelTitle:T garageButton:B garageButton/Icon:S " +
                "episodeListPanel/episodeList/episodeListParent episodeListPanel/episodeListHandle:S episodeListAlpha " +
                "episodeNumberTextObject:T episodeNameTextObject:T episodeNameTextObject2:T episodeTransitionObject " +
                "episodeLockedObject episodeLockedObject/episodeLockedText:T episodeLockedObject/episodeUnlockNowObject:T");
            Panel(map.gameObject, "levelPanel episodeListAlpha episodeLockedObject nextButton prevButton");
            // Four maps with three paths each: for e = 2 and l = 1 the path is "Map2/Path1" under
            // pathParent, twelve paths in all.
            for (int e = 1; e <= 4; e++)
            {
                Child(map.mapBackParent, "Map" + e, "S");
                for (int l = 0; l < 3; l++) Child(map.pathParent, "Map" + e + "/Path" + l, "S");
            }
            // The map keeps the prefab's GameObject, not its LevelMarker component.
            map.markerPrefab = Prefab<LevelMarker>("LevelMarker", "imageParent/image:S").gameObject;
            Label(map.episodeListPanel, "Title", "episode.episode");
            map.episodeListPrefab = Prefab<EpisodeListItem>("EpisodeListItem",
                "episodeNumberText:T episodeNameText:T episodePercentageText:T lockIcon selectedColor").gameObject;

            // The menu bar's panels: social, messages, the in-app store and the gallery.
            MenuBarManager bar = Root<MenuBarManager>("MenuBarManager");
            Fill(bar, "backgroundPanel socialTop messagesTop iAPStoreTop galleryTop panelSocial panelMessages panelIAPStore panelGallery");
            Panel(bar.gameObject, "panelSocial panelMessages panelIAPStore panelGallery");
            // The store and the gallery are added onto the bar's own panel objects, which the Fill
            // above made, so they show and hide with those panels.
            IAPStore store = Add<IAPStore>(bar.panelIAPStore, "IAPStore");
            Fill(store, "scrollView:A scrollView/storeItemsParent saleNotice");
            store.storeItemsPrefab = Prefab<IAPStoreItem>("IAPStoreItem", "nameText:T priceText:T").gameObject;
            Gallery gallery = Add<Gallery>(bar.panelGallery, "Gallery");
            Fill(gallery, "scrollView:A scrollView/galleryItemsParent");
            gallery.galleryItemsPrefab = Prefab<GalleryItem>("GalleryItem",
                "galleryImage galleryImageSurround:S galleryImageLockChain/galleryImageLocked:S titleText:T infoButton").gameObject;

            // Offer, push-gift and daily-reward dialogs: each shows its panelParent.
            const string dialog = "characterParent titleText:T descriptionText:T buttonLeft:T buttonRight:T item1Parent item2Parent item3Parent backgroundSprite:S";
            AdvertisementPopUp offer = Root<AdvertisementPopUp>("AdvertisementPopUp");
            // panelParent is filled on its own first, because the next Fill names it as the parent
            // for the shared dialog fields.
            Fill(offer, "panelParent");
            Fill(offer, dialog, "panelParent");
            PushPopUp push = Root<PushPopUp>("PushPopUp");
            Fill(push, "panelParent");
            // The push dialog reuses the menu bar's counters that the gui's Fill created, rather
            // than having its own.
            push.coinsGUI = Child(gui.gameObject, "menuBar/coinsText").transform;
            push.thcGUI = Child(gui.gameObject, "menuBar/thcText").transform;
            Fill(push, dialog, "panelParent");
            RewardPopUp reward = Root<RewardPopUp>("RewardPopUp");
            Fill(reward, "panelParent");
            Fill(reward, "titleText:T descriptionText:T rewardsParent", "panelParent");
            Label(reward.panelParent, "ClaimButton/Label", "button.claim");
            // All three dialogs register the same field name, panelParent, each under its own
            // object.
            foreach (Component dialogs in new Component[] { offer, push, reward }) Panel(dialogs.gameObject, "panelParent");
            // The offers' price picture: its text takes the store price.
            GameObject cost = (GameObject)Resources.Load("CostMoney", typeof(GameObject));
            // A costText child is added only while the loaded object has no child, so the object
            // never gets a second one.
            if (cost.transform.childCount == 0) Child(cost, "costText", "T");
            // Thirty reward days, Reward1 to Reward30 under rewardsParent, each with the same four
            // children.
            for (int day = 1; day <= 30; day++)
                Children(Child(reward.rewardsParent, "Reward" + day), "Tick DayText:T CoinTHC:S AmountText:T");

            PopUpGUIController popup = Root<PopUpGUIController>("PopUp");
            // The gui's popup and high-score panel fields are set by hand to these separate root
            // objects.
            gui.popupPanel = popup.gameObject;
            Fill(popup, "title:T mainText:T characterText:T character singleButton/singleButtonText:T leftButton/leftButtonText:T rightButton/rightButtonText:T");

            HighScorePanel scores = Root<HighScorePanel>("HighScorePanel");
            gui.highScorePanel = scores.gameObject;
            Fill(scores, "scrollView:A scrollView/highScoreParent bottomButtons globalButton/globalButtonBack globalButton/globalButtonText:T " +
                "friendButton/friendButtonBack friendButton/friendButtonText:T FriendsInvitePanel/FriendsInviteSprite:S EpisodeNameText:T FriendsInvitePanel2");
            scores.highScorePrefab = Prefab<HighScoreEntry>("HighScoreEntry",
                "rankText:T nameText:T scoreText:T avatarIcon:R characterIcon:S background:S").gameObject;

            // The gallery popup and its mini-games: trivia, phrase match (faces to phrases), memory match.
            GalleryPopUpGUIController galleryPopup = Root<GalleryPopUpGUIController>("GalleryPopUp");
            Fill(galleryPopup, "title:T mainText:T character singleButton leftButton/leftButtonText:T rightButton/rightButtonText:T " +
                "topCardBanner:S middleCardBanner:S bottomCardBanner:S");
            // The mini-game manager lives on the gallery popup's object.
            MiniGameManager games = Add<MiniGameManager>(galleryPopup.gameObject, "MiniGameManager");
            games.triviaLength = 5;
            Fill(games, "trivia match");
            // The trivia and match objects only exist after the Fill above. Without it,
            // AddComponent here would have no object to run on.
            games.triviaGUIManager = games.trivia.AddComponent<TriviaGUIManager>();
            Fill(games.triviaGUIManager, "questionTitle:T answer0:T answer1:T answer2:T answer0Bkgd:S answer1Bkgd:S answer2Bkgd:S characterImage1:S characterImage2:S");
            games.matchManager = games.match.AddComponent<MatchManager>();
            // Twice as many cards as Card.CardType has values: with n types, 2n cards named Card0
            // to Card(2n-1).
            for (int i = 0; i < 2 * Enum.GetValues(typeof(Card.CardType)).Length; i++)
                Fill(Add<Card>(games.match, "Card" + i), "cardFace:S");
            games.sayingsGameManager = Add<SayingGameManager>(games.gameObject, "sayings");
            Fill(games.sayingsGameManager, "Result/textMesh:T");
            // Face i goes with phrase phraseOfFace[i]; each button's matchingIndex is its partner's place.
            int[] phraseOfFace = { 3, 0, 4, 1, 5, 2 };
            for (int i = 0; i < phraseOfFace.Length; i++)
                foreach (bool face in new[] { true, false })
                {
                    SayingsButton button = Add<SayingsButton>(games.sayingsGameManager.gameObject, face ? "Faces/Face" + i : "Phrases/Phrase" + i);
                    Fill(button, "connectionIcon:S");
                    // Worked through: Face0 gets matchingIndex 3, and Phrase3 gets
                    // IndexOf(phraseOfFace, 3) = 0. Phrase0 gets IndexOf(phraseOfFace, 0) = 1,
                    // which points back to Face1, whose entry is 0.
                    button.matchingIndex = face ? phraseOfFace[i] : Array.IndexOf(phraseOfFace, i);
                }

            // One button per menu action: in the screen or panel that shows it; the rest (menu bars, switches) always there.
            // None for the actions whose cases call GameManager, which only a level scene holds (null: no place).
            GameObject buttons = Root("Buttons");
            // Table maps each action name to the object that follows it in the argument list, and
            // null marks the actions that get no button.
            var places = Table<GameObject>(gui.storePanel, "StorePurchase StoreNext StorePrevious StoreTogglePowerUps SelectCurrentBiker ShowCurrentBikeInfo",
                null, "MainMenuFromStore EndGameFromStore MainMenuRestart", gui.outOfLivesPanel, "OutOfLivesClose CloseOutOfLives CloseOutOfLivesAndBuyLives",
                gui.menuBarBottom, "MenuBack", scores.gameObject, "HighScoresClose HighScoresGlobal HighScoresFriends", map.episodeUnlockNowObject, "BuyEpisodeNow",
                scores.FriendsInvitePanel, "FacebookLoginOrInviteForCoins");
            // An action missing from the table falls back to the Buttons root, while one mapped to
            // null fails the GameObject test and is skipped. For example, MenuBack goes under
            // menuBarBottom and MainMenuFromStore gets nothing. The click command only taps active
            // buttons, so a button inside a hidden panel can be clicked only once that panel
            // shows.
            foreach (ClickTypeMainMenu type in Enum.GetValues(typeof(ClickTypeMainMenu)))
                if (places.GetValueOrDefault(type.ToString(), buttons) is GameObject at) Add<GUIClickEventReceiverMainMenu>(at, type.ToString()).clickType = type;
            // The table holds one place per action, so the second invite button is added here. The
            // click command takes the first active match of the two.
            Add<GUIClickEventReceiverMainMenu>(scores.FriendsInvitePanel2, "FacebookLoginOrInviteForCoins").clickType = ClickTypeMainMenu.FacebookLoginOrInviteForCoins;

            // When these are active, the screen command lists them by name, prefixed with their
            // top-level object's name when they have a parent.
            Panels.AddRange(new[] { popup.gameObject, scores.gameObject, galleryPopup.gameObject, games.trivia, games.match, games.sayingsGameManager.gameObject });
            // Activate comes last, after every field and child of these objects has been set up.
            Activate(popup.gameObject, galleryPopup.gameObject, scores.gameObject, notificationsDebug.gameObject);
        }
    }
}
