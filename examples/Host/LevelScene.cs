// The level scenes' builders: the objects and inspector fields that a level scene holds (the run).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using InfiniteRunner.Game;
using InfiniteRunner.InfiniteGenerator;
using InfiniteRunner.InfiniteObjects;
using InfiniteRunner.Player;

namespace Host
{
    public static class LevelScene
    {
        // Components the code fetches with GetComponent beside a component of the key type.
        static readonly Dictionary<Type, Type[]> companions = new Dictionary<Type, Type[]>
        {
            { typeof(KillText), new[] { typeof(tk2dTextMesh) } },
            { typeof(EnemyObstacleObject), new[] { typeof(BoxCollider) } },
            { typeof(EnemyObstacleObjectBossRunner), new[] { typeof(BoxCollider) } },
            { typeof(SpiderDiggerObstacleObject), new[] { typeof(BoxCollider), typeof(Rigidbody) } },
            { typeof(OutroSequencePlayerControl), new[] { typeof(Animation), typeof(PlayerController), typeof(PlayerAnimation) } },
            { typeof(PlayerAnimation), new[] { typeof(Animation) } },
            { typeof(ConeCollision), new[] { typeof(BoxCollider) } },
            { typeof(BlockTurnTrigger), new[] { typeof(BoxCollider) } },
            { typeof(MaterialRandomiser), new[] { typeof(MeshRenderer) } },
            { typeof(SetSpriteImage), new[] { typeof(tk2dSprite) } },
        };

        // What the child object made for an inspector GameObject field carries, by field name.
        static readonly Dictionary<string, Type> fieldParts = SceneKit.Table<Type>(
            typeof(tk2dTextMesh), "textObject textObjectTall textObjectAnswer1 textObjectAnswer2 textObjectAnswer3 successFailImage " +
                "successFailImage2 countDownText characterText singleButtonText costText fpsTextObject title mainText leftButtonText rightButtonText",
            typeof(tk2dSprite), "backgroundObject backgroundObject2 textBoxBack textBoxBackBlackBar textBoxBackTall",
            typeof(tk2dTiledSprite), "textBoxTallAnswer1back textBoxTallAnswer2back textBoxTallAnswer3back",
            typeof(tk2dButton), "skipButtonObject nextButtonObject",
            typeof(VirtualJoystickRegion), "leftJoyStick rightJoyStick",
            typeof(GUIText), "positionText",
            typeof(MeshRenderer), "playerObject biker1Object biker2Object",
            typeof(Animation), "baseObject middleArm rightArm leftArm",
            typeof(tk2dUIScrollableArea), "scrollView",
            typeof(laserBulletScript), "laserPrefab",
            typeof(EnemyObstacleObject), "botPrefab",
            typeof(IAPStoreItem), "storeItemsPrefab",
            typeof(CrackedRoad), "crack",
            typeof(OutroSequencePlayerControl), "characterPrefabs",
            typeof(SelfDestruct), "explosion explosionArms");

        // Fields holding a prefab (an asset: only its instances run), besides those named ...Prefab.
        static readonly HashSet<string> prefabFields = new HashSet<string> { "crack", "explosion", "explosionArms", "dropGameObject" };

        // Each level's aim by its place in the episode (0: the endless run; 2: the spider's, see Build).
        static readonly GameAim[] aims = { GameAim.Endless, GameAim.ReachDistance, GameAim.DefeatBoss, GameAim.DefeatBoss };

        // The gallery items that story levels unlock (their locked text asks for more levels), by episode and level
        // 1 or 2; a boss's level pays THC instead, and the other items have their own unlocks (Gallery).
        static readonly int[] galleryUnlocks = { 0, 1, 4, 5, 6, 8, 10, -1 };

        static Camera mainCamera;

        public static void Register()
        {
            for (int e = 1; e <= 4; e++)
            {
                int episode = e;
                Engine.RegisterScene("level_endless_E" + e, () => Build(episode, 0));
                for (int l = 1; l <= 3; l++)
                {
                    int level = l;
                    Engine.RegisterScene("level_E" + e + "_L" + l, () => Build(episode, level));
                }
            }
        }

