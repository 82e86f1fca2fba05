/*
 * Links the game to the platform's social services and to Facebook through Soomla Profile, and
 * keeps one shared instance that other scripts reach through a static field. Start checks for an
 * existing Facebook session, asks the local user to authenticate, and subscribes to the
 * login-finished and mission-complete events. A finished Facebook login stores the player's name
 * and profile id, then requests the friends list, whose ids arrive later in GotContacts. Sharing
 * and invite calls start a login instead when no session is active. Scores and achievements go to
 * the platform only while isUserAuthenticated reports true.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms.GameCenter;
using UnityEngine.UI;
using Soomla;
using Soomla.Profile;
using SmartLocalization;

namespace InfiniteRunner.Game
{
    public class SocialManager : MonoBehaviour
    {
        /// <summary>
        /// Signature for listeners of onSocialAuthentication; they receive the success flag from
        /// the platform's authentication callback.
        /// </summary>
        public delegate void SocialAuthenticationHandler(bool isAuthenticated);
        public event SocialAuthenticationHandler onSocialAuthentication;
        public GameObject facebookConnectButton;
        /// <summary>
        /// Set to true only in ConnectedToFacebook and never set back to false here, so IsLoggedIn
        /// reflects whether a connection happened at any point in this session.
        /// </summary>
        private bool facebookConnected = false;
        public static SocialManager instance;
        public static string oneLifeReward_ID = "oneLifeReward_ID";
        /// <summary>
        /// Prefix for every leaderboard and achievement id built below; it is a public field, so
        /// Unity can serialize it from the Inspector.
        /// </summary>
        public string bundleIdentifier;
        /// <summary>
        /// Set by inviteFriendsForCoins when a login has to happen first; GotContacts reads it to
        /// open the friends high-score view once, then clears it.
        /// </summary>
        private bool loadFriendsHighScoresOnConnection = false;

        public bool IsLoggedIn()
        {
            return facebookConnected;
        }

        private void Awake()
        {
            // The first instance becomes the shared one, and any later copy destroys its own
            // GameObject.
            if (instance == null)
                instance = this;
            else
                Destroy(gameObject);
            }

        private void Start()
        {
            if (Debug.isDebugBuild) Debug.Log("Social Manager Starting");
            // DataManager.instance and MissionManager.instance must already exist when Start runs,
            // or the lookups here and below fail.
            if (DataManager.instance.isProfileInitialized)
            {
                if (Debug.isDebugBuild) Debug.Log("Social Manager Soomla Profile is initialized checking if logged in");
                if (SoomlaProfile.IsLoggedIn(Provider.FACEBOOK))
                {
                    if (Debug.isDebugBuild) Debug.Log("Account is logged in");
                    // Called with no arguments, so ConnectedToFacebook loads the stored Facebook
                    // profile itself.
                    this.ConnectedToFacebook();
                }
                else
                {
                    if (Debug.isDebugBuild) Debug.Log("Not Logged in");
                }
            }

            if (!this.isUserAuthenticated())
            {
                Social.localUser.Authenticate(ProcessAuthentication);
            }
            // ConnectedToFacebook has the handler's parameter list, so each later login also saves
            // the profile and fetches friends.
            ProfileEvents.OnLoginFinished += this.ConnectedToFacebook;
            MissionManager.instance.OnMissionComplete += this.MissionComplete;
        }

        /// <summary>
        /// Repeats the session check from Start so a caller can trigger it again later.
        /// </summary>
        public void init()
        {
            if (SoomlaProfile.IsLoggedIn(Provider.FACEBOOK))
            {
                this.ConnectedToFacebook();
            }
        }

    //achievements

        public bool isUserAuthenticated() {
            return false;
        }

        public void ShowRateMe()
        {
            Application.OpenURL("market://details?id=com.synovia.bikermiceinfinitea1");
        }

        public void ShowLeaderboard()
        {
            if (isUserAuthenticated())
            {
                Social.ShowLeaderboardUI();
            }
        }

        public void ShowAchievements()
        {
            if (isUserAuthenticated())
            {
                Social.ShowAchievementsUI();
            }
        }

    //score

        public void RecordScore(int score, int episodeId)
        {
            if (isUserAuthenticated())
            {
                // The leaderboard id is built from the episode number; with episode 2 it becomes
                // bundleIdentifier + ".board2score".
                Social.ReportScore(score, bundleIdentifier + ".board" + episodeId + "score", (bool success) =>
                {
                    if (Debug.isDebugBuild) Debug.Log("score " + score + " reported " + (success ? "successfully" : "unsuccessfully"));
                });
            }
        }

        public void RecordAchievement(SocialAchievementID achievement, float progress)
        {
            if (isUserAuthenticated())
            {
                Social.ReportProgress(AchievementIDtoString(achievement), progress, (bool success) =>
                {
                    if (Debug.isDebugBuild) Debug.Log("Achievement " + achievement + " recorded " + (success ? "successfully" : "unsuccessfully"));
                });
            }
        }

        /// <summary>
        /// Only mission values whose integer is a multiple of 3 (0, 3, 6, ...) get past the check,
        /// and of those only the three expert types report an achievement, each at full progress of
        /// 100.
        /// </summary>
        public void MissionComplete(MissionType missionType)
        {
            if ((int)missionType % 3 == 0)
            { //complete!
                switch(missionType){
                    case MissionType.ExpertRunner:
                        this.RecordAchievement(SocialAchievementID.ExpertRunner ,100.0f);
                    break;

                    case MissionType.ExpertCoinCollector:
                        this.RecordAchievement(SocialAchievementID.ExpertCoinCollector ,100.0f);
                    break;

                    case MissionType.ExpertPlayCount:
                        this.RecordAchievement(SocialAchievementID.ExpertPlayer ,100.0f);
                    break;
                }
            }
        }

        /// <summary>
        /// Maps each achievement to bundleIdentifier plus a fixed suffix; any other id returns the
        /// empty starting value.
        /// </summary>
        private string AchievementIDtoString(SocialAchievementID id)
        {
            string achievementName = "";
            switch (id)
            {
                case SocialAchievementID.ExpertRunner:
                    achievementName = bundleIdentifier + ".expertrunner";
                    break;

                case SocialAchievementID.ExpertCoinCollector:
                    achievementName = bundleIdentifier + ".expertcoincollector";
                    break;

                case SocialAchievementID.ExpertPlayer:
                    achievementName = bundleIdentifier + ".expertplayer";
                    break;
            }

            return achievementName;
        }

        void ProcessAuthentication(bool success)
        {
            if (success)
            {
                GameCenterPlatform.ShowDefaultAchievementCompletionBanner(true);
            }

            // The null check skips the call when nothing has subscribed to the event.
            if (onSocialAuthentication != null)
            {
                onSocialAuthentication(success);
            }
        }

        //Friends
        void GotContacts(Provider provider, SocialPageData<UserProfile> data, string payload)
        {
            if (Debug.isDebugBuild) Debug.Log("Got Contacts");

            var items = data.PageData;
            // The array is sized to the current page of contacts, so only that page's profile ids
            // are stored.
            string[] fbIds = new string[data.PageData.Count];
            int index =0;
            foreach (var item in items)
            {
                if (Debug.isDebugBuild) Debug.Log(string.Format("Profile:[{0} {1} {2} {3} {4}]", item.FirstName, item.LastName, item.Username, item.ProfileId, item.AvatarLink));
                fbIds[index] = item.ProfileId;
                index ++;
            }

            DataManager.instance.SetFBFriends(fbIds);

            // Opening the friends view waits for this point because the friend ids are only set on
            // DataManager one line above.
            if (loadFriendsHighScoresOnConnection){
                HighScorePanel.instance.showFriends();
                loadFriendsHighScoresOnConnection = false;
            }
        }

        public void ConnectToFacebook()
        {
            if (Debug.isDebugBuild) Debug.Log("Attempting Facebook Login");
            SoomlaProfile.Login(Provider.FACEBOOK);
        }

        /// <summary>
        /// Login events pass the profile, and Start and init pass none; in that case the stored
        /// Facebook profile is loaded before its Username and ProfileId are used.
        /// </summary>
        public void ConnectedToFacebook(UserProfile profile=null, bool something=false,string payloadJson="")
        {
            facebookConnected = true;

            if(profile == null){
                profile = SoomlaProfile.GetStoredUserProfile(Provider.FACEBOOK);
            }

            if (Debug.isDebugBuild) Debug.Log("Connected to facebook, getting friends list");
            // The contacts request only completes later through GotContacts, so the profile saves
            // below do not wait for it.
            this.getAllFriendsList();

            if (Debug.isDebugBuild) Debug.Log("Connected to facebook, updating facebook ID");

            DataManager.instance.setBikerName(profile.Username);
            ParseDataManager.instance.SaveFacebookId(profile.ProfileId, profile.Username);
            DataManager.instance.SetFBProfileId(profile.ProfileId);
        }

        public void getAllFriendsList()
        {
            if (Debug.isDebugBuild) Debug.Log("Getting all friends");
            // Removed first, so repeated connections keep GotContacts subscribed once.
            ProfileEvents.OnGetContactsFinished -= GotContacts;
            ProfileEvents.OnGetContactsFinished += GotContacts;
            SoomlaProfile.GetContacts(Provider.FACEBOOK);
        }

        public void ShareLevelCompleted(int episode, int level)
        {
            if (IsLoggedIn())
            {
                // The story image name is built from episode and level, so episode 2, level 5 ends
                // in "E2L5.png".
                SoomlaProfile.UpdateStoryDialog(Provider.FACEBOOK, LanguageManager.Instance.GetTextValue("socialshare.title"), LanguageManager.Instance.GetTextValue("socialshare.caption"), (LanguageManager.Instance.GetTextValue("socialshare.message1") + episode + LanguageManager.Instance.GetTextValue("socialshare.message2") + level), "http://game.studio.example", "http://game.studio.example/images/E" + episode + "L" + level + ".png");
            }
            else
            {
                // Without a session this only starts a login, and the share is not sent again
                // after the login finishes.
                this.ConnectToFacebook();
            }
        }

        public void ShareHighScore(int episode, int score)
        {
            if (IsLoggedIn())
            {
                // The image name combines episode and selected character, so episode 1 with
                // character 3 ends in "HS_E1_C3.png".
                SoomlaProfile.UpdateStoryDialog(Provider.FACEBOOK, LanguageManager.Instance.GetTextValue("socialshare.title"), LanguageManager.Instance.GetTextValue("socialshare.caption"), (LanguageManager.Instance.GetTextValue("socialshare.message3") + score), "http://game.studio.example", "http://game.studio.example/images/HS_E" + episode + "_C"+DataManager.instance.GetSelectedCharacter()+".png");
            }
            else
            {
                this.ConnectToFacebook();
            }
        }

        public void askForLifeFromFriends()
        {
        }

        public void inviteFriendsForCoins()
        {
            // The reward grants one unit of the fifty-coin pack item, and its schedule allows it
            // to be activated at most 100 times.
            Reward fiftyCoinsReward = new VirtualItemReward("fiftyCoinsReward_ID", "50 Coins Reward", BMFMIAPStoreAssets.FIFTYCOIN_PACK.ItemId, 1);
            fiftyCoinsReward.Schedule.ActivationLimit = 100;

            if (IsLoggedIn())
            {
                SoomlaProfile.Invite(Provider.FACEBOOK, "Come ride with the Biker Mice from Mars", "Invite Friends to Play", "",fiftyCoinsReward);
            }
            else
            {
                this.ConnectToFacebook();
                // The flag is set after the login call, so the friends view opens when contacts
                // arrive after this login, not an invite.
                loadFriendsHighScoresOnConnection = true;
            }
        }

        public void inviteFriendsForLives()
        {
            // Uses the shared static reward id and grants one unit of the free single-life item,
            // limited to 100 activations.
            Reward oneLifeReward = new VirtualItemReward(oneLifeReward_ID, "1 Life Reward", BMFMIAPStoreAssets.SINGLELIFEFREE.ItemId, 1);
            oneLifeReward.Schedule.ActivationLimit = 100;

            if (IsLoggedIn())
            {
                SoomlaProfile.Invite(Provider.FACEBOOK, "Come ride with the Biker Mice from Mars", "Invite Friends to Play", "",oneLifeReward);
            }
            else
            {
                // Unlike inviteFriendsForCoins, this login leaves
                // loadFriendsHighScoresOnConnection unchanged.
                this.ConnectToFacebook();
            }


        }

    }
}
