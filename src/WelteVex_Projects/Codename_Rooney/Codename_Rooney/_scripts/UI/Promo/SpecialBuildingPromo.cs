/*
 * Shows the special building once its promo is unlocked. The first time the scene starts after
 * activation, it clears the active flag, saves, and points the main camera at the building for two
 * seconds.
 */
using UnityEngine;
using System.Collections;

public class SpecialBuildingPromo : MonoBehaviour
{
    public string promoCode = "MELTING";
    public GameObject active;

    IEnumerator Start()
    {
        if (SingletonBehaviour<PromoController>.instance.GetPromoUnlocked(promoCode))
        {
            active.SetActive(true);

            if (SingletonBehaviour<PromoController>.instance.GetPromoActive(promoCode))
            {
                // The flag is cleared and saved before the camera focus, so the focus plays only
                // once even if the scene is left early.
                SingletonBehaviour<PromoController>.instance.SetPromoActive(promoCode, false);
                SingletonBehaviour<User>.instance.Save();

                Camera.main.SendMessage("Focus", transform);
                yield return new WaitForSeconds(2);
                Camera.main.SendMessage("OnUnfocus");
            }
        }

        yield return 0;
    }
}
