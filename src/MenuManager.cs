/*
 * Switches between menus by driving each Menu component's IsOpen flag and each GameObject's active
 * state, with CurrentMenu as the one menu treated as open. Awake hides every object in
 * disabledObjects and caches the first child of backgroundHolder as a shared background. Start
 * then opens CurrentMenu in any scene other than MapScene. ShowMenu closes the previous menu,
 * shows or hides the background by menu name and opens the new one; the other Show methods skip
 * parts of that sequence. A separate openObject field tracks one Animator opened through its
 * IsOpen bool, and scene loads go through name-checked wrappers.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;

/// <summary>
/// ShowMenuMapBottom and ShowMenuStory pick fixed entries 9 and 10 of disabledObjects, so the
/// inspector order of that array matters and it needs at least eleven entries. ShowMenuMapBottom
/// deactivates the previous menu outright instead of closing it through IsOpen.
/// </summary>
public class MenuManager : MonoBehaviour
{
	// Backiing field
	private GameObject background;

	// Stores current menu
	public Menu CurrentMenu;

	// Objects disabled by default
	public GameObject[] disabledObjects;

	// Open / closed animation holder
	[HideInInspector]
	public Animator openObject;

	// For animations
	public Animator menuAnimator;

	// Holder game object
	public GameObject backgroundHolder;

	// Awake()
	private void Awake()
	{
		// Disable objects at start up
		if (this.disabledObjects != null)
		{
			// Initialize local property to count disabled objects		
			for (int i = 0; i < this.disabledObjects.Length; i++)
			{
				// Every element must be assigned, since each one is dereferenced; only a null
				// array as a whole is skipped by the check above.
				this.disabledObjects[i].SetActive(false);
			}
		}
	
		// Check if background is not equal to nul
		if (backgroundHolder != null)
		{
			// Store background game object
			this.background = this.backgroundHolder.transform.GetChild(0).gameObject;
		}
	}
	/////////////////////////////////////////////////////////////////////////////////////
	/////////////////////////////////////////////////////////////////////////////////////
	/////////////////////////////////////////////////////////////////////////////////////
	/////////////////////////////////////////////////////////////////////////////////////
	/////////////////////////////////////////////////////////////////////////////////////

	// Use this for initialization
	private void Start()
	{
		// Disable object for no map scene
		if (SceneManager.GetActiveScene().name != "MapScene" && this.CurrentMenu != null)
		{
			// Shows object 
			this.ShowMenu(this.CurrentMenu.gameObject);
		}
	}

	/////////////////////////////////////////////////////////////////////////////////////
	/////////////////////////////////////////////////////////////////////////////////////
	/////////////////////////////////////////////////////////////////////////////////////
	/////////////////////////////////////////////////////////////////////////////////////
	/////////////////////////////////////////////////////////////////////////////////////

	// EnableObject ()
	// Check which object is disabled and enable it
	public void EnableObject(GameObject gameObject)
	{
		// Animate every object 
		if (gameObject != null)
		{
			// SetActive is only called when the state differs, and a null object is ignored.
			if (!gameObject.activeSelf)
			{
				gameObject.SetActive(true);
			}
		}
	}

	// DisableObject ()
	// Check which object is enabled and disable it
	public void DisableObject(GameObject gameObject)
	{
		// Mirror of EnableObject: a null or already inactive object is left as it is.
		if (gameObject != null)
		{
			if (gameObject.activeSelf)
			{
				gameObject.SetActive(false);
			}
		}
	}


	/////////////////////////////////////////////////////////////////////////////////////
	/////////////////////////////////////////////////////////////////////////////////////
	/////////////////////////////////////////////////////////////////////////////////////
	/////////////////////////////////////////////////////////////////////////////////////
	/////////////////////////////////////////////////////////////////////////////////////

	// PlayAnimation ()
	// Play animation the specific animation
	public void PlayAnimation(string stateName)
	{
		// Play specific animation
		this.menuAnimator.SetTrigger(stateName);
	}


	// LoadScene()
	// Attempts to load a given scene specified by its name, navigates to another scene
	public void LoadScene(string levelName)
	{
		// Disable level loading when levelName string is wrong
		if (levelName != string.Empty)
		{
			// Load level whe levelName string has the right value
			try
			{
				// An empty name is skipped, and any exception from the load is caught and
				// discarded, so a failed load leaves the current scene running with nothing
				// reported by this method.
				SceneManager.LoadScene(levelName);
			}
			catch (Exception)
			{
			}
		}
	}

	/////////////////////////////////////////////////////////////////////////////////////
	/////////////////////////////////////////////////////////////////////////////////////
	/////////////////////////////////////////////////////////////////////////////////////
	/////////////////////////////////////////////////////////////////////////////////////
	/////////////////////////////////////////////////////////////////////////////////////

	// LoadSceneAsync()
	// Attempts to asynchronously load a given scene specified by its name, navigates to another scene
	public void LoadSceneAsync(string levelName)
	{
		// Disable level loading when levelName string is wrong
		if (levelName != string.Empty)
		{
			// Load level when levelName string has the right value
			try
			{
				// The returned AsyncOperation is not kept, so callers cannot follow its progress.
				// The same empty-name check and swallowed exceptions apply as in LoadScene.
				SceneManager.LoadSceneAsync(levelName);
			}
			catch (Exception)
			{
			}
		}
	}

	/////////////////////////////////////////////////////////////////////////////////////
	/////////////////////////////////////////////////////////////////////////////////////
	/////////////////////////////////////////////////////////////////////////////////////
	/////////////////////////////////////////////////////////////////////////////////////
	/////////////////////////////////////////////////////////////////////////////////////

	// ShowMenu()
	// Shows the references menu instance parameter. The instance will be activaded in the scene.
	public void ShowMenu(GameObject menu)
	{
		// Close current menu
		if (this.CurrentMenu != null)
		{
			// The previous menu is only closed through IsOpen and is not deactivated, so its
			// GameObject stays active in the scene.
			this.CurrentMenu.IsOpen = false;
		}

		// Check if game is on map or level and show different background versions
		// Check if game is on map
		if (menu.name != "GameplayMenu" && menu.name != "TutorialMenu" && menu.name != "CharacterMenu" && menu.name != "HolderReady" && this.background != null)
		{
			// Enable background
			this.background.SetActive(true);
			// Every menu except the four gameplay-side names gets the shared background, so
			// opening GameplayMenu hides it while any other name shows it. The background object
			// must carry a Menu component, since both branches read it.
			this.background.GetComponent<Menu>().IsOpen = true;

		}
		else if (this.background != null)
		{
			// Disable background
			if (this.background.activeSelf)
			{
				// Only hidden when currently active, so repeated gameplay-side menus leave it
				// alone.
				this.background.SetActive(false);
				this.background.GetComponent<Menu>().IsOpen = false;
			}
		}

		// Activate main menu of the scene
		menu.gameObject.SetActive(true);

		// Show main menu
		this.CurrentMenu = menu.GetComponent<Menu>();

		// A menu without a Menu component leaves CurrentMenu null, and the next ShowMenu then has
		// nothing to close.
		if (this.CurrentMenu != null)
		{
			// Set menu to open state
			this.CurrentMenu.IsOpen = true;
		}				
	}

	/////////////////////////////////////////////////////////////////////////////////////
	/////////////////////////////////////////////////////////////////////////////////////
	/////////////////////////////////////////////////////////////////////////////////////
	/////////////////////////////////////////////////////////////////////////////////////
	/////////////////////////////////////////////////////////////////////////////////////

	// ShowMenuWithoutClosePreviousMenu()
	// Shows the references menu instance parameter. The instance will be activaded in the scene.
	public void ShowMenuWithoutClosePreviousMenu(GameObject menu)
	{		
		// Activate main menu of the scene
		menu.gameObject.SetActive(true);

		// Show main menu
		this.CurrentMenu = menu.GetComponent<Menu>();

		// Set menu to open state
		this.CurrentMenu.IsOpen = true;		
	}

	/////////////////////////////////////////////////////////////////////////////////////
	/////////////////////////////////////////////////////////////////////////////////////
	/////////////////////////////////////////////////////////////////////////////////////
	/////////////////////////////////////////////////////////////////////////////////////
	/////////////////////////////////////////////////////////////////////////////////////

	// ShowMenuOnButtonClick()
	// Shows the references menu instance parameter. The instance will be activaded in the scene.
	public void ShowMenuOnButtonClick(GameObject menu)
	{
		// Close current menu
		if (this.CurrentMenu != null)
		{
			// Same switch as ShowMenu but without the background handling, followed by the click
			// sound. Unlike ShowMenu, it requires the new menu to have a Menu component.
			// ShowMenuWithoutClosePreviousMenu is the variant that leaves the previous menu open
			// underneath.
			this.CurrentMenu.IsOpen = false;
		}

		// Activate main menu of the scene
		menu.gameObject.SetActive(true);

		// Show main menu
		this.CurrentMenu = menu.GetComponent<Menu>();

		// Set menu to open state
		this.CurrentMenu.IsOpen = true;
		SoundManager.Instance.SoundClickPlay();
	}

	/////////////////////////////////////////////////////////////////////////////////////
	/////////////////////////////////////////////////////////////////////////////////////
	/////////////////////////////////////////////////////////////////////////////////////
	/////////////////////////////////////////////////////////////////////////////////////
	/////////////////////////////////////////////////////////////////////////////////////

	// ShowMenuWithoutAnimator()
	// Shows the references menu instance parameter. The instance will be activaded in the scene.
	public void ShowMenuWithoutAnimator(GameObject menu)
	{		
		// Activate main menu of the scene
		menu.gameObject.SetActive(true);
	}

	/////////////////////////////////////////////////////////////////////////////////////
	/////////////////////////////////////////////////////////////////////////////////////
	/////////////////////////////////////////////////////////////////////////////////////
	/////////////////////////////////////////////////////////////////////////////////////
	/////////////////////////////////////////////////////////////////////////////////////

	// CloseMenu()
	// CloseMenu menu
	public void CloseMenu(GameObject menu)
	{
		// Close current menu
		if (menu != null)
		{
			// Closes through IsOpen only: the object stays active and CurrentMenu is unchanged, so
			// a later ShowMenu sets IsOpen false on it again if it is still current.
			menu.GetComponent<Menu>().IsOpen = false;
		}
	}

	/////////////////////////////////////////////////////////////////////////////////////
	/////////////////////////////////////////////////////////////////////////////////////
	/////////////////////////////////////////////////////////////////////////////////////
	/////////////////////////////////////////////////////////////////////////////////////
	/////////////////////////////////////////////////////////////////////////////////////

	// ShowMenuMapBottom()
	// Shows the references menu instance parameter on Bottom Panel. The instance will be activaded in the scene.
	public void ShowMenuMapBottom()
	{
		// Close current menu
		if (this.CurrentMenu != null)
		{
			// Disable current menu
			this.CurrentMenu.gameObject.SetActive(false);
		}

		// Get main menu of the scene
		this.CurrentMenu = this.disabledObjects[9].GetComponent<Menu>();

		// Activate main menu of the scene
		this.CurrentMenu.gameObject.SetActive(true);

		// Set menu to open state
		this.CurrentMenu.IsOpen = true;
	}

	/////////////////////////////////////////////////////////////////////////////////////
	/////////////////////////////////////////////////////////////////////////////////////
	/////////////////////////////////////////////////////////////////////////////////////
	/////////////////////////////////////////////////////////////////////////////////////
	/////////////////////////////////////////////////////////////////////////////////////

	// ShowMenuStory ()
	// Shows the references menu instance parameter on Bottom Panel. The instance will be activaded in the scene.
	public void ShowMenuStory()
	{
		// Close current menu
		if (this.CurrentMenu != null)
		{
			// Disable object		
			this.CurrentMenu.IsOpen = false;
		}

		// Get main menu of the scene
		this.CurrentMenu = this.disabledObjects[10].GetComponent<Menu>();

		// Activate main menu of the scene
		this.CurrentMenu.gameObject.SetActive(true);

		// Set menu to open state
		this.CurrentMenu.IsOpen = true;
	}

	/////////////////////////////////////////////////////////////////////////////////////
	/////////////////////////////////////////////////////////////////////////////////////
	/////////////////////////////////////////////////////////////////////////////////////
	/////////////////////////////////////////////////////////////////////////////////////
	/////////////////////////////////////////////////////////////////////////////////////

	// PlayOpenAnimation ()
	// Check which object is already opened in Map and Level Start Menu
	public void PlayOpenAnimation(Animator animator)
	{
		// Activate game object
		if (animator.gameObject.activeSelf == false)
		{
			// Enable game object
			animator.gameObject.SetActive(true);			
		}

		// Check if different object is played for different buttons
		if (this.openObject != animator)
		{
			// Disable animation for opened animator
			if (this.openObject != null)
			{
				// Play reset animation
				this.PlayStopAnimation(this.openObject);
			}

			// Open new animator
			animator.SetBool("IsOpen", true);
			// openObject holds the one animator opened here. Opening a different animator closes
			// the old one first, and the same animator twice closes it. For example, A then B
			// leaves only B open; B again leaves none open with openObject null, so a third tap on
			// B reopens it.
			this.openObject = animator;
		}
		else
		{
			// Play reset animation
			this.PlayStopAnimation(this.openObject);
		}
	}


	/////////////////////////////////////////////////////////////////////////////////////
	/////////////////////////////////////////////////////////////////////////////////////
	/////////////////////////////////////////////////////////////////////////////////////
	/////////////////////////////////////////////////////////////////////////////////////
	/////////////////////////////////////////////////////////////////////////////////////

	// PlayStopAnimation ()
	// Play stop animation for opened object
	public void PlayStopAnimation(Animator animator)
	{
		// Close opened animation
		this.openObject = null;

		// openObject is cleared whatever animator is passed, so stopping a different animator also
		// forgets the one tracked as open.
		animator.SetBool("IsOpen", false);
	}
}
