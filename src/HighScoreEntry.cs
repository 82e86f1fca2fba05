/*
 * Shows one row of the high-score list, with its rank, name and score, plus either a downloaded
 * profile picture or a character icon for the biker. Awake caches the text and sprite components,
 * and viewForHighScore then fills them from a HighScore. The row then makes its parent scroll area
 * remeasure its content, and if the row is the player's it moves the scroll position and tints the
 * background green. A coroutine polls the picture download once per frame, swaps the picture in
 * and hides the character icon.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using InfiniteRunner.Parse;
using InfiniteRunner.Game;

public class HighScoreEntry : MonoBehaviour
{
    /// <summary>
    /// objects referred to by this component
    /// </summary>
    public GameObject rankText;
    tk2dTextMesh rankTextMesh;
    public GameObject nameText;
    tk2dTextMesh nameTextMesh;
    public GameObject scoreText;
    tk2dTextMesh scoreTextMesh;
    public GameObject avatarIcon;
    SpriteRenderer avatarSprite;
    
    HighScore highScore;
    
    public GameObject characterIcon;
    tk2dSprite characterIconSprite;
    
    private static bool testingOnDevice = true;
    private readonly float PRICE_POSITION_REALCURRENCY_DIFF = 0.13f;
    
    public tk2dSprite background;
	
	/// <summary>
	/// viewForHighScore depends on these cached components. Unity runs Awake during Instantiate for
	/// an active prefab, so the panel can call viewForHighScore right after instantiating.
	/// </summary>
	void Awake()
 	{
        //get the components of the objects set within this prefab
        rankTextMesh = rankText.GetComponent<tk2dTextMesh>();
        nameTextMesh = nameText.GetComponent<tk2dTextMesh>();
        scoreTextMesh = scoreText.GetComponent<tk2dTextMesh>();
        avatarSprite = avatarIcon.GetComponent<SpriteRenderer>();
        characterIconSprite = characterIcon.GetComponent<tk2dSprite>();
	}
	
	void Start()
 	{
		// Assigning transform.parent keeps the world scale, so under a panel scaled by 2 the local
		// scale becomes 0.5. Resetting it to one lets the row take the panel's scale.
		gameObject.transform.localScale = Vector3.one;
	}
	
	void Update() {
	}

    public void viewForHighScore(HighScore highScore) {
        this.highScore = highScore;
        rankTextMesh.text = highScore.Rank.ToString();
        nameTextMesh.text = highScore.BikerName;
        scoreTextMesh.text = highScore.Score.ToString();
        // A non-empty FacebookId wins over every icon choice. After that, BikerUsed is checked
        // before the name fallbacks, and if nothing matches, the prefab's icon stays.
        if (highScore.FacebookId != null && highScore.FacebookId.Length > 0){
            StartCoroutine(DownloadImage(highScore.FacebookId));
        }else if (highScore.BikerUsed == (long)BikerIndex.VINNIE) {
            characterIconSprite.SetSprite("highscore_vinnie");
        } else if (highScore.BikerUsed == (long)BikerIndex.MODO) {
            characterIconSprite.SetSprite("highscore_modo");
        } else if (highScore.BikerUsed == (long)BikerIndex.THROTTLE) {
            characterIconSprite.SetSprite("highscore_throttle");
        } else if (highScore.BikerName == "Vinnie") {
            characterIconSprite.SetSprite("highscore_vinnie");
        } else if (highScore.BikerName == "Modo") {
            characterIconSprite.SetSprite("highscore_modo");
        } else if (highScore.BikerName == "Throttle") {
            characterIconSprite.SetSprite("highscore_throttle");
        } else if (highScore.BikerName == "Karbunkle") {
            characterIconSprite.SetSprite("highscore_karbunkle");
        } else if (highScore.BikerName == "Greasepit") {
            characterIconSprite.SetSprite("highscore_greasepit");
        } else if (highScore.BikerName == "Limburger") {
            characterIconSprite.SetSprite("highscore_limburger");
        } 

        // The caller must parent the row before calling this, or no scroll area is found. Each row
        // remeasures the whole area, so the length counts every row placed so far.
        tk2dUIScrollableArea scrollArea = GetComponentInParent<tk2dUIScrollableArea>();
        scrollArea.ContentLength = scrollArea.MeasureContentLength();
        if (highScore.isPlayer == true) {
            scrollArea.Value = scrollArea.ContentLength;
            background.color = new Color(0, 1, 0);
        }
    }

    IEnumerator DownloadImage(string facebookId){
        string url = string.Format("http://graph.facebook.com/{0}/picture?width=100&height=100", facebookId);
        WWW www = new WWW(url);
        // Checked once per frame until the request finishes.
        while (!www.isDone){
            yield return new WaitForEndOfFrame();

        }
        // A failed download leaves the character icon in place.
        if (!string.IsNullOrEmpty(www.error)) yield break;
        // The current material is saved and put back after the sprite is swapped.
        Material mat = avatarSprite.material;
        Sprite sprite = new Sprite();
        // The rect covers the picture that arrived; at 100 pixels per unit the 100x100 size asked
        // for in the URL spans one world unit.
        sprite = Sprite.Create(www.texture, new Rect(0,0,www.texture.width, www.texture.height), new Vector2(0.5f, 0.5f), 100);
        avatarSprite.sprite = sprite;
        avatarSprite.material = mat;

        // The character icon is hidden only once the picture is in place.
        characterIconSprite.gameObject.SetActive(false);
    }

}
