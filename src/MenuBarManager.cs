/*
 * Switches among the social, messages, store and gallery panels of the main menu, keeping one open
 * at a time over a shared background. Start sizes the social panel from the camera's screen width
 * and hides all four. Each show method hides the drop-down menu, resets, activates its panel,
 * records it as activePanel, and shows the background and bottom menu bar. back closes everything,
 * and IsMenuActive reports whether the recorded panel is still active.
 */
using UnityEngine;
using InfiniteRunner.Game;

public class MenuBarManager : MonoBehaviour {
    /// <summary>
    /// Overwritten by every Awake, so it refers to the most recently woken instance.
    /// </summary>
    public static MenuBarManager instance;
	public GameObject backgroundPanel;
    public GameObject socialTop, messagesTop, iAPStoreTop, galleryTop;
    public GameObject panelSocial, panelMessages, panelIAPStore, panelGallery;
	

    GameObject activePanel;
	float deviceHeight, deviceWidth;
	
    
    public void Awake()
    {
        instance = this;    
    }
    void Start()
    {
		Rect extents = tk2dCamera.Instance.ScreenExtents;
		deviceWidth = extents.width;
		deviceHeight = extents.height;
		
		Rect nativeExtents = tk2dCamera.Instance.NativeScreenExtents;
		// The social panel's scale grows with screen width: an extent 768 units wide gives 200.
		float defaultScale = deviceWidth / 3.84f;
						
        layoutUI();
        
       
        if (panelSocial != null)
        {
            panelSocial.SetActive(false);
            panelSocial.transform.localScale = new Vector3(defaultScale, defaultScale, 1.0F) ;
        }
            

        if (panelMessages != null)
            panelMessages.SetActive(false);
        
        if (panelIAPStore != null)
            panelIAPStore.SetActive(false);

        if (panelGallery != null)
            panelGallery.SetActive(false);
           
        
    }
    void layoutUI()
	{
		float ratio = 0.325f;
        Vector3 centerpos;
        centerpos = new Vector3();	
	}

    void Update()
    {

    }
	public void Reset () {
		reset();
	}
    /// <summary>
    /// panelMessages is not named here; it is hidden through activePanel when it was the last panel
    /// shown.
    /// </summary>
    void reset()
    {  
		panelGallery.SetActive(false);
        panelIAPStore.SetActive(false);

        panelSocial.SetActive(false);
        
        if (activePanel != null)
            activePanel.SetActive(false);
    }
    public void showSocial()
    {
        GUIManagerMainMenu.instance.HideDropDownMenu();

        reset();
        panelSocial.SetActive(true);
        activePanel = panelSocial;
        backgroundPanel.SetActive(true);
		GUIManagerMainMenu.instance.ShowMenuBarBottom();
    }

    public void showMessages()
    {
        GUIManagerMainMenu.instance.HideDropDownMenu();


        reset();
        panelMessages.SetActive(true);
        activePanel = panelMessages;
        backgroundPanel.SetActive(true);
		GUIManagerMainMenu.instance.ShowMenuBarBottom();
    }
    
    public void showIAPStore()
    {
        // Only the store also closes the leaderboards before opening.
        GUIManagerMainMenu.instance.hideLeaderboards();
        GUIManagerMainMenu.instance.HideDropDownMenu();

        GUIManagerMainMenu.instance.ShowMenuBarBottom();

        reset();

        panelIAPStore.SetActive(true);
        activePanel = panelIAPStore;
        backgroundPanel.SetActive(true);
		GUIManagerMainMenu.instance.ShowMenuBarBottom();
    }

    public void showGallery()
    {
        GUIManagerMainMenu.instance.HideDropDownMenu();


        reset();       
        panelGallery.SetActive(true);
        activePanel = panelGallery;
        backgroundPanel.SetActive(true);
        Gallery.instance.setupItemsTextures();
		GUIManagerMainMenu.instance.ShowMenuBarBottom();
    }

    public void back()
    {
        reset();
        activePanel = null;
        backgroundPanel.SetActive(false);       

    }

    public bool IsMenuActive()
    {
        // Unity's bool test on an object is false both for null and for destroyed objects, so
        // either case reports no open menu.
        if (!activePanel)
        {
            return false;
        }

        return activePanel.activeSelf;
    }
}
