/*
 * Shows a scrollable high-score list for one episode, with a global tab and a friends tab.
 * showGlobal and showFriends restyle the tab buttons, clear the rows and ask ParseDataManager for
 * scores. The manager's highScoresUpdated event calls UpdateHighScores, which only stores the list
 * and raises a flag. Update then rebuilds the rows once the received list matches the selected
 * tab. currentEpisode must be set first, through showGlobal(int), because both tabs index episodes
 * by currentEpisode-1.
 */
using System.Collections.Generic;
using SmartLocalization;
using UnityEngine;
using InfiniteRunner.Game;
using InfiniteRunner.Parse;
using Parse;


public class HighScorePanel : MonoBehaviour
{
    /// <summary>
    /// This is the screen width in world units at which the scale is 1. A screen 7.68 units wide
    /// gives scaleFactor 2.
    /// </summary>
    private const float MQ_DEFAULT_WIDTH = 3.84f;
 	/// <summary>
 	/// Rows are spaced this far apart. The content length is (count*0.75+0.5)*scale, so 10 rows at
 	/// scale 1 give 8.0.
 	/// </summary>
 	private const float LIST_ITEM_HEIGHT = 0.75f;
	private const float LIST_LENGTH_OFFSET = 0.5f;
	
    /// <summary>
    /// objects referred to by this component
    /// </summary>
    public GameObject highScoreParent;
    public GameObject highScorePrefab;

    public GameObject bottomButtons;
    public GameObject globalButton;
    public GameObject friendButton;
    public GameObject globalButtonBack;
    public GameObject friendButtonBack;

    public GameObject globalButtonText;
    public GameObject friendButtonText;

    public GameObject scrollView;
    tk2dUIScrollableArea scrollArea;
    private float scaleFactor;

    /// <summary>
    /// This is set in Awake, so it points to the most recently awakened panel.
    /// </summary>
    public static HighScorePanel instance;
    private List<HighScore> HighScores;    //The actual highscore data
    private bool HighScoresChanged;        //Flag that we need to update the data on UI
    /// <summary>
    /// This is the tab the last received list belongs to, while isFriendsSelected is the tab
    /// currently shown.
    /// </summary>
    private bool isFriends;
    private bool isFriendsSelected;
    private int currentEpisode;

    public GameObject FriendsInvitePanel;
    public GameObject FriendsInviteSprite;
    public GameObject EpisodeNameText;

    public GameObject FriendsInvitePanel2;

    void Awake()
    {
        instance = this;
        // The subscription is removed in OnDestroy; without that, the manager keeps calling into a
        // destroyed panel.
        InfiniteRunner.Game.ParseDataManager.instance.highScoresUpdated += UpdateHighScores;

        scrollArea = scrollView.GetComponent<tk2dUIScrollableArea>();

        var cameraSettings = tk2dCamera.Instance.ScreenExtents;
        var screenWidth = cameraSettings.width;

        this.scaleFactor = screenWidth / MQ_DEFAULT_WIDTH;
        transform.localScale = new Vector3(this.scaleFactor, this.scaleFactor, this.scaleFactor);
	}
	
	
	void Start() {
        FriendsInvitePanel2.SetActive(false);
    }
	
	void OnDestroy (){
		InfiniteRunner.Game.ParseDataManager.instance.highScoresUpdated -= UpdateHighScores;
	}

    void OnDisable() {
        bottomButtons.SetActive(false);
    }
    void OnEnable() {
        bottomButtons.SetActive(true);
    }
	
	void Update () {
        if (HighScoresChanged) {
            // A list for the other tab is not drawn. The flag stays set, and a later
            // UpdateHighScores call replaces the list.
            if(isFriendsSelected != isFriends)
            {
                return;
            }
            setupItemsTextures();
            HighScoresChanged = false;

            // On the friends tab, an empty list shows the invite panel; otherwise the second panel
            // is shown.
            if (isFriends){
                if (HighScores.Count == 0){
                    FriendsInvitePanel.SetActive(true);
                    FriendsInvitePanel2.SetActive(false);
                }
                else{
                    FriendsInvitePanel.SetActive(false);
                    FriendsInvitePanel2.SetActive(true);                
                }
            }else{
                FriendsInvitePanel2.SetActive(false);
                FriendsInvitePanel.SetActive(false);
            }


        }
    }

