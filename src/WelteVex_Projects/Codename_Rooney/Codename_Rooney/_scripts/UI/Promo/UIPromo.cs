/*
 * Code-entry screen. Submitted text goes to PromoController.UnlockPromo, and the screen listens
 * for its success and failure broadcasts. Success scrolls to the matching tile, fades a minifig in
 * and out over it, plays the tile's flip and then broadcasts "ProvideContentForPromo". Failure
 * shakes the entry field. Awake collects the tiles already in the hierarchy and then hides the
 * screen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIPromo : MonoBehaviour
{
    public GameObject codeEntry;
    public GameObject promoGrid;
    public GameObject minifig;
    public UISprite keyboardSprite;
    public UILabel inputLabel;
    private UILabel m_codeEntryLabel;
    private UIGrid m_grid;
    private SpringPanel m_spring;
    private int m_promoElements;

    private Dictionary<string, UIPromoElement> _elements = new Dictionary<string,UIPromoElement>();
    private UICamera _uiCamera;

    void Awake()
    {
        GetComponent<UIPanel>().enabled = true;
        minifig.SetActive(false);

        _uiCamera = gameObject.GetComponentInChildren<UICamera>();

        UIPromoElement[] promoList = gameObject.GetComponentsInChildren<UIPromoElement>();
        m_promoElements = promoList.Length;
        for(int i=0; i<m_promoElements; ++i)
        {
            if (!_elements.ContainsKey(promoList[i].code))
            {
                // Keys are upper-cased to match the upper-cased code sent with
                // "UnlockPromoSuccess".
                _elements.Add(promoList[i].code.ToUpper(), promoList[i]);
            }
        }

        Messenger<string>.AddListener("UnlockPromoSuccess", OnUnlockPromoSuccess);
        Messenger<string>.AddListener("UnlockPromoFailed", OnUnlockPromoFailed);

        m_codeEntryLabel = codeEntry.GetComponentInChildren<UILabel>();
        m_grid = promoGrid.GetComponentInChildren<UIGrid>();
        m_spring = promoGrid.GetComponentInChildren<SpringPanel>();
        
        // The listeners were added above, so broadcasts still reach this hidden screen.
        this.gameObject.SetActive(false);
    }
    
    void OnDestroy()
    {
        Messenger<string>.RemoveListener("UnlockPromoSuccess", OnUnlockPromoSuccess);
        Messenger<string>.RemoveListener("UnlockPromoFailed", OnUnlockPromoFailed);
    }

    void OnSubmit(string text)
    {
        SingletonBehaviour<PromoController>.instance.UnlockPromo(text);
    }

    void OnUnlockPromoSuccess(string code)
    {
        StartCoroutine( SuccessAnimation(code) );
    }

    void OnUnlockPromoFailed(string code)
    {
        StartCoroutine( FailureAnimation(code) );
    }

    IEnumerator FailureAnimation(string code)
    {
        if (null == codeEntry) yield break;

        TweenPosition tween = codeEntry.GetComponentInChildren<TweenPosition>();
        tween.enabled = true;

        Vector3 position = tween.transform.position;
        // Lets the shake tween run for three of its cycles, then puts the field back where it
        // started.
        yield return new WaitForSeconds(tween.duration * 3);

        tween.enabled = false;
        tween.transform.position = position;
    }
    
    IEnumerator SuccessAnimation(string code)
    {
        UIPromoElement element = GetElement(code);

        if( null == element )
        {
            Debug.LogError("Unable to find element for promo code '" + code + "'");
            yield break;
        }

        // The UI camera is switched off for the whole sequence so the player cannot interact until
        // it ends.
        if( _uiCamera )
            _uiCamera.enabled = false;

        // Rounds up the number of three-wide rows; for example, 7 tiles give 7/3 + 1 = 3.
        int numColumn = (m_promoElements % 3 > 0) ? m_promoElements / 3 + 1 : m_promoElements / 3;
        // Scrolls to the tile, but no further than the grid allows. For example, a cell height of
        // 100 and 3 rows give 50, and a tile at y -200 gives 200, so the target is 50.
        m_spring.target = new Vector3(0, Mathf.Min(m_grid.cellHeight * (numColumn - 2.5f), -element.transform.localPosition.y), 0);
        m_spring.enabled = true;

        minifig.SetActive(true);
        minifig.transform.parent = element.transform;
        minifig.transform.localPosition = new Vector3(0, 0, -10);

        UISprite[] minifigSprites = minifig.GetComponentsInChildren<UISprite>();
        
        for (int i=0; i<minifigSprites.Length; ++i)
        {
            minifigSprites[i].alpha = 0;
            TweenAlpha.Begin(minifigSprites[i].gameObject, 0.25f, 1.0f);
        }

        // 0.25 seconds of fade-in plus 1.25 seconds on screen before the fade-out.
        yield return new WaitForSeconds(0.25f + 1.25f);

        for (int i=0; i<minifigSprites.Length; ++i)
        {
            TweenAlpha.Begin(minifigSprites[i].gameObject, 0.25f, 0);
        }
        
        yield return new WaitForSeconds(0.25f);
        
        const float c_animationDuration = 0.2f;
        element.PlayUnlockAnimation( c_animationDuration );
        yield return new WaitForSeconds( c_animationDuration );

        // Sent only after the flip has finished, so the reward scene or minigame loads after the
        // tile shows as unlocked.
        Messenger<string>.Broadcast("ProvideContentForPromo", code, MessengerMode.DONT_REQUIRE_LISTENER );
        codeEntry.GetComponentInChildren<UIInput>().SendMessage("Clear");

        if (_uiCamera)
            _uiCamera.enabled = true;
    }

    UIPromoElement GetElement(string code)
    {
        if (_elements.ContainsKey(code))
        {
            return _elements[code];    
        }

        return null;
    }

    void LateUpdate()
    {
        // The keyboard hint shows only while nothing has been typed. The entry label is
        // upper-cased every frame to match how codes are compared.
        keyboardSprite.enabled = string.IsNullOrEmpty(inputLabel.text);
        m_codeEntryLabel.text = m_codeEntryLabel.text.ToUpper();
    }
}
