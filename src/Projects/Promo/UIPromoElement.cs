/*
 * Shows one promo-code tile and keeps it in step with PromoController, which holds the unlocked
 * and active state for `code`. Start fills the label, sets the checkbox and picks the locked or
 * unlocked look. Toggling the checkbox calls OnActivate, which writes the new active state back
 * and saves the user.
 */
using UnityEngine;
using System.Collections;

public class UIPromoElement : MonoBehaviour
{
    public string code;
    public GameObject unlocked;
    public UICheckbox switcher;

    // Use this for initialization
    void Start()
    {
        // The label sits under `unlocked`, so it is found even when that object is later hidden by
        // SetLocked.
        UILabel label = unlocked.GetComponentInChildren<UILabel>();

        if (null != label)
        {
            label.text = code;
        }

        if (null != switcher)
        {
            switcher.isChecked = SingletonBehaviour<PromoController>.instance.GetPromoActive(code);
            // "Play" is sent with the opposite of the checked state, so the checkbox's child
            // animations show the state that was just loaded.
            switcher.BroadcastMessage("Play", !switcher.isChecked, SendMessageOptions.DontRequireReceiver);
            switcher.functionName = "OnActivate";
        }

        if ( SingletonBehaviour<PromoController>.instance.GetPromoUnlocked(code) )
        {
            SetUnlocked();   
        }
        else
        {
            SetLocked();
        }
    }
    
    public void OnActivate(bool b)
    {
        SingletonBehaviour<PromoController>.instance.SetPromoActive(code, b);
        SingletonBehaviour<User>.instance.Save();
    }

    public void SetLocked()
    {
        unlocked.SetActive(false);
    }
    
    public void SetUnlocked()
    {
        unlocked.SetActive(true);
    }
    
    public void PlayUnlockAnimation(float duration)
    {
        StartCoroutine( UnlockAnimation(duration) );
    }

    /// <summary>
    /// Turns the tile edge-on, swaps in the unlocked look while it is invisible, and turns it back;
    /// for example, a duration of 0.2 gives two 0.1 second halves.
    /// </summary>
    IEnumerator UnlockAnimation(float duration)
    {
        float halfDuration = duration * 0.5f;

        TweenRotation.Begin(gameObject, halfDuration, Quaternion.Euler(0, 90, 0));
        yield return new WaitForSeconds(halfDuration);

        SetUnlocked();

        if (null != switcher)
        {
            switcher.isChecked = true;
            // Forces the check mark fully visible at once, because the promo has just been
            // switched on.
            TweenAlpha.Begin(switcher.checkSprite.gameObject, 0, 1);
            switcher.BroadcastMessage("Play", !switcher.isChecked, SendMessageOptions.DontRequireReceiver);
        }

        TweenRotation.Begin(gameObject, halfDuration, Quaternion.Euler(0, 0, 0));
        yield return new WaitForSeconds(halfDuration);
    }
}