        // Adds t (after the components the code fetches beside it) and fills its inspector fields.
        static Component Add(GameObject go, Type t)
        {
            if (companions.TryGetValue(t, out Type[] more))
                foreach (Type m in more) go.AddComponent(m);
            Component c = go.AddComponent(t);
            Fill(c);
            return c;
        }

        // Sets the inspector fields left empty, as a scene would: child objects carrying the components the
        // code looks up, prefabs, blank art, the main camera, empty lists and serialized plain objects.
        static void Fill(Component c)
        {
            if (c.GetType().Assembly != typeof(GameManager).Assembly) return;
            foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                object value = f.GetValue(c);
                if (value != null && !(value is UnityEngine.Object o && !o)) continue;
                Type t = f.FieldType;
                if (t.IsArray)
                {
                    Type e = t.GetElementType();
                    Array a = Array.CreateInstance(e, typeof(UnityEngine.Object).IsAssignableFrom(e) ? 3 : 0);
                    for (int i = 0; i < a.Length; i++) a.SetValue(Value(e, f.Name + i, f.Name, c.transform), i);
                    f.SetValue(c, a);
                }
                else if ((value = Value(t, f.Name, f.Name, c.transform)) != null) f.SetValue(c, value);
            }
        }

        // The value for a field named key (name: the object's name; key + index for an array element).
        static object Value(Type t, string name, string key, Transform owner)
        {
            if (t == typeof(Camera)) return mainCamera;
            if (t == typeof(string) || t.IsValueType || t.IsAbstract || typeof(Delegate).IsAssignableFrom(t)) return null;
            if (!typeof(UnityEngine.Object).IsAssignableFrom(t))
                return t.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(t) : null;
            if (!typeof(Component).IsAssignableFrom(t) && t != typeof(GameObject)) return Resources.Load(name, t);
            bool prefab = key.Contains("Prefab") || prefabFields.Contains(key);
            fieldParts.TryGetValue(key, out Type part);
            if (t != typeof(GameObject)) part = t == typeof(Renderer) ? typeof(MeshRenderer) : t == typeof(Collider) ? typeof(BoxCollider) : t;
            GameObject go = prefab ? Engine.NewPrefab(name) : SceneKit.Child(owner.gameObject, name);
            Component c = part == null || part == typeof(Transform) ? go.transform : Add(go, part);
            return t == typeof(GameObject) ? (object)go : c;
        }

        // A top-level object of the scene carrying the component t (after the others in more).
        static Component Put(string name, Type t, params Type[] more)
        {
            GameObject go = SceneKit.Root(name);
            foreach (Type m in more) Add(go, m);
            return Add(go, t);
        }

        static T Put<T>(string name, params Type[] more) where T : Component
        {
            return (T)Put(name, typeof(T), more);
        }

