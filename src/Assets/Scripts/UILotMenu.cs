/*
 * Base for slide-up menus that share a static registry. ShowMenu slides the chosen menu up to y
 * 100 and every other registered menu down to y -150, while HideMenu slides all of them down. A
 * menu's child camera is turned on only while that menu is shown. A hidden menu's UIPanels are
 * marked static once its slide finishes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// UI Panel Animation 및 관리 클래스
/// </summary>
public abstract class UILotMenu : MonoBehaviour {

    public Transform animationRoot;

    public float tweenTime = 0.5f;

    /// <summary>
    /// Subclasses add themselves through RegisterMenu, as UIItemMenu does in OnEnable, and a menu
    /// already in the list is not added again.
    /// </summary>
    private static List<UILotMenu> m_menus = new List<UILotMenu>();
    private bool m_visible = false;
    public bool visible {
        get {
            return m_visible;
        }
    }

    private UILotInputUnselect m_unselect;
    private UIConfirmConstruction m_confirm;

	private MatchTransform m_matchTransform;

    public static void RegisterMenu(UILotMenu menu) {
        if (!m_menus.Contains(menu)) {
            m_menus.Add(menu);
        }
    }

    public static void UnregisterMenu(UILotMenu menu) {
        if (m_menus.Contains(menu)) {
            m_menus.Remove(menu);
        }
    }


    protected static void ShowMenu(UILotMenu menu) {
        if (null == menu) {
            return;
        }
        // Showing a menu that is already visible does nothing, so it neither tweens again nor
        // touches the other menus.
        if (menu.m_visible) {
            return;
        }
        var mtf = menu.gameObject.GetComponentInChildren<MatchTransform>();
        if (mtf) {
            mtf.enabled = true;
        }
        foreach (UILotMenu other in m_menus) {
            if (other != menu) {
                TweenPosition.Begin(other.animationRoot.gameObject, other.tweenTime, new Vector3(0.0f, -150.0f, 0.0f));
                other.m_visible = false;
                // Panels become static only once the slide-down has finished, so they keep
                // updating while the tween runs.
                other.StartCoroutine(other.SetPanelsStaticAfterSeconds(true, other.tweenTime));
                Camera cam = other.gameObject.GetComponentInChildren<Camera>();
                if (cam) {
                    cam.enabled = false;
                }
            }
        }
        TweenPosition.Begin(menu.animationRoot.gameObject, menu.tweenTime, new Vector3(0.0f, 100.0f, 0.0f));
        menu.m_visible = true;
        // Stops any pending SetPanelsStaticAfterSeconds on this menu, which would otherwise freeze
        // its panels after it has slid back up.
        menu.StopAllCoroutines();
        menu.SetPanelsStatic(false);
        Camera c = menu.gameObject.GetComponentInChildren<Camera>();
        if (c) {
            c.enabled = true;
        }
    }

    protected static void HideMenu(UILotMenu menu) {
        if (null == menu) {
            return;
        }
        // Every registered menu slides down, not only the one passed in. The argument only decides
        // whose MatchTransform is turned off.
        foreach (UILotMenu other in m_menus) {
            TweenPosition.Begin(other.animationRoot.gameObject, other.tweenTime, new Vector3(0.0f, -150.0f, 0.0f));
            other.m_visible = false;
            other.StartCoroutine(other.SetPanelsStaticAfterSeconds(true, other.tweenTime));
            Camera cam = other.gameObject.GetComponentInChildren<Camera>();
            if (cam) {
                cam.enabled = false;
            }
        }
		var mtf = menu.gameObject.GetComponentInChildren<MatchTransform>();
		if (mtf) {
			mtf.enabled = false;
		}
    }

    protected virtual void Awake() {
        m_unselect = gameObject.GetComponentInChildren<UILotInputUnselect>();
        m_confirm = gameObject.GetComponentInChildren<UIConfirmConstruction>();
    }

    protected virtual void Start() {
        // Every menu starts off screen at y -150. LateStart waits one frame before it makes the
        // panels static.
        animationRoot.transform.localPosition = new Vector3(0.0f, -150.0f, 0.0f);
        StartCoroutine("LateStart");
    }

    private IEnumerator LateStart() {
        yield return 0;
        SetPanelsStatic(true);
    }

    /// <summary>
    /// Exposed to subclasses so that static helpers, such as those in UIItemMenu, can reach the
    /// close and confirm buttons found in Awake.
    /// </summary>
    protected virtual UILotInputUnselect unselect {
        get {
            return m_unselect;
        }
        set {
            m_unselect = value;
        }
    }

    protected virtual UIConfirmConstruction confirm {
        get {
            return m_confirm;
        }
        set {
            m_confirm = value;
        }
    }

    #region UI Panel Animation Controller
    private IEnumerator SetPanelsStaticAfterSeconds(bool b, float delay) {
        yield return new WaitForSeconds(delay);
        SetPanelsStatic(b);
    }

    private void SetPanelsStatic(bool b) {
        UIPanel[] panels = animationRoot.GetComponentsInChildren<UIPanel>();
        foreach (UIPanel panel in panels) {
            panel.widgetsAreStatic = b;
        }
    }
    #endregion
}
