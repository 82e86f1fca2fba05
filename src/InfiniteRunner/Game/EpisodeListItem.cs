/*
 * Fills one episode row in a list with localized labels, a whole-number completion percentage and
 * a lock state, then forwards taps to the episode manager. setUpLevel must run before openEpisode,
 * since it stores the zero-based index that openEpisode passes on. It also fetches the text meshes
 * itself, so it works even when called before Start has run. setSelected only toggles the
 * highlight object.
 */
using UnityEngine;
using InfiniteRunner.Game;
using SmartLocalization;

namespace InfiniteRunner.Game
{
	public class EpisodeListItem : MonoBehaviour {

        public GameObject episodeNumberText;
        tk2dTextMesh episodeNumberTextMesh;

        public GameObject episodeNameText;
        tk2dTextMesh episodeNameTextMesh;

        public GameObject episodePercentageText;
        tk2dTextMesh episodePercentageTextMesh;

        public GameObject lockIcon;

        public GameObject selectedColor;

        int episodeNumber;
		
        void Start() {
            episodePercentageTextMesh = episodePercentageText.GetComponent<tk2dTextMesh>();
            episodeNameTextMesh = episodeNameText.GetComponent<tk2dTextMesh>();
            episodeNumberTextMesh = episodeNumberText.GetComponent<tk2dTextMesh>();
        }
		
		/// <summary>
		/// episodeNumberP1 is one-based: passing 3 shows the localized episode label followed by 3
		/// and stores index 2.
		/// </summary>
		public void setUpLevel(int episodeNumberP1, string episodeName, float percentageComplete, bool isUnlocked) {
			episodePercentageTextMesh = episodePercentageText.GetComponent<tk2dTextMesh>();
			episodeNameTextMesh = episodeNameText.GetComponent<tk2dTextMesh>();
			episodeNumberTextMesh = episodeNumberText.GetComponent<tk2dTextMesh>();
			
			episodeNumberTextMesh.text = LanguageManager.Instance.GetTextValue("episode.episode") + " " + episodeNumberP1;
            episodeNameTextMesh.text = LanguageManager.Instance.GetTextValue(episodeName);
            // F0 rounds to no decimals, so 66.7 shows as 67%.
            episodePercentageTextMesh.text = percentageComplete.ToString("F0") + "%";
            // Locked rows hide the percentage and show the lock icon instead.
            if(isUnlocked) {
                lockIcon.SetActive(false);
                episodePercentageText.SetActive(true);
            } else {
                lockIcon.SetActive(true);
                episodePercentageText.SetActive(false);
            }
			
			episodeNumber = episodeNumberP1-1;
        }
		
		public void openEpisode() {
			EpisodeManager.instance.openEpisode(episodeNumber);
		}
		
		public void setSelected(bool isSelected) {
			selectedColor.SetActive(isSelected);
        }

        void Update() {

        }
	}
}
