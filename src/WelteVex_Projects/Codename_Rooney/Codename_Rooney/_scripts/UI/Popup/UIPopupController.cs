/*
 * Static entry point for the in-game pop-ups: pause menu, win and lose results, the blur behind
 * them and the pause button. The first instance to wake becomes `s_instance`, and it releases that
 * slot when destroyed. ShowPause, ShowResults and Hide do nothing when there is no instance. The
 * other static methods dereference `s_instance` directly, so they need a live instance. When the
 * game runs standalone, the City button is hidden in every menu.
 */
using UnityEngine;

public class UIPopupController : MonoBehaviour
{
	public GameObject blur;
	public GameObject pauseButton;
	public GameObject pauseMenu;
	public GameObject resultsWinMenu;
	public GameObject resultsLoseMenu;
	public GameObject controlSettings;

	/// <summary>
	/// Shared by all static methods; a second controller that wakes while the first exists is
	/// ignored.
	/// </summary>
	private static UIPopupController s_instance = null;

	void Awake()
	{		
		if ( null == s_instance )
		{		
			s_instance = this;
		}
	}
	
	void OnDestroy()
	{
		if ( this == s_instance )
		{
			s_instance = null;
		}
	}

	public static void ShowPause()
	{
		if ( null != s_instance )
		{
            // Camera fading is stopped while paused, and Hide turns it back on.
            CameraFader[] cameraFaders = FindObjectsOfType(typeof(CameraFader)) as CameraFader[];
            foreach (CameraFader obj in cameraFaders)
            {
                obj.enabled = false;
            }
            
			s_instance.resultsWinMenu.SetActive(false);
            s_instance.resultsLoseMenu.SetActive(false);

            s_instance.pauseButton.SetActive(false);
            s_instance.pauseMenu.SetActive(true);
            s_instance.blur.SetActive(true);

            if (GameController.isStandAlone())
            {
                DisablePopupButton(PopupButtonType.City);
            }
		}
	}

	public static void ShowResults(bool win = true)
	{
		if ( null != s_instance )
		{
			s_instance.pauseButton.SetActive(false);
			s_instance.pauseMenu.SetActive(false);
			
			s_instance.resultsWinMenu.SetActive(win);
            s_instance.resultsLoseMenu.SetActive(!win);

            if (GameController.isStandAlone())
            {
                DisablePopupButton(PopupButtonType.City);
            }

            s_instance.blur.SetActive(true);
		}
	}
	
	public static void Hide()
	{
		if( null != s_instance )
		{
            CameraFader[] cameraFaders = FindObjectsOfType(typeof(CameraFader)) as CameraFader[];
            foreach (CameraFader obj in cameraFaders)
            {
                obj.enabled = true;
            }
            
            s_instance.pauseMenu.SetActive(false);
			s_instance.resultsWinMenu.SetActive(false);
            s_instance.resultsLoseMenu.SetActive(false);
			s_instance.pauseButton.SetActive(true);
            s_instance.blur.SetActive(false);
        }
	}

    /// <summary>
    /// While play is running, the pause button is hidden. When play stops, the button comes back
    /// only if no results screen is showing, so a results screen keeps it hidden.
    /// </summary>
    public static void DisableOnPlay(bool isplaying)
    {
        if (isplaying)
        {
            s_instance.pauseButton.SetActive(false);
        }
        else if (!s_instance.resultsWinMenu.activeSelf && !s_instance.resultsLoseMenu.activeSelf)
        {
            s_instance.pauseButton.SetActive(true);
        }
    }

    /// <summary>
    /// GetComponentInChildren skips inactive objects, so all three menus are switched on briefly to
    /// reach their button groups. Their earlier states are then restored.
    /// </summary>
    public static void DisablePopupButton(PopupButtonType type)
    {
        bool pause = s_instance.pauseMenu.activeInHierarchy;
        bool win = s_instance.resultsWinMenu.activeInHierarchy;
        bool lose = s_instance.resultsLoseMenu.activeInHierarchy;
        s_instance.pauseMenu.SetActive(true);
        s_instance.resultsWinMenu.SetActive(true);
        s_instance.resultsLoseMenu.SetActive(true);

        UIPopupButtonGroup pauseGroup = s_instance.pauseMenu.GetComponentInChildren<UIPopupButtonGroup>();
        UIPopupButtonGroup winGroup = s_instance.resultsWinMenu.GetComponentInChildren<UIPopupButtonGroup>();
        UIPopupButtonGroup loseGroup = s_instance.resultsLoseMenu.GetComponentInChildren<UIPopupButtonGroup>();

        if (pauseGroup)     pauseGroup.Hide(type);
        if (winGroup)       winGroup.Hide(type);
        if (loseGroup)      loseGroup.Hide(type);
        
        s_instance.pauseMenu.SetActive(pause);
        s_instance.resultsWinMenu.SetActive(win);
        s_instance.resultsLoseMenu.SetActive(lose);
    }

    /// <summary>
    /// With `b` false, the button is hidden with HideWithoutChanges rather than Hide, inside the
    /// same switch-on-and-restore sequence as DisablePopupButton.
    /// </summary>
    public static void ShowPopupButton(PopupButtonType type, bool b = true)
    {
        bool pause = s_instance.pauseMenu.activeInHierarchy;
        bool win = s_instance.resultsWinMenu.activeInHierarchy;
        bool lose = s_instance.resultsLoseMenu.activeInHierarchy;
        s_instance.pauseMenu.SetActive(true);
        s_instance.resultsWinMenu.SetActive(true);
        s_instance.resultsLoseMenu.SetActive(true);

        UIPopupButtonGroup pauseGroup = s_instance.pauseMenu.GetComponentInChildren<UIPopupButtonGroup>();
        UIPopupButtonGroup winGroup = s_instance.resultsWinMenu.GetComponentInChildren<UIPopupButtonGroup>();
        UIPopupButtonGroup loseGroup = s_instance.resultsLoseMenu.GetComponentInChildren<UIPopupButtonGroup>();

        if (b)
        {
            if (pauseGroup) pauseGroup.Show(type);
            if (winGroup) winGroup.Show(type);
            if (loseGroup) loseGroup.Show(type);
        }
        else
        {
            if (pauseGroup) pauseGroup.HideWithoutChanges(type);
            if (winGroup) winGroup.HideWithoutChanges(type);
            if (loseGroup) loseGroup.HideWithoutChanges(type);
        }

        s_instance.pauseMenu.SetActive(pause);
        s_instance.resultsWinMenu.SetActive(win);
        s_instance.resultsLoseMenu.SetActive(lose);
    }

    public void OnClickPause()
    {
        UIPopupController.ShowPause();
    }

    void OnClickResume()
    { 
        UIPopupController.Hide();
    }

    /// <summary>
    /// Returns the control-settings object from the current instance.
    /// </summary>
    public static GameObject ControlSwitch()
    {
        return s_instance.controlSettings;
    }
}
