/*
 * Shows one gallery tile: its title, an image prefab loaded from Resources, and a rim and lock
 * sprite chosen by the item's type. A tap opens the full gallery popup when the item is unlocked,
 * or an info popup with the locked text otherwise. Awake caches the sprite and text components.
 * Unity runs it during Instantiate, so setUpItem can be called straight after the tile is created.
 */
using UnityEngine;
using InfiniteRunner.Game;

public class GalleryItem : MonoBehaviour {

    public GameObject galleryImage;
    public GameObject galleryImageSurround;
    private tk2dSprite galleryImageSurroundSprite;
    public GameObject galleryImageLocked;
    private tk2dSprite galleryImageLockedSprite;
    public GameObject titleText;
    private tk2dTextMesh titleTextMesh;
    public GameObject galleryImageLockChain;

    public GameObject infoButton;
    private bool unlocked;

    private GalleryDataItem thisItem;

	// Use this for initialization
	void Awake () {

        galleryImageLockedSprite = galleryImageLocked.GetComponent<tk2dSprite>();   
        galleryImageSurroundSprite = galleryImageSurround.GetComponent<tk2dSprite>();   
        titleTextMesh = titleText.GetComponent<tk2dTextMesh>();
	}

    void Start()
    {
        // Puts the scale back to one after the tile has been parented under the grid.
        transform.localScale = Vector3.one;
    }
	
	// Update is called once per frame
	void Update () {
	
	}
    public void clickItem()
    {
        if (unlocked)
        {
            GalleryPopUpGUIController.instance.showGalleryPopup(thisItem);
        }
        else
        {
            PopUpGUIController.instance.showPopup(PopUpType.infoScreen, "gallery.galleryItemTitleLocked", thisItem.galleryItemTextLocked);
        }
      
    }

    public void setUpItem(GalleryDataItem item)
    {
        thisItem = item;

        titleTextMesh.text = item.galleryItemTitle;

        // The image prefab is chosen by galleryItemImageLocked whether or not the item is
        // unlocked. It is placed at the image anchor's origin.
        GameObject imageItem = Instantiate((GameObject)Resources.Load(item.galleryItemImageLocked, typeof(GameObject)));
        imageItem.transform.parent = galleryImage.transform;
        imageItem.transform.localPosition = Vector3.zero;

        // The lock state is read once here, so a later unlock shows only after the tile is set up
        // again. Locked tiles keep their info button and lock chain.
        if (DataManager.instance.isGalleryItemUnlocked(item.galleryItemId))
        {
            unlocked = true;
            infoButton.SetActive(false);
            galleryImageLockChain.SetActive(false);
        }
        else
        {
            unlocked = false;
        }

        galleryImageSurround.SetActive(true);

        if (item.galleryItemType == GalleryType.Modo)
        {
            galleryImageSurroundSprite.SetSprite("Gallery_Box_rim_Modo");
            galleryImageLockedSprite.SetSprite("Gallery_Box_Lock_Modo");
        }
        else if (item.galleryItemType == GalleryType.Vinnie)
        {
            galleryImageSurroundSprite.SetSprite("Gallery_Box_rim_Vinnie");
            galleryImageLockedSprite.SetSprite("Gallery_Box_Lock_Vinnie");
        }
        else if (item.galleryItemType == GalleryType.Throttle)
        {
            galleryImageSurroundSprite.SetSprite("Gallery_Box_rim_Throttle");
            galleryImageLockedSprite.SetSprite("Gallery_Box_Lock_Throttle");
        }
        else
        {
            galleryImageSurround.SetActive(false);
            galleryImageLockedSprite.SetSprite("Gallery_Box_Lock_Generic");
        }
        
    }

   
}
