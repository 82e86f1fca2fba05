/*
 * Displays one level button on the episode map and decides what a tap on it does. loadMarker must
 * run first: it binds the marker to an episode and level, sets its sprite, and shrinks, keeps or
 * hides the marker by the player's progress. gotoLevel checks the level's power-up and character
 * requirements, shows a dialog when they fail, and otherwise may open the level screen. It then
 * starts a short press animation that Update plays.
 */
using UnityEngine;

namespace InfiniteRunner.Game
{
    public class LevelMarker : MonoBehaviour
    {
        tk2dSprite thisSprite;
        string thisLevelName;
        int episodeNumber, levelNumber;

        public GameObject imageParent;
        public GameObject image;
        private float scaleTimer;
        private float normalScale = 1.3f;

        void Start()
        {
            thisSprite = image.GetComponent<tk2dSprite>();
        }


        void Update()
        {
            if (scaleTimer > 0)
            {
                scaleTimer = Mathf.Max(scaleTimer - Time.deltaTime, 0);
                // Over the 0.5 s set by gotoLevel the factor dips and recovers: at scaleTimer 0.5
                // it is 1.0 (scale 1.3), at 0.25 it is 0.8 (scale 1.04), and at 0 it is 1.0 again,
                // so the marker ends at normalScale.
                transform.localScale = Vector3.one * (0.2f * Mathf.Abs((0.25f - scaleTimer)) / 0.25f + 0.8f) * normalScale;
            }
        }

        public void gotoLevel()
        {

            if (StaticData.instance.episodes[episodeNumber].levels[levelNumber].powerupRequired != PowerUpTypes.None)
            {
                if (DataManager.instance.GetCurrenCharacterPowerUpLevel(StaticData.instance.episodes[episodeNumber].levels[levelNumber].powerupRequired) < StaticData.instance.episodes[episodeNumber].levels[levelNumber].powerupLevelRequired)
                {
                    GUIManagerMainMenu.instance.showPowerUpRequiredDialog(episodeNumber, levelNumber);

                    return;
                }
            }


            // A characterRequired of 0 or 1 imposes nothing. Above that it is one more than the
            // selected-character index, so 3 requires character 2.
            if (StaticData.instance.episodes[episodeNumber].levels[levelNumber].characterRequired > 1)
            {
                if (DataManager.instance.GetSelectedCharacter() != StaticData.instance.episodes[episodeNumber].levels[levelNumber].characterRequired - 1)
                {

                    GUIManagerMainMenu.instance.showPowerUpRequiredDialog(episodeNumber, levelNumber);

                    return;
                }
            }



            // While the tutorial intro state is level3NoticeViewed or level2Completed, no level
            // screen opens, but the press animation below still plays.
            if ((DataManager.instance.getTutorialIntroState() != TutorialIntroState.level3NoticeViewed) && (DataManager.instance.getTutorialIntroState() != TutorialIntroState.level2Completed))
                if ((DataManager.instance.isLevelUnlocked(episodeNumber, levelNumber)) || (EpisodeManager.instance.isAllUnlocked))
                {
                    EpisodeManager.instance.showLevelScreen(levelNumber);
                }

            scaleTimer = 0.5f;
        }

        public void loadMarker(int episode, int level, string levelName, string spriteName)
        {
            thisSprite = image.GetComponent<tk2dSprite>();
            episodeNumber = episode;
            levelNumber = level;

            thisSprite.SetSprite(spriteName);

            // Completed levels are shown smaller and unlocked ones keep their size. Locked ones
            // are deactivated unless everything is unlocked.
            if (DataManager.instance.isLevelCompleted(episode, level))
            {
                imageParent.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
            }
            else if ((DataManager.instance.isLevelUnlocked(episode, level)) || (EpisodeManager.instance.isAllUnlocked))
            {

            }
            else
            {
                this.gameObject.SetActive(false);
            }

            thisLevelName = levelName;
        }


    }
}
