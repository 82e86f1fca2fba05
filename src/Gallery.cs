/*
 * Builds a two-column grid of gallery entries from the static gallery list, and awards gallery
 * unlocks after a level from saved player stats. Awake publishes the singleton before Start, and
 * Start caches the tk2d scroll area and builds the grid. setupItemsTextures clears the old
 * entries, creates one prefab per data item and passes each its data so it can show itself.
 */
using UnityEngine;
using InfiniteRunner.Game;

public class Gallery : MonoBehaviour {

    private const float LIST_ITEM_HEIGHT = 2.1f;
    private const float LIST_LENGTH_OFFSET = 0.5f;

    private const float LIST_ITEM_WIDTH = 1.7f;
    private const float LIST_ITEM_LEFT = 0.8f;
    private const float LIST_top_OFFSET = 0.1f;

    public GameObject galleryItemsParent;
    public GameObject galleryItemsPrefab;
	public GameObject scrollView;

    private tk2dUIScrollableArea scrollArea;

    public static Gallery instance;

    private float scaleFactor;

	// Use this for initialization
	void Start () {


		scrollArea = scrollView.GetComponent<tk2dUIScrollableArea> ();
        
		setupItemsTextures();

        var camRect = tk2dCamera.Instance.ScreenExtents;
        float screenWidth = camRect.width;
        scaleFactor = screenWidth / 3.84f;
	}

    private void Awake()
    {
        instance = this;
    }

    public void setupItemsTextures()
    {
        DataManager.instance.setGalleryLookedAt();

        var camRect = tk2dCamera.Instance.ScreenExtents;
        float screenWidth = camRect.width;
        scaleFactor = screenWidth / 3.84f;
		
		int listIndex = 0;
		
		// Clears previous entries so that calling this again rebuilds the grid rather than
		// stacking a second copy; Destroy takes effect at the end of the frame.
		foreach (Transform child in galleryItemsParent.transform) {
			Object.Destroy (child.gameObject);
		}
		
        foreach (GalleryDataItem galleryDataItem in StaticData.instance.galleryList.items)
        {
            GameObject galleryItem = Instantiate(galleryItemsPrefab);
            GalleryItem galleryItemScript = galleryItem.GetComponent<GalleryItem>();
            galleryItem.transform.parent = galleryItemsParent.transform;
            // Even indices go in the left column and odd in the right, two per row: index 3 gives
            // x = -0.8 + 1.7 = 0.9 and y = 1 × -2.1 - 0.1 = -2.2.
            galleryItem.transform.localPosition = new Vector3(-LIST_ITEM_LEFT + ((listIndex % 2) * LIST_ITEM_WIDTH), (listIndex / 2) * -LIST_ITEM_HEIGHT - LIST_top_OFFSET, 0);

            galleryItemScript.setUpItem(galleryDataItem);
           
            listIndex += 1;
        }
    }

	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Each unlock is written only if the item is still locked, so calling this after every level
    /// is harmless. Character 1 unlocks item 2 and character 2 unlocks item 3. Distance and goon
    /// totals from the endless stats unlock items 7, 9 and 11 once they reach their thresholds.
    /// </summary>
    public static void CheckForGeneralUnlockAfterLevel()
    {
        DataManager dm = DataManager.instance;

        // Check for general unlocks
        int currentEpi = dm.getCurrentEpisode();
        int selectedcharacter = dm.GetSelectedCharacter();

        if (selectedcharacter == 1)
        {
            if (!dm.isGalleryItemUnlocked(2))
            {
                dm.setGalleryItemUnlocked(2);
            }
        }
        if (selectedcharacter == 2)
        {
            if (!dm.isGalleryItemUnlocked(3))
            {
                dm.setGalleryItemUnlocked(3);
            }
        }

        if (dm.getMetersTravelledEndless(1) >= 50000)
        {
            if (!dm.isGalleryItemUnlocked(7))
            {
                dm.setGalleryItemUnlocked(7);
            }
        }
        if (dm.getGoonsDefeatedEndless(1) >= 100)
        {
            if (!dm.isGalleryItemUnlocked(9))
            {
                dm.setGalleryItemUnlocked(9);
            }
        }

        if (dm.getMetersTravelledEndless(2) >= 200000)
        {
            if (!dm.isGalleryItemUnlocked(11))
            {
                dm.setGalleryItemUnlocked(11);
            }
        }
    }

}
