/*
 * Acts as one selectable face or phrase button in a matching game, forwarding taps to the scene's
 * SayingGameManager unless it is locked.
 */
using UnityEngine;

public class SayingsButton : MonoBehaviour
{
    #region Fields
    // indexing
    private int _index;

	// ref to the manager
	private SayingGameManager _manager;

	// connection icon reference
	public tk2dSprite connectionIcon;

    #endregion

    #region Properties
    public int Index { get { return _index; } }

	public int matchingIndex;
	#endregion

	#region Events
	// Use this for initialization
	void Start()
    {
		// set the index
		_index = transform.GetSiblingIndex ();

		// get the manager
		_manager = FindObjectOfType<SayingGameManager> ();

		// The tag is chosen from the parent's name: children of "Faces" become "Face" and all
		// others become "Phrase".
		if (transform.parent.name == "Faces") 
		{
			tag = "Face";
		}
		else
		{
			tag = "Phrase";
		}
    }

	#endregion

	#region Methods

	public void OnClick()
	{
		if (Locked) 
		{
			return;
		}

		_manager.SetButton (this);
	}

	public void Reset()
	{
		Locked = false;
		connectionIcon.color = Color.white;
	}

	bool mLocked;

	public bool Locked
	{
		get
		{
			return mLocked;
		}

		set
		{
			mLocked = value;
		}
	}

	/// <summary>
	/// Each time the button is enabled it is unlocked and its connection icon goes back to white.
	/// </summary>
	void OnEnable()
	{
		Reset ();
	}

	#endregion

}
