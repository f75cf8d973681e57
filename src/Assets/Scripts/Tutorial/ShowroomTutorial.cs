/*
 * Walks the player through the minifig showroom tutorial, one step per TutorialPlazaStage value.
 * Start removes the component unless the tutorial controller is at the showroom stage, otherwise
 * ProgressTutorial starts the coroutine for m_stage. Each coroutine greys out and disables
 * colliders, enables only the control for that step and points the tutorial arrow at it. Next
 * increments m_stage and dispatches again; Intro calls it directly, and the UIButtonMessage
 * components Intro adds send later button clicks to it. Intro must run first, because it fills
 * m_uiCustomButton, m_buttonMessage and m_minifig, which later steps read.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShowroomTutorial : MonoBehaviour
{
    /// <summary>
    /// Starts at the enum's default value and only Next changes it, one member at a time, so the
    /// declaration order of TutorialPlazaStage sets the order of the steps.
    /// </summary>
    private TutorialPlazaStage m_stage;
    private UITutorialArrow m_tutorialArrow;
    private UITutorialAvatar m_tutorialAvatar;
    // button message

    private List<UIButtonMessage> m_buttonMessage = new List<UIButtonMessage>();
    // custom button

    private UICustomButton[] m_uiCustomButton;

    // colliders

    private BoxCollider[] m_colliders;

    // minifig

    private CustomMinifig m_minifig;

    /// <summary>
    /// stage.
    /// </summary>
    /// <value>The stage.</value>
    public TutorialPlazaStage stage { get { return m_stage; } }

    /// <summary>
    /// Start this instance.
    /// </summary>
    private void Start()
    {
        // Destroy(this) removes only this component; the GameObject stays.
        if (TutorialController.instance.stage != TutorialStage.MinifigShowroom)
            Destroy(this);
        else
            ProgressTutorial();
    }

    /// <summary>
    /// Intro this instance.
    /// </summary>
    private IEnumerator Intro()
    {
        GameObject UIRoot = GameObject.FindGameObjectWithTag("UIRoot");
        if(UIRoot)
        {
            UIRoot.BroadcastMessage("SetColor", Color.gray);

            // The button that loads another level is greyed and made unclickable so the player
            // cannot leave during the tutorial.
            LoadLevelOnClick cityButton = UIRoot.GetComponentInChildren<LoadLevelOnClick>();

            if(cityButton)
            {
                BoxCollider[] colliders = cityButton.gameObject.GetComponentsInChildren<BoxCollider>();

                foreach (BoxCollider c in colliders)
                {
                    c.enabled = false;

                    UISprite[] sprites = c.GetComponentsInChildren<UISprite>();
                    if(sprites != null)
                        foreach(UISprite s in sprites)
                            s.color = Color.gray;
                }
            }

            // The on-screen arrow controls are locked the same way.
            UIControls arrows = UIRoot.GetComponentInChildren<UIControls>();
            if(arrows)
            {
                BoxCollider[] colliders = arrows.gameObject.GetComponentsInChildren<BoxCollider>();

                foreach (BoxCollider c in colliders)
                {
                    c.enabled = false;

                    UISprite[] sprites = c.GetComponentsInChildren<UISprite>();
                    if(sprites != null)
                        foreach(UISprite s in sprites)
                            s.color = Color.gray;
                }
            }
        }

        CustomMinifig[] minifigs = FindObjectsOfType(typeof(CustomMinifig)) as CustomMinifig[];
        
        // Picks one minifig by index. With 5 minifigs, pair is 1 and middle is 2 + 1 = 3; with 4,
        // pair is 0 and middle is 2.
        int pair = minifigs.Length % 2;
        int middle = (int)(minifigs.Length * 0.5f) + pair;
        
        for(int i = 0; i < minifigs.Length; i++)
        {
            if(i != middle)
            {
                // Every other minifig loses its collider and is moved to the Default layer, so
                // only the chosen one can be clicked.
                minifigs[i].collider.enabled = false;
                minifigs[i].gameObject.SetLayerRecursively(LayerMask.NameToLayer("Default"));
            }
            else
            {
                m_minifig = minifigs[i];
                // The chosen minifig is forced to male and reset before it is highlighted and
                // marked with the arrow.
                m_minifig.Gender = MinifigGender.Male;
            	m_minifig.Reset();
                SingletonBehaviour<TutorialController>.instance.HighlightObject(m_minifig.gameObject);
                minifigs[i].collider.enabled = true;
                SingletonBehaviour<TutorialController>.instance.SetArrow(m_minifig.transform, Vector3.up * 150.0f, true);
            }
        }

        // DontRequireReceiver avoids an error if nothing on the camera handles SetInputEnabled.
        Camera.main.SendMessage("SetInputEnabled", false, SendMessageOptions.DontRequireReceiver);

        InputCustomisation input = FindObjectOfType(typeof(InputCustomisation)) as InputCustomisation;
        // Polls once per frame and moves on only when InputCustomisation's focus is false.
        while(input.focus)
            yield return 0;

        SingletonBehaviour<TutorialController>.instance.HideArrow();

        yield return new WaitForSeconds(1.0f);

        // Disables every BoxCollider in the scene and greys each one's first child sprite, so
        // later steps only need to turn on what they want clickable.
        BoxCollider[] boxColliders = FindObjectsOfType(typeof(BoxCollider)) as BoxCollider[];
        foreach(BoxCollider c in boxColliders)
        {
            c.enabled = false;
            if(c.GetComponentInChildren<UISprite>())
                c.GetComponentInChildren<UISprite>().color = Color.gray;
        }

        GameObject maleButton = GameObject.Find("Button Male");
        if(maleButton)
        {
            // Only the sprite is whitened; its collider stays off from the loop above.
            maleButton.GetComponentInChildren<UISprite>().color = Color.white;
        }

        // allow all button to pass the message Next

        UIButtonMessage[] buttons = FindObjectsOfType(typeof(UIButtonMessage)) as UIButtonMessage[];
        foreach(UIButtonMessage b in buttons)
        {   
            // A second UIButtonMessage is added next to each existing one, so a click also calls
            // Next on this object. The added components are kept so Valided can remove them later.
            UIButtonMessage buttonMessage = b.gameObject.AddComponent<UIButtonMessage>();
            buttonMessage.target = gameObject;
            buttonMessage.functionName = "Next";
            m_buttonMessage.Add(buttonMessage);
        }

        // Cached once here and read by Customization and Valided.
        m_uiCustomButton = FindObjectsOfType(typeof(UICustomButton)) as UICustomButton[];

        // Moves on from Intro to the next stage.
        Next();
    }
    
    /// <summary>
    /// Customize the specified step.
    /// </summary>
    /// <param name="_step">Minifig part step.</param>
    private IEnumerator Customization(int _step)
    {
        // get all the accessory custom button

        GameObject UICustomization = GameObject.FindGameObjectWithTag("UI");
        if(UICustomization)
        {
            UICustomization.BroadcastMessage("SetColor", Color.gray);
        }

        // _step is compared with the button's minifigParts cast to int. ProgressTutorial passes 0
        // to 3 for HeadAccessory, Head, Body and Legs.
        foreach (UICustomButton button in m_uiCustomButton)
        {
            if((int)button.minifigParts != _step)
            {   
                // Buttons for other parts get every collider disabled, so none of them can be
                // clicked in this step.
                BoxCollider[] colliders = button.GetComponentsInChildren<BoxCollider>();
                foreach(BoxCollider c in colliders)
                    c.enabled = false;
            }
            else
            {
                m_colliders = button.GetComponentsInChildren<BoxCollider>();
                foreach(BoxCollider c in m_colliders)
                {
                    // On the current part's button, every collider except one named "Next" is
                    // enabled and whitened.
                    if(c.name != "Next")
                    {
                        c.enabled = true;
                        c.GetComponentInChildren<UISprite>().color = Color.white;
                    }
                    else
                        c.enabled = false;
                    // Called once per collider, so the last collider in m_colliders is the last
                    // call to SetArrow.
                    SingletonBehaviour<TutorialController>.instance.SetArrow(c.transform.parent.transform, Vector3.up * 23.0f, false);
                } // colliders
            }
        }

        // All the work happens before this single one-frame yield.
        yield return 0;
    }

    private IEnumerator Valided()
    {
        // Every custom part button is disabled and greyed, ending the customization steps.
        foreach (UICustomButton button in m_uiCustomButton)
        {
            BoxCollider[] colliders = button.GetComponentsInChildren<BoxCollider>();
            foreach(BoxCollider c in colliders)
            {
                c.enabled = false;
                c.GetComponentInChildren<UISprite>().color = Color.gray;
            }
        }

        // confirm button only

        UIConfirm confirm = FindObjectOfType(typeof(UIConfirm)) as UIConfirm;
        if(confirm)
        {
            // Only the valid button is whitened and enabled; the cancel sprite is greyed and its
            // collider is left as it was.
            confirm.valid.GetComponentInChildren<UISprite>().color = Color.white;
            confirm.valid.GetComponent<BoxCollider>().enabled = true;
            confirm.cancel.GetComponentInChildren<UISprite>().color = Color.gray;

            SingletonBehaviour<TutorialController>.instance.SetArrow(confirm.transform, Vector3.right * 30.0f + Vector3.up * 40.0f, false);

            // only allow the confirm button to pass the message

            GameObject confirmButton = confirm.valid.GetComponent<BoxCollider>().gameObject;
            // Destroys only the UIButtonMessage components that Intro added, except the one on the
            // confirm button, so only confirming calls Next and reaches Completed.
            foreach(UIButtonMessage b in m_buttonMessage)
            {
                if(confirmButton != b.gameObject)
                    Destroy(b);
            }
        }

        yield return 0;
    }

    private IEnumerator SetNormal()
    {
        // disable collider
        CustomMinifig[] minifigs = FindObjectsOfType(typeof(CustomMinifig)) as CustomMinifig[];
        
        // Turns off clicks on every minifig and moves all of them to the Default layer.
        for(int i = 0; i < minifigs.Length; i++)
        {
            minifigs[i].collider.enabled = false;
            minifigs[i].gameObject.SetLayerRecursively(LayerMask.NameToLayer("Default"));
        }

        // Passing null to HighlightObject clears the highlight set in Intro.
        SingletonBehaviour<TutorialController>.instance.HighlightObject(null);
        SingletonBehaviour<TutorialController>.instance.HideArrow();

        m_minifig.collider.enabled = false;


        GameObject UIRoot = GameObject.FindGameObjectWithTag("UIRoot");
        if(UIRoot)
        {
            UIRoot.BroadcastMessage("SetColor", Color.gray);
        }

        // Tells the controller that the showroom part of the tutorial is finished before the exit
        // button is shown.
        ContinueMinifigTutorial();

        UIBubble bubble = FindObjectOfType(typeof(UIBubble)) as UIBubble;

        if(bubble)
            bubble.SetContent(BubbleContent.Minifig);

        // The two waits add up to 1.6 seconds. Camera input is switched off after each wait, while
        // the bubble shows the Minifig content.
        yield return new WaitForSeconds(0.37f);

        Camera.main.SendMessage("SetInputEnabled", false, SendMessageOptions.DontRequireReceiver);

        yield return new WaitForSeconds(1.23f);

        Camera.main.SendMessage("SetInputEnabled", false, SendMessageOptions.DontRequireReceiver);

        LoadLevelOnClick level = FindObjectOfType(typeof(LoadLevelOnClick)) as LoadLevelOnClick;
        if(level)
        {
            // The level-loading button locked in Intro is enabled and whitened again, and the
            // arrow then points at it as the last step.
            level.collider.enabled = true;
            UISprite[] sprites = level.GetComponentsInChildren<UISprite>();
            if(sprites != null)
            {
                foreach(UISprite s in sprites)
                {
                    s.color = Color.white;
                }
            }

            if(bubble)
                bubble.SetContent(BubbleContent.None);

            SingletonBehaviour<TutorialController>.instance.SetArrow(level.transform, Vector3.up * 45.0f, false);
        }
    }

    #region Utility Methods

    private void ContinueMinifigTutorial()
    {
        SingletonBehaviour<TutorialController>.instance.CompleteMinifigShowroomTutorial();
    }

    /// <summary>
    /// Next this instance.
    /// </summary>
    private void Next()
    {
        // Adds one to the enum value, so the next step is the next declared TutorialPlazaStage
        // member.
        m_stage += (int) 1;
        ProgressTutorial();
    }

    /// <summary>
    /// Progresses the tutorial.
    /// </summary>
    private void ProgressTutorial()
    {
        // Stages without a case start no coroutine, and nothing calls Next again, so the tutorial
        // stops there.
        switch(m_stage)
        {
            case TutorialPlazaStage.Intro:
                StartCoroutine(Intro());
                break;
                
            case TutorialPlazaStage.HeadAccessory:
                StartCoroutine(Customization(0));
                break;

            case TutorialPlazaStage.Head:
                StartCoroutine(Customization(1));
                break;
                
            case TutorialPlazaStage.Body:
                StartCoroutine(Customization(2));
                break;
                
            case TutorialPlazaStage.Legs:
                StartCoroutine(Customization(3));
                break;

            case TutorialPlazaStage.Valid:
                StartCoroutine(Valided());
                break;

            case TutorialPlazaStage.Completed:
                StartCoroutine(SetNormal());
                break;

            default:
                break;
        }
    }

    #endregion // Utility Methods
}
