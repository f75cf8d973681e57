using UnityEngine;

public class LegoIDOnCityLoaded : IndestructibleSingletonBehaviour<LegoIDOnCityLoaded> {

    private LegoIDManager manager = null;
    private LEGOIDCallbackHandler callbackHandler = null;
    void Start()
    {
        // The listener is added before Authenticate is called, so a completion broadcast triggered
        // by that call is not missed.
        Messenger.AddListener("AuthenticationComplete", new Callback(onAuthenticationComplete));                          // if the authentication is successfull

        var legoIDGameObject = GameObject.Find("LegoID");                                                                   // find the LEGO ID game object in the current scene

        if (legoIDGameObject != null)                                                                                           // it exists
        {
            manager = legoIDGameObject.GetComponent<LegoIDManager>();

			// Authentication is attempted only once the services report ready; otherwise this
			// scene start does nothing further.
			if(legoIDGameObject.GetComponent<LegoIDServices>().ready == true)
			{
				try 
				{
					manager.Authenticate(); 
				}
				catch (System.Exception)
				{
					// If Authenticate throws, the login screen is offered instead.
					manager.ShowLogin();
				}
			}
        }
    }

    /// <summary>
    /// Does the actions when authentication is complete.
    /// </summary>
    void onAuthenticationComplete()
    {
        var legoIDGameObject = GameObject.Find("LegoID");                                                                   // find the LEGO ID game object in the current scene

        if (legoIDGameObject != null)                                                                                           // it exists
        {
            manager = legoIDGameObject.GetComponent<LegoIDManager>();

            callbackHandler = legoIDGameObject.GetComponent<LEGOIDCallbackHandler>();

            if (!callbackHandler.Authenticated)                                                                                 // if not authenticated
            {
                // ShowLogin still needs network reachability and the CityHub_mobile scene.
                manager.ShowLogin();                                                                                            // show the login window
            }

            // The listener is removed only after the LegoID object was found, so a miss leaves it
            // waiting for the next completion.
            Messenger.RemoveListener("AuthenticationComplete", new Callback(onAuthenticationComplete));
        }
    }
}
