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
            { typeof(EnemyObstacleObject), new[] { typeof(BoxCollider), typeof(Rigidbody), typeof(Animation) } },
            { typeof(EnemyObstacleObjectBossRunner), new[] { typeof(BoxCollider), typeof(Rigidbody), typeof(Animation) } },
            { typeof(SpiderDiggerObstacleObject), new[] { typeof(BoxCollider), typeof(Rigidbody) } },
            { typeof(OutroSequencePlayerControl), new[] { typeof(Animation) } },
            { typeof(PlayerAnimation), new[] { typeof(Animation) } },
            { typeof(ConeCollision), new[] { typeof(BoxCollider) } },
            { typeof(BlockTurnTrigger), new[] { typeof(BoxCollider) } },
            { typeof(MaterialRandomiser), new[] { typeof(MeshRenderer) } },
            { typeof(SetSpriteImage), new[] { typeof(tk2dSprite) } },
        };

        // What the child object made for an inspector GameObject field carries, by field name.
        static readonly Dictionary<string, Type> fieldParts = Table(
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
            typeof(SelfDestruct), "explosion explosionArms oilPrefab");

        // Fields holding a prefab: an asset, kept under an inactive holder so that only its instances run.
        static readonly HashSet<string> prefabFields = new HashSet<string> { "crack", "explosion", "explosionArms", "dropGameObject" };

        // Each level's aim by its place in the episode (0: the endless run).
        static readonly GameAim[] aims = { GameAim.Endless, GameAim.Endless, GameAim.Endless, GameAim.Endless };

        static Transform prefabHolder;
        static Camera mainCamera;

        static Dictionary<string, Type> Table(params object[] pairs)
        {
            var table = new Dictionary<string, Type>();
            for (int i = 0; i < pairs.Length; i += 2)
                foreach (string name in ((string)pairs[i + 1]).Split(' ')) table[name] = (Type)pairs[i];
            return table;
        }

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

        // A new object under parent (inactive if it is a root, so Awake runs once the scene's fields are set).
        static GameObject Make(string name, Transform parent, params Type[] parts)
        {
            GameObject go = new GameObject(name);
            if (parent == null) go.SetActive(false);
            else go.transform.parent = parent;
            foreach (Type t in parts) Add(go, t);
            return go;
        }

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
                    Array a = Array.CreateInstance(e, typeof(UnityEngine.Object).IsAssignableFrom(e) ? 2 : 0);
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
            GameObject go = Make(name, prefab ? prefabHolder : owner);
            Component c = part == null || part == typeof(Transform) ? go.transform : Add(go, part);
            return t == typeof(GameObject) ? (object)go : c;
        }

        // A root object of the scene carrying the component t (after the others in more).
        static Component Put(List<GameObject> roots, string name, Type t, params Type[] more)
        {
            GameObject go = Make(name, null, more);
            roots.Add(go);
            return Add(go, t);
        }

        static T Put<T>(List<GameObject> roots, string name, params Type[] more) where T : Component
        {
            return (T)Put(roots, name, typeof(T), more);
        }

        // One level's scene. level 0 is the episode's endless run; the spider digger comes in an episode's
        // second level, the boss in its third, goons everywhere.
        static void Build(int episode, int level)
        {
            var roots = new List<GameObject>();
            prefabHolder = Make("Prefabs", null).transform;
            mainCamera = Put<CameraController>(roots, "Main Camera", typeof(Camera)).GetComponent<Camera>();
            mainCamera.tag = "MainCamera";
            Put<tk2dCamera>(roots, "tk2dCamera", typeof(Camera));
            if (StaticData.instance == null) Put<StaticData>(roots, "StaticData");
            if (DataManager.instance == null) Put<DataManager>(roots, "DataManager");

            GameManager game = Put<GameManager>(roots, "GameManager");
            game.gaimAim = aims[level];
            game.coinReward = 100 * level;
            game.thcReward = level == 3 ? 5 : 0;
            game.galleryUnlockID = level == 0 ? -1 : (episode - 1) * 3 + level - 1;
            foreach (Type t in new[] { typeof(MissionManager), typeof(InfiniteObjectGenerator),
                typeof(GUIManagerInGame), typeof(ReviveGUIController), typeof(PopUpGUIController), typeof(IAPStore), typeof(SocialManager) })
                Put(roots, t.Name, t);

            AudioManagerInGame audio = Put<AudioManagerInGame>(roots, "AudioManagerInGame",
                typeof(AudioSource), typeof(AudioSource), typeof(AudioSource), typeof(AudioSource), typeof(AudioSource));
            audio.backgroundMusicVolume = audio.soundEffectsVolume = 1f;
            Put<KillScoreGUI>(roots, "KillScoreGUI").killTextMeshPrefab.fadeSpeed = 1f;

            IntroManager intro = Put<IntroManager>(roots, "IntroManager");
            intro.failureString = "message.levelfailed";
            intro.introSteps = Intro(episode, level);
            intro.outroSuccessOptions = new IntroStep[0];
            intro.outroFailureOptions = new IntroStep[0];

            foreach (ClickTypeInGame click in Enum.GetValues(typeof(ClickTypeInGame)))
                Put<GUIClickEventReceiverInGame>(roots, "Button" + click).clickType = click;

            GameObject player = Put<PlayerController>(roots, "Player", typeof(PlayerAnimation), typeof(BoxCollider)).gameObject;
            player.layer = LayerMask.NameToLayer("Player");
            Put<ConeCollision>(roots, "Cone").transform.position = new Vector3(0, 0, 30);
            Put<BlockTurnTrigger>(roots, "BlockTurnTrigger");

            EnemyObstacleObject goon = Put<EnemyObstacleObject>(roots, "Goon");
            goon.transform.position = new Vector3(0, 0, 60);
            goon.startMoveSquaredDistance = 900;
            goon.forwardSpeed = 5;
            goon.behaviour = GoonBehaviour.driveStraightAndShoot;
            goon.lastSquareMagnitudeShoot = 625;
            if (level == 2)
            {
                SpiderDiggerObstacleObject spider = Put<SpiderDiggerObstacleObject>(roots, "SpiderDigger");
                spider.transform.position = new Vector3(0, 0, 40);
                spider.startMoveSquaredDistance = 2500;
            }
            if (level == 3)
            {
                EnemyObstacleObjectBossRunner boss = Put<EnemyObstacleObjectBossRunner>(roots, "Boss");
                boss.transform.position = new Vector3(0, 0, 40);
                boss.startMoveSquaredDistance = 2500;
                boss.behaviour = (BossBehaviour)(episode % 4);
                boss.lastSquareMagnitudeShoot = 2500;
            }
            Transform history = Put<InfiniteObjectHistory>(roots, "InfiniteObjectHistory").transform;
            foreach (ObjectLocation location in Enum.GetValues(typeof(ObjectLocation))) Make(location.ToString(), history);
            oldScenarioObject platform = (oldScenarioObject)Add(Make("oldScenarioObject", history.GetChild(0)), typeof(oldScenarioObject));
            Make("Prop0", platform.transform).transform.localPosition = new Vector3(1, 0, 0);
            Make("Prop1", platform.transform).transform.localPosition = new Vector3(-1, 0, 0);
            Put<OutroSequenceControl>(roots, "OutroSequenceControl").length = 2f;
            Scenery(roots);
            foreach (GameObject go in roots) go.SetActive(true);
        }

        // The scenery scripts, one object each, with the settings that make them move.
        static void Scenery(List<GameObject> roots)
        {
            foreach (Type t in new[] { typeof(CameraFacingBillboard), typeof(DishTurn), typeof(AmbulanceLightController), typeof(SelfDestruct),
                typeof(ShaderManager), typeof(InfiniteRunner.Game.AnimationEvent), typeof(perfCounter), typeof(RampScript) })
                Put(roots, t.Name, t);
            TestCameraController testCamera = Put<TestCameraController>(roots, "TestCameraController");
            testCamera.leftJoyStick.GetComponent<VirtualJoystickRegion>().x = 0;
            testCamera.rightJoyStick.GetComponent<VirtualJoystickRegion>().x = 0;
            Put<CameraFacingBillboardTurning>(roots, "CameraFacingBillboardTurning").turnSpeed = 90f;
            hoverUpDown hover = Put<hoverUpDown>(roots, "RoadCracker", typeof(RoadCracker));
            hover.timeScale = 10f;
            hover.amplitude = new Vector3(0, 0.5f, 0);
            Put<MaterialRandomiser>(roots, "MaterialRandomiser").probability = new[] { 1f, 1f };
            Put<LightIndexApplier>(roots, "LightIndexApplier").lightmapIndex = 1;
            Put<SetSpriteImage>(roots, "SetSpriteImage").spriteName = "road_sign";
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
