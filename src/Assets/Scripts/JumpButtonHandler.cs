/*
 * Shows the child "CatchButton" when the intro completes and hides it when the outro begins. Both
 * happen only when the scene's MinigameController reports a Raid job. The controller is looked up
 * in Start; before that, or when none exists, both handlers do nothing.
 */
using UnityEngine;

public class JumpButtonHandler : MonoBehaviour
{
    void Awake()
    {
        Messenger.AddListener("CompleteIntro", OnCompleteIntro);
        Messenger.AddListener("BeginOutro", OnBeginOutro);
    }
    
    void OnDestroy()
    {
        Messenger.RemoveListener("CompleteIntro", OnCompleteIntro);
        Messenger.RemoveListener("BeginOutro", OnBeginOutro);
    }
    
    void OnCompleteIntro()
    {
        if ( m_gameController && m_gameController.type == JobType.Raid )
        {
            // transform.Find needs a child named "CatchButton"; without one, this line throws.
            transform.Find("CatchButton").gameObject.SetActive(true);
        }
    }

    void OnBeginOutro()
    {
        if ( m_gameController && m_gameController.type == JobType.Raid )
        {
            transform.Find("CatchButton").gameObject.SetActive(false);
        }
    }

    private MinigameController m_gameController = null;
    
    void Start ()
    {
        m_gameController = FindObjectOfType( typeof(MinigameController) ) as MinigameController;
    }
}