    public void showGlobal(int episode){
        // Episodes are numbered from 1, so episode 1 reads episodes[0].
        currentEpisode = episode;
        showGlobal();
    }

    public void showGlobal(){
        isFriendsSelected = false;
        FriendsInvitePanel.SetActive(false);
        friendButtonText.GetComponent<tk2dTextMesh>().color = new Color(0,0,0);
        globalButtonText.GetComponent<tk2dTextMesh>().color = new Color(1,1,1);

        EpisodeNameText.GetComponent<tk2dTextMesh>().text = LanguageManager.Instance.GetTextValue(StaticData.instance.episodes[currentEpisode-1].episodeName);

        Vector3 newPosition = this.globalButton.transform.localPosition;
        newPosition.z = -0.10f;
        this.globalButton.transform.localPosition = newPosition;

        newPosition = this.friendButton.transform.localPosition;
        newPosition.z = 0.01f;
        this.friendButton.transform.localPosition = newPosition;
        // The old tab's rows are removed at once rather than left on screen while the download is
        // pending.
        clearOutHighscores();
        ParseDataManager.instance.downloadGlobalHighscores(currentEpisode);
    }

    public void showFriends(){
        isFriendsSelected   = true;
        // The invite panel shows until the friends list arrives and Update decides which panel to
        // keep.
        FriendsInvitePanel.SetActive(true);
        globalButtonText.GetComponent<tk2dTextMesh>().color = new Color(0,0,0);
        friendButtonText.GetComponent<tk2dTextMesh>().color = new Color(1,1,1);

        EpisodeNameText.GetComponent<tk2dTextMesh>().text = LanguageManager.Instance.GetTextValue(StaticData.instance.episodes[currentEpisode-1].episodeName);
		
        Vector3 newPosition = this.friendButton.transform.localPosition;
        newPosition.z = -0.10f;
        this.friendButton.transform.localPosition = newPosition;

        newPosition = this.globalButton.transform.localPosition;
        newPosition.z = 0.01f;
        this.globalButton.transform.localPosition = newPosition;
        clearOutHighscores();
        ParseDataManager.instance.downloadFriendsHighscores(DataManager.instance.GetFBFriends(), currentEpisode);
    }

    /// <summary>
    /// Removes all existing rows, sets the scroll length from the count, and instantiates one
    /// prefab per score.
    /// </summary>
    private void setupItemsTextures(){

        //Clear List first
        List<GameObject> children = new List<GameObject>();
        foreach (Transform child in highScoreParent.transform) {
            children.Add(child.gameObject);
        }
        // Destroy takes effect at the end of the frame, so the removed rows stay children until
        // then.
        children.ForEach(child => Destroy(child));

        // Scale based on the screen width
        var cameraSettings = tk2dCamera.Instance.ScreenExtents;
        var screenWidth = cameraSettings.width;

        this.scaleFactor = screenWidth / MQ_DEFAULT_WIDTH;
        int count = (HighScores == null) ? 0 : HighScores.Count;
        scrollArea.ContentLength = (count * LIST_ITEM_HEIGHT + LIST_LENGTH_OFFSET) * scaleFactor;

        int itemCounter=0;
        foreach (HighScore hs in HighScores)
        {
            GameObject listItem = Instantiate(highScorePrefab);
            HighScoreEntry listItemScript = (HighScoreEntry)listItem.GetComponent("HighScoreEntry");
            
            //Set the correct parent, size and position - the component will do the rest
            listItem.transform.parent = highScoreParent.transform;
            // Row i sits at y = -0.75*i in the panel's scaled space, so the third row is at -1.5.
            listItem.transform.localPosition = new Vector3(0, itemCounter*-LIST_ITEM_HEIGHT, 0);
            listItemScript.viewForHighScore(hs);
			
            itemCounter++;
        }
    }

    /// <summary>
    /// This is the event handler; it only stores the data, and Update does the rendering.
    /// </summary>
    public void UpdateHighScores(List<HighScore> scores, bool friends){
        this.HighScores = scores;
        HighScoresChanged = true;
        isFriends = friends;
    }

    public void clearOutHighscores(){
        //Clear List first
        List<GameObject> children = new List<GameObject>();
        foreach (Transform child in highScoreParent.transform) {
            children.Add(child.gameObject);
        }
        children.ForEach(child => Destroy(child));
    }
}