        // One level's scene. level 0 is the episode's endless run; a goon everywhere (its type by episode), the
        // spider digger in an episode's second level from the second episode on, the boss in its third (its
        // behaviour by episode). The tutorial's first two levels come before the garage sells a weapon: rides.
        static void Build(int episode, int level)
        {
            bool spiderLevel = level == 2 && episode > 1;
            SceneKit.Begin();
            mainCamera = Put<CameraController>("Main Camera", typeof(Camera)).GetComponent<Camera>();
            mainCamera.tag = "MainCamera";
            Put<tk2dCamera>("tk2dCamera", typeof(Camera));
            Put<StaticData>("StaticData");
            Put<DataManager>("DataManager");

            GameManager game = Put<GameManager>("GameManager");
            game.gaimAim = level == 2 && !spiderLevel ? GameAim.ReachDistance : aims[level];
            game.aimDistance = level == 3 ? 3000 : 1000;
            // The results show one reward after the other in one panel: coins then a gallery item, or THC alone.
            game.coinReward = level == 3 ? 0 : 100 * level;
            game.thcReward = level == 3 ? 5 : 0;
            game.galleryUnlockID = level == 0 || level == 3 ? -1 : galleryUnlocks[(episode - 1) * 2 + level - 1];
            foreach (Type t in new[] { typeof(MissionManager), typeof(InfiniteObjectGenerator), typeof(SocialManager) }) Put(t.Name, t);
            // The revive popup starts (hiding its countdown) before the in-game GUI hides the popup.
            ReviveGUIController revive = Put<ReviveGUIController>("ReviveGUIController");
            revive.countDownText.GetComponent<tk2dTextMesh>().text = "3";
            GUIManagerInGame gui = Put<GUIManagerInGame>("GUIManagerInGame");
            GameObject popup = Put<PopUpGUIController>("PopUpGUIController").gameObject, store = Put<IAPStore>("IAPStore").gameObject;
            SceneKit.Panels.AddRange(new[] { gui.inGamePanel, gui.pausePanel, gui.startPanel, gui.missionPanel, revive.gameObject, popup, store });

            AudioManagerInGame audio = Put<AudioManagerInGame>("AudioManagerInGame",
                typeof(AudioSource), typeof(AudioSource), typeof(AudioSource), typeof(AudioSource), typeof(AudioSource));
            audio.backgroundMusicVolume = audio.soundEffectsVolume = 1f;
            Put<KillScoreGUI>("KillScoreGUI").killTextMeshPrefab.fadeSpeed = 1f;

            IntroManager intro = Put<IntroManager>("IntroManager");
            intro.failureString = "message.levelfailed";
            intro.introSteps = Intro(episode, level);
            intro.outroSuccessOptions = new IntroStep[0];
            intro.outroFailureOptions = new IntroStep[0];

            // One button per in-game action: in the panel that shows it (the results' share and restart), the rest at the top.
            var places = SceneKit.Table<GameObject>(gui.inGamePanel, "Pause", gui.pausePanel, "Resume Restart EndGame", gui.startPanel, "StartGame",
                revive.gameObject, "Revive", revive.giveUpButton, "EndGameFromRevive", intro.facebookShareLevelCompleted, "ShareFacebook",
                intro.facebookShareEndlessHighScore, "ShareFacebookHighScore", intro.restartButton, "RestartNow");
            foreach (ClickTypeInGame click in Enum.GetValues(typeof(ClickTypeInGame)))
                (places.TryGetValue(click.ToString(), out GameObject panel) ? SceneKit.Child(panel, "Button" + click) : SceneKit.Root("Button" + click))
                    .AddComponent<GUIClickEventReceiverInGame>().clickType = click;

            GameObject player = Put<PlayerController>("Player", typeof(PlayerAnimation), typeof(BoxCollider)).gameObject;
            player.layer = LayerMask.NameToLayer("Player");
            Put<ConeCollision>("Cone").transform.position = new Vector3(0, 0, 30);
            Put<BlockTurnTrigger>("BlockTurnTrigger");

            EnemyObstacleObject goon = Put<EnemyObstacleObject>("Goon");
            goon.goonType = (GoonType)(episode - 1);
            goon.health = goon.goonType == GoonType.YellowFat ? 2 : 1;
            // It starts 30 m ahead of the rider, inside the 60 m from the origin where its engine sound plays.
            goon.transform.position = new Vector3(0, 0, 55);
            goon.startMoveSquaredDistance = 900;
            goon.forwardSpeed = 5;
            goon.behaviour = GoonBehaviour.driveStraightAndShoot;
            goon.lastSquareMagnitudeShoot = 625;
            // The digger and the boss wait out of their 30 m start distance while the rider stands at 0 in the intro.
            if (spiderLevel)
            {
                SpiderDiggerObstacleObject spider = Put<SpiderDiggerObstacleObject>("SpiderDigger");
                spider.transform.position = new Vector3(0, 0, 40);
                spider.startMoveSquaredDistance = 900;
            }
            if (level == 3)
            {
                EnemyObstacleObjectBossRunner boss = Put<EnemyObstacleObjectBossRunner>("Boss");
                boss.transform.position = new Vector3(0, 0, 40);
                boss.startMoveSquaredDistance = 900;
                boss.behaviour = (BossBehaviour)(episode % 4);
                // Hits count from a score of 100 and its attacks from 200: 20 hits leave time to see them.
                boss.health = 20;
                boss.minDistToShoot = 200;
                boss.lastSquareMagnitudeShoot = 2500;
                // Its lane by the run's distance: the centre, then the lane to its side from 100 m on.
                boss.bossZPositionByDistance.points = new[] { new Vector2(0, 0), new Vector2(100, 4.6f) };
            }
            // The track spawned so far: an old scenario platform in the centre, with two props on it.
            GameObject history = Put<InfiniteObjectHistory>("InfiniteObjectHistory").gameObject;
            SceneKit.Children(history, "Center/oldScenarioObject/Prop0 Center/oldScenarioObject/Prop1 Left Right");
            Add(SceneKit.Child(history, "Center/oldScenarioObject"), typeof(oldScenarioObject));
            SceneKit.Child(history, "Center/oldScenarioObject/Prop0").transform.localPosition = new Vector3(1, 0, 0);
            Put<OutroSequenceControl>("OutroSequenceControl").length = 2f;
            Scenery();
            // The dialogs wait hidden, awake, until the run calls them up.
            SceneKit.Activate(popup, store);
        }

