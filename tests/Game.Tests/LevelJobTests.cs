// A level played through the host: a level scene loaded, frames, clicks, messages,
// triggers and touches, then what the screen and the game's state show.
using System;
using System.Linq;
using InfiniteRunner.Game;
using InfiniteRunner.InfiniteObjects;
using InfiniteRunner.Player;
using SmartLocalization;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Each test starts from the fresh engine and empty PlayerPrefs folder that HostTest prepares,
    /// so coins, upgrades, audio settings and completed levels from one test never reach the next;
    /// within one test they do carry from one StartRun to the next.
    /// </summary>
    public class LevelJobTests : HostTest
    {
        // A scene object by name, or by "parent/name".
        static GameObject Find(string path)
        {
            string[] names = path.Split('/');
            // Only the last path part is matched against object names, and a given parent is
            // matched against the direct parent's name only; for example
            // "ReviveGUIController/characterText" skips every characterText under another parent.
            // The first match in Engine.Objects wins, and the o && test skips destroyed objects
            // through UnityEngine.Object's bool conversion.
            return Engine.Objects.FirstOrDefault(o => o && o.name == names[^1] && (names.Length == 1 || o.transform.parent?.name == names[0]));
        }

        static T Find<T>(string name) where T : Component
        {
            // An unknown name makes Find return null, so this throws NullReferenceException and
            // fails the test instead of returning null.
            return Find(name).GetComponent<T>();
        }

        static string Text(string name)
        {
            return Find<tk2dTextMesh>(name).text;
        }

        static string Lang(string key)
        {
            return LanguageManager.Instance.GetTextValue(key);
        }

        static bool Active(string name)
        {
            GameObject go = Find(name);
            // Reads activeSelf, not activeInHierarchy, so an object counts as active by its own
            // flag even under an inactive parent; a missing object counts as inactive.
            return go != null && go.activeSelf;
        }

        // Loads a level and rides past its intro into the run.
        static void StartRun(string scene)
        {
            // The skip is sent only after the level has had 30 frames, and running is checked 2
            // frames later; the assert fails the calling test at once if the run did not start.
            Run("load " + scene, "frames 30", "send IntroManager skip", "frames 2");
            Assert.True(PlayerController.instance.running);
        }

        [Fact]
        public void StoryIntroStepsAnswersAndSkipAfterRestart()
        {
            // Set before the load, so the level starts with the tutorial already marked done.
            DataManager.instance.setTutorialIntroState(TutorialIntroState.tutorialDone);
            string screen = Run("load level_E1_L1", "frames 20", "screen");
            Assert.Contains("backgroundObject2 [intro_garage]", screen);
            Assert.Contains("textObject: " + Lang("intro.e1l1.1"), screen);
            // The centre character slot holds one child on the first intro step and two after
            // next, so the count follows the characters the story has brought in.
            Assert.Equal(1, Find("centerCharacterObject").transform.childCount);
            Assert.False(PlayerController.instance.running);
            Run("send IntroManager next", "frames 40");
            Assert.Equal(Lang("intro.e1l1.2"), Text("textObject"));
            Assert.Equal(2, Find("centerCharacterObject").transform.childCount);
            Run("send IntroManager next", "frames 40");
            Assert.Equal("1. " + Lang("intro.e1l1.answer1"), Text("textObjectAnswer1"));
            // On the question step the next button is hidden, so only an answer moves on: option 1
            // leaves the run stopped, and option 2 starts it and hides the story text.
            Assert.False(Active("nextButtonObject"));
            Run("send IntroManager option1Touched", "frames 2");
            Assert.False(PlayerController.instance.running);
            Run("send IntroManager option2Touched", "frames 2");
            Assert.True(PlayerController.instance.running);
            Assert.False(Active("textObject"));

            // The results' restart after a crash rides again at once.
            Run("trigger Goon Player", "frames 1", "click EndGameFromRevive", "frames 60", "click RestartNow", "frames 5");
            Assert.True(PlayerController.instance.running);
            // FromRestart reads 0 again once the restarted run is going.
            Assert.Equal(0, PlayerPrefs.GetInt("FromRestart", 0));
        }

        [Fact]
        public void InGameButtons()
        {
            // Run joins each command's reply with a newline, so the four refused clicks below give
            // four error lines in command order.
            StartRun("level_E1_L1");
            // A button answers only in its panel: the pause menu's, the revive popup's, the start panel's, the results'.
            Assert.Equal("error: no button Resume\nerror: no button Revive\nerror: no button StartGame\nerror: no button RestartNow\n",
                Run("click Resume", "click Revive", "click StartGame", "click RestartNow"));
            Run("click Pause");
            Assert.True(Active("pausePanel"));
            Run("click Resume");
            Assert.False(Active("pausePanel"));
            // Restart from the pause menu opens the popup titled popup.restartTitle; cancelling
            // deactivates the popup's own object.
            Run("click Pause", "click Restart");
            Assert.Equal(Lang("popup.restartTitle"), Text("title"));
            Run("send PopUpGUIController buttonCancelPressed");
            Assert.False(Active("PopUpGUIController"));
            // EndGame uses the same popup with the exit title; OK stops the run, and after 60
            // frames the results read LEVEL FAILED.
            string screen = Run("click Pause", "click EndGame", "screen");
            Assert.Contains(Lang("popup.exitTitle"), screen);
            Run("send PopUpGUIController buttonOKPressed", "frames 60");
            Assert.False(PlayerController.instance.running);
            Assert.Equal("LEVEL FAILED", Text("successFailImage"));
            // After a failed run ShareFacebook is refused, while after a success in
            // LevelSuccessResultsAndOutroCutscene the same click logs in to Facebook.
            Assert.Equal("error: no button ShareFacebook\n", Run("click ShareFacebook"));
        }

        [Fact]
        public void GoonDrivesShootsOnceIsKilledOrCrashesTheRun()
        {
            StartRun("level_E1_L1");
            EnemyObstacleObject goon = Find<EnemyObstacleObject>("Goon");
            // The z is read before the 60 frames so the test can tell that the goon has moved
            // forward along the road.
            float z = goon.transform.position.z;
            Assert.Contains("audio goonsQuadSpeed1", Run("frames 60", "screen"));
            Assert.True(goon.transform.position.z > z);
            // Exactly one laser bullet at the root: the goon fired a single shot in those frames,
            // and bullets still parented under another object are not counted.
            Assert.Single(Engine.Objects, o => o && o.GetComponent<laserBulletScript>() != null && o.transform.parent == null);
            // In E1_L1 one ObstacleAttacked kills the goon at once with a +1000 kill text; the
            // explosion sound and its deactivation follow over the next 60 frames.
            Assert.Contains("killTextMeshPrefab(Clone): +1000", Run("send Goon ObstacleAttacked 1", "screen"));
            Assert.Contains("audio oneshot explosionGoonsSFX", Run("frames 60", "screen"));
            Assert.False(goon.gameObject.activeSelf);

            StartRun("level_E2_L1");
            Run("frames 60");
            // In E2_L1 the first hit gives no +2000 and the second does, so that goon takes two
            // hits to kill.
            Assert.DoesNotContain("+2000", Run("send Goon ObstacleAttacked 1", "screen"));
            Assert.Contains("+2000", Run("send Goon ObstacleAttacked 1", "screen"));
            StartRun("level_E2_L1");
            // Touching the goon stops the run and opens the revive popup on the very next frame.
            Run("trigger Goon Player", "frames 1");
            Assert.False(PlayerController.instance.running);
            Assert.True(ReviveGUIController.instance.gameObject.activeSelf);

            // A goon with no flare shoots as well, and is dropped once the rider has left it behind.
            Run("load level_E1_L1", "frames 30");
            goon = Find<EnemyObstacleObject>("Goon");
            // The flare is cleared after the load but before the skip, so the whole run happens
            // without it; the goon must still play laser1.
            goon.laserSourceFlare = null;
            Assert.Contains("audio laser1", Run("send IntroManager skip", "frames 60", "screen"));
            // 150 more frames take the rider past the goon, after which it is inactive.
            Run("frames 150");
            Assert.False(goon.gameObject.activeSelf);
        }

        [Fact]
        public void PlayerShotsKillTheGoonAndTakeTheSpiderArmsInTurn()
        {
            // The 200 coins are credited first so that the laser upgrade can be bought with them.
            DataManager.instance.AdjustTotalCoins(200, true);
            DataManager.instance.BuyPowerUpUpgrade(PowerUpTypes.Laser);
            // The digger waits through the intro: no arm texts until the run nears it.
            Assert.DoesNotContain("ArmText", Run("load level_E2_L2", "frames 30", "screen"));
            Run("send IntroManager skip", "frames 2");
            SpiderDiggerObstacleObject spider = SpiderDiggerObstacleObject.instance;
            string screen = Run("frames 60", "screen");
            Assert.Contains("laser1", screen);
            // Each arm starts at 0.99 health and its text shows a whole percent, so 0.99 reads
            // 99%; after 60 frames only the middle arm has been hit, down to 66%.
            Assert.Contains("bossMiddleArmText", screen);
            Assert.True(spider.middleArmHealth < 0.99f);
            Assert.Equal(0.99f, spider.rightArmHealth);
            Assert.Equal("99% 66% 99%", Text("bossRightArmText") + " " + Text("bossMiddleArmText") + " " + Text("bossLeftArmText"));
            Run("frames 100");
            // After 100 more frames the score is the distance travelled plus exactly 2000.
            Assert.Equal(2000, DataManager.instance.GetScore() - (int)PlayerController.instance.distance);
            Run("frames 60");
            // The shots then move to the right arm while the left stays at 0.99, so the arms go
            // one at a time: middle, right, then left.
            Assert.True(spider.rightArmHealth < 0.99f && spider.leftArmHealth == 0.99f);
            Assert.Equal("99%", Text("bossLeftArmText"));
            Run("frames 240");
            // After 240 more frames all three arms are at or below 0, the middle text reads 0%,
            // its destroyed model shows, and the boss is about to be defeated while the run goes
            // on.
            Assert.True(spider.leftArmHealth <= 0 && spider.middleArmHealth <= 0 && spider.rightArmHealth <= 0);
            Assert.Equal("0%", Text("bossMiddleArmText"));
            Assert.True(Active("middleArmDestroyed"));
            Assert.True(spider.IsAboutToBeDefeated);
            Assert.True(PlayerController.instance.running);
            // It runs off and is defeated, which wins the level; its arm texts go with the run.
            screen = Run("frames 900", "screen");
            Assert.Contains("successFailImage: LEVEL SUCCESS", screen);
            Assert.DoesNotContain("ArmText", screen);

            // A shot with its default (backward) speed, re-targeted at the cone 30 m ahead, flies at it.
            laserBulletScript laser = UnityEngine.Object.Instantiate(PlayerController.instance.laserPrefab);
            missileBulletScript missile = UnityEngine.Object.Instantiate(PlayerController.instance.missilePrefab);
            laser.reTarget(Find("Cone").transform);
            missile.reTarget(Find("Cone").transform);
            Run("frames 10");
            // A z past 4 after 10 frames shows both shots flew forward at the cone, against their
            // default backward speed.
            Assert.True(laser.transform.position.z > 4 && missile.transform.position.z > 4);
        }

        [Fact]
        public void BossKeepsItsDistanceShowsItsBehaviourBeforeTheLaserDefeatsIt()
        {
            DataManager.instance.AdjustTotalCoins(200, true);
            DataManager.instance.BuyPowerUpUpgrade(PowerUpTypes.Laser);
            StartRun("level_E1_L3");
            EnemyObstacleObjectBossRunner boss = EnemyObstacleObjectBossRunner.instance;
            Run("frames 250");
            // After 250 frames the boss holds between 10 and 30 m ahead of the rider, at x 4.6 to
            // one decimal place.
            float gap = boss.transform.position.z - PlayerController.instance.transform.position.z;
            Assert.InRange(gap, 10f, 30f);
            Assert.Equal(4.6f, boss.transform.position.x, 1);
            // An object named oilPrefab in the scene shows the boss has dropped oil.
            Assert.Contains(Engine.Objects, o => o && o.name.StartsWith("oilPrefab"));
            Run("frames 750");
            // 750 more frames of laser fire defeat it.
            Assert.True(boss.isDeafeated);

            // The second episode's boss sends bots, the third's shoots back.
            StartRun("level_E2_L3");
            Run("frames 300");
            // Only active bots count, so inactive bot objects left in the scene do not pass this
            // check.
            Assert.Contains(Engine.Objects, o => o && o.activeInHierarchy && o.name.StartsWith("botPrefab"));
            StartRun("level_E3_L3");
            Run("frames 250");
            // The E3 check looks for a laser bullet with speed -30 among the scene's objects, the
            // boss's return fire.
            Assert.Contains(Engine.Objects, o => o && o.GetComponent<laserBulletScript>()?.speed == -30);
        }

        [Fact]
        public void ConeKnockedAndTurnsBlockedInTheBlockTrigger()
        {
            StartRun("level_E1_L1");
            Vector3 cone = Find("Cone").transform.position;
            // Driving into the cone knocks it: 10 frames later it is no longer where it stood.
            Run("trigger Cone Player", "frames 10");
            Assert.NotEqual(cone, Find("Cone").transform.position);

            // A swipe from x 100 to x 300 asks for a right lane change, with a frame between Began
            // and Ended so each phase is read on its own frame; inside BlockTurnTrigger it is
            // ignored and the rider stays Center.
            Run("trigger BlockTurnTrigger Player", "touch 100 100 Began", "frames 1", "touch 300 100 Ended", "frames 1");
            Assert.Equal(SlotPosition.Center, PlayerController.instance.GetCurrentSlotPosition());
            // After the exit trigger the same swipe is obeyed and the rider moves Right.
            Run("trigger BlockTurnTrigger Player exit", "touch 100 100 Began", "frames 1", "touch 300 100 Ended", "frames 1");
            Assert.Equal(SlotPosition.Right, PlayerController.instance.GetCurrentSlotPosition());
        }

        [Fact]
        public void ReviveCountdownGiveUpAndReviveStore()
        {
            DataManager.instance.setTutorialIntroState(TutorialIntroState.tutorialDone);
            StartRun("level_E1_L1");
            Run("trigger Goon Player", "frames 1");
            Assert.Equal("Revive 1 of 3", Text("ReviveGUIController/characterText"));
            // The countdown starts at 3 and reads 2 after 31 frames, so it steps about once every
            // 30 frames; 70 frames later the popup has closed, and the results read LEVEL FAILED
            // after 60 more.
            Assert.Equal("3", Text("countDownText"));
            Assert.Contains("countDownText: 2", Run("frames 31", "screen"));
            Run("frames 70");
            Assert.False(ReviveGUIController.instance.gameObject.activeSelf);
            Run("frames 60");
            Assert.Equal("LEVEL FAILED", Text("successFailImage"));

            // Ending from the popup brings up the results, and next leads back to the menu.
            StartRun("level_E1_L1");
            Run("trigger Goon Player", "frames 1", "click EndGameFromRevive", "frames 120");
            Assert.False(PlayerController.instance.running);
            Assert.Equal("LEVEL FAILED", Text("successFailImage"));
            // next on the results screen returns to the MAIN scene.
            Run("send IntroManager next", "frames 2");
            Assert.Equal("MAIN", Engine.CurrentScene);

            // Short of THC the revive opens the THC store and holds the countdown; THC bought there revives.
            StartRun("level_E1_L3");
            // Here Revive opens the IAP store, and the countdown stays at 3 across 60 frames while
            // the store is up.
            Run("trigger Goon Player", "frames 1", "click Revive", "frames 60");
            Assert.True(IAPStore.instance.gameObject.activeSelf);
            Assert.Equal("3", Text("countDownText"));
            // Set before the buy so that the store item bought below is paid for.
            Soomla.Store.SoomlaStore.PayNextMarketPurchase();
            Run("send storeItemsPrefab0 buyItem", "frames 2");
            Assert.False(ReviveGUIController.instance.gameObject.activeSelf);
            Assert.True(Active("startPanel"));
            // The revive leads to the start panel rather than straight into the run; StartGame
            // resumes it.
            Run("click StartGame", "frames 1");
            Assert.True(PlayerController.instance.running);
            Run("trigger Boss Player", "frames 1");
            Assert.Equal("Revive 2 of 3", Text("ReviveGUIController/characterText"));
            // A second crash, into the boss, shows revive 2 of 3 with a cost of 4.
            Assert.Equal("4 x ", Text("costText"));
        }

        [Fact]
        public void LevelSuccessResultsAndOutroCutscene()
        {
            StartRun("level_E1_L1");
            // The coin balance is read before the run ends so the reward can be checked against it
            // later.
            int coins = BMFMIAPStoreAssets.COIN_CURRENCY.GetBalance();
            // An aim distance of 10 makes 20 frames enough for the level to end in success.
            GameManager.instance.aimDistance = 10;
            Run("frames 20");
            Assert.True(GameManager.instance.GameOverSuccess);
            // Three objects with OutroSequencePlayerControl sit under a parent for the outro.
            Assert.Equal(3, Engine.Objects.Count(o => o && o.GetComponent<OutroSequencePlayerControl>() != null && o.transform.parent != null));
            // PlayTurnAndStop 1 sets biker1Object's stopturnandlook animation playing.
            Run("send OutroSequenceControl PlayTurnAndStop 1");
            Assert.True(Find("biker1Object").GetComponentInChildren<Animation>().IsPlaying("stopturnandlook"));
            Run("frames 150");
            Assert.Equal("LEVEL SUCCESS", Text("successFailImage"));
            Assert.True(Active("panelCoinsBackground"));
            Assert.Equal(DataManager.instance.GetScore().ToString(), Text("panelScoreText"));
            // The balance rises by exactly coinReward and gallery item 0 unlocks; next then
            // returns to MAIN with level 0,0 marked completed.
            Assert.Equal(coins + GameManager.instance.coinReward, BMFMIAPStoreAssets.COIN_CURRENCY.GetBalance());
            Assert.True(DataManager.instance.isGalleryItemUnlocked(0));
            Run("click ShareFacebook", "frames 2");
            Assert.True(Soomla.Profile.SoomlaProfile.IsLoggedIn(Soomla.Profile.Provider.FACEBOOK));
            Run("send IntroManager next", "frames 2");
            Assert.Equal("MAIN", Engine.CurrentScene);
            Assert.True(DataManager.instance.isLevelCompleted(0, 0));

            // A crash in the laser's level: with this seed the tip comes up.
            DataManager.instance.setCurrentLevel(2);
            DataManager.instance.setTutorialIntroState(TutorialIntroState.tutorialDone);
            StartRun("level_E1_L3");
            // The seed is set after StartRun and before the crash, so the random draws made at the
            // crash follow it.
            UnityEngine.Random.InitState(1);
            Run("trigger Goon Player", "frames 1", "click EndGameFromRevive", "frames 60");
            Assert.Equal("PowerUp_Laser", Find<tk2dSprite>("failureSuggestionImage").CurrentSprite);

            StartRun("level_endless_E1");
            Run("trigger Goon Player", "frames 1", "click EndGameFromRevive", "frames 60");
            // The first endless crash in this test's fresh prefs is shown as NEW HIGHSCORE.
            Assert.Equal("NEW HIGHSCORE", Text("successFailImage"));
        }

        [Fact]
        public void InGameAudioFollowsTheRun()
        {
            DataManager.instance.setTutorialIntroState(TutorialIntroState.tutorialDone);
            StartRun("level_E1_L1");
            // Source 0 plays the music and source 1 the bike: the engine start clip gives way to
            // bikeGoing1 within 40 frames, a crash switches the music to the revive track and
            // stops the bike, and ending the run plays the fail outro music.
            AudioSource[] sources = Find("AudioManagerInGame").GetComponents<AudioSource>();
            Assert.Equal("bikeStartEngine1", sources[1].clip.name);
            Run("frames 40");
            Assert.True(sources[0].isPlaying);
            Assert.True(sources[1].isPlaying);
            Assert.Equal("bikeGoing1", sources[1].clip.name);
            Run("trigger Goon Player", "frames 1");
            Assert.Equal("backgroundMusicRevive", sources[0].clip.name);
            Assert.False(sources[1].isPlaying);
            Run("click EndGameFromRevive", "frames 60");
            Assert.Equal("backgroundMusicOutroFail", sources[0].clip.name);

            // With both music and effects off, no audio line appears on the screen in the next 10
            // frames.
            DataManager.instance.setAudioMusicOn(false);
            DataManager.instance.setAudioSFXOn(false);
            StartRun("level_E1_L1");
            string screen = Run("frames 10", "screen");
            Assert.DoesNotContain("audio", screen);
        }

        [Fact]
        public void SceneryScriptsChangeTheirObjects()
        {
            Run("load level_E1_L1", "frames 2");
            Transform hover = Find("RoadCracker").transform, dish = Find("DishTurn").transform, camera = Find("TestCameraController").transform;
            Vector3 hoverAt = hover.localPosition, dishAngles = dish.localEulerAngles, cameraAngles = camera.eulerAngles;
            // Prop0 is placed at zero so that its move to (1, 0, 0) can be checked after the
            // frames below.
            Find("Prop0").transform.localPosition = Vector3.zero;
            Run("touch 100 150 Began", "frames 20", "send AnimationEvent AnimationComplete", "send oldScenarioObject resetScenario", "frames 1");
            Assert.NotEqual(hoverAt, hover.localPosition);
            Assert.NotEqual(dishAngles, dish.localEulerAngles);
            Assert.NotEqual(cameraAngles, camera.eulerAngles);
            Assert.Equal(new Vector3(1, 0, 0), Find("Prop0").transform.localPosition);
            // A dot product of -1, to 3 places, means the billboard faces straight back along the
            // main camera's view.
            Assert.Equal(-1f, Vector3.Dot(Find("CameraFacingBillboard").transform.forward, Camera.main.transform.forward), 3);
            Assert.NotEqual(0f, Find("rotObject").transform.localEulerAngles.z);
            // Exactly one of the four lights is active at this point.
            Assert.Single(new[] { "redLight0", "redLight1", "blueLight0", "blueLight1" }, Active);
            // The material set follows the real month, so the expected prefix is worked out the
            // same way: in December it is holidayMaterials.
            Assert.StartsWith(DateTime.Now.Month == 12 ? "holidayMaterials" : "materials", Find<MeshRenderer>("MaterialRandomiser").material.name);
            Assert.Equal(1, Find<LightIndexApplier>("LightIndexApplier").target.lightmapIndex);
            // GetGlobalFloat gives 0 for a global that was never set, so 0.0003 shows a script set
            // _Curvature.
            Assert.Equal(0.0003f, Shader.GetGlobalFloat("_Curvature"));
            Assert.Equal("road_sign", Find<tk2dSprite>("SetSpriteImage").CurrentSprite);
            Assert.Contains(" : L", Text("fpsTextObject"));
            Assert.False(Active("missionPanel"));
            Assert.True(Find<RampScript>("RampScript").isRamp);
            // Built from 3, 5, 3 the list holds two sections, so the repeated 3 is kept once.
            SectionList sections = new SectionList(new System.Collections.Generic.List<int> { 3, 5, 3 });
            Assert.True(sections.Count() == 2 && sections.ContainsSection(5) && !sections.ContainsSection(4));
            GameObject crack = Engine.Objects.First(o => o.GetComponent<CrackedRoad>() != null);
            Vector3 crackAt = crack.transform.position;
            Run("frames 5");
            // The cracked road stays put over 5 frames.
            Assert.Equal(crackAt, crack.transform.position);
            Run("frames 60");
            // Within 60 more frames the crack is destroyed; == null uses UnityEngine.Object's
            // destroyed-object equality, so it holds although the test still keeps the reference.
            Assert.True(crack == null);
            Assert.Null(Find("SelfDestruct"));
        }
    }
}