        // The scenery scripts, one object each, with the settings that make them move.
        static void Scenery()
        {
            foreach (Type t in new[] { typeof(CameraFacingBillboard), typeof(DishTurn), typeof(AmbulanceLightController), typeof(SelfDestruct),
                typeof(ShaderManager), typeof(InfiniteRunner.Game.AnimationEvent), typeof(perfCounter), typeof(RampScript) })
                Put(t.Name, t);
            TestCameraController testCamera = Put<TestCameraController>("TestCameraController");
            testCamera.leftJoyStick.GetComponent<VirtualJoystickRegion>().center = new Vector2(100, 100);
            testCamera.rightJoyStick.GetComponent<VirtualJoystickRegion>().center = new Vector2(380, 100);
            Put<CameraFacingBillboardTurning>("CameraFacingBillboardTurning").turnSpeed = 90f;
            hoverUpDown hover = Put<hoverUpDown>("RoadCracker", typeof(RoadCracker));
            // The cracks are left beside topLevel, in the world, not on the moving cracker.
            hover.GetComponent<RoadCracker>().topLevel = SceneKit.Child(SceneKit.Root("Road"), "CracksTopLevel");
            hover.timeScale = 10f;
            hover.amplitude = new Vector3(0, 0.5f, 0);
            Put<MaterialRandomiser>("MaterialRandomiser").probability = new[] { 1f, 1f, 1f };
            Put<LightIndexApplier>("LightIndexApplier").lightmapIndex = 1;
            Put<SetSpriteImage>("SetSpriteImage").spriteName = "road_sign";
        }
    
        // A level's story before the run (the endless runs have none): text keys from the language file,
        // two speakers, then the villain; an episode's first level ends on a question with three answers.
        static IntroStep[] Intro(int episode, int level)
        {
            if (level == 0) return new IntroStep[0];
            string key = "intro.e" + episode + "l" + level + ".";
            IntroStep[] steps = {
                Step(key + "1", "intro_garage", TextBubbleColor.Throttle_yellow, SpeechBubbleTipPosition.LeftL, "Throttle"),
                Step(key + "2", "intro_garage", TextBubbleColor.Modo_blue, SpeechBubbleTipPosition.RightR, "Throttle", "Modo"),
                Step(key + "3", "intro_tower", TextBubbleColor.Limburger_purple, SpeechBubbleTipPosition.CenterL, "Limburger") };
            if (level == 1)
                steps[2].answers = Enumerable.Range(1, 3).Select(i => new IntroAnswer { answerText = key + "answer" + i, isCorrect = i == 2 }).ToArray();
            return steps;
        }

        static IntroStep Step(string text, string background, TextBubbleColor color, SpeechBubbleTipPosition tip, params string[] characters)
        {
            return new IntroStep
            {
                characterText = text, backgroundImage = background, backgroundAnimation = BackgroundAnimation.fade,
                textBackColor = color, textBackTipPosition = tip, answers = new IntroAnswer[0],
                characters = characters.Select((c, i) => new CharacterStep
                {
                    characterPrefab = "Characters/" + c, startingPosition = new Vector3(2 * i - 3, 0, 0), endingPosition = new Vector3(2 * i - 1, 0, 0),
                    animationIn = i == 0 ? CharacterStepAnimationIn.FadeAll : CharacterStepAnimationIn.FadeSecond, animationOut = CharacterStepAnimationOut.Fade
                }).ToArray()
            };
        }
    }
}
