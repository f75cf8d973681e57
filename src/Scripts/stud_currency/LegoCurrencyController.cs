/*
 * Connects messenger events to the LegoCurrencyManager on the same GameObject. A "BeginRequest"
 * message starts a request through CheckIfUserLoggedIn. The resulting "CurrentBalance" message
 * marks the user logged in when the balance parses as an integer and rebroadcasts that state as
 * "UpdateIconState", while "BalanceDeposited" is forwarded as "StudsDeposited". For web-view
 * sessions it sets the manager's IsRequestCompleted flag, which CloseWebviewIfAuthenticated polls
 * every second after OnWebviewSessionOpened until OnStopCoroutine cancels the polling.
 */
using UnityEngine;

public class LegoCurrencyController : MonoBehaviour {


        /// <summary>
        /// Only ever changes from false to true here. A balance that fails to parse leaves the
        /// earlier state, and that earlier state is still broadcast.
        /// </summary>
        private bool isLoggedIn = false;
        private void Awake()
        {                
                Messenger<string, LegoCurrencyManager.CurrentOperation>.AddListener("CurrentBalance", OnCurrentBalanceReceived);
                Messenger<int>.AddListener("BalanceDeposited",OnCurrentBalanceDeposited);
                Messenger<LegoCurrencyManager.CurrentOperation>.AddListener("BeginRequest", OnBeginRequest);

        }

        private void OnDestroy ()
        {
                Messenger<string, LegoCurrencyManager.CurrentOperation>.RemoveListener("CurrentBalance", OnCurrentBalanceReceived);
                Messenger<int>.RemoveListener("BalanceDeposited",OnCurrentBalanceDeposited);
                Messenger<LegoCurrencyManager.CurrentOperation>.RemoveListener("BeginRequest", OnBeginRequest);
        }

        private void OnCurrentBalanceReceived(string balance, LegoCurrencyManager.CurrentOperation _currentOp)
        {
                string bal = balance;
                int studs;
                bool res  = int.TryParse(bal, out studs);
                if(res)
                {
                        isLoggedIn = res;       //change icon state
						Debug.Log("currentBalance" + studs);
						Debug.Log("currentOperation" + _currentOp);
                }
                if(_currentOp == LegoCurrencyManager.CurrentOperation.WebviewSession)
                {
                        GetComponent<LegoCurrencyManager>().IsRequestCompleted = true;  // to close the webview if balance is retrieved     
                }

                Messenger<bool>.Broadcast("UpdateIconState",isLoggedIn);
        }

        private void OnCurrentBalanceDeposited(int studsDeposited)
        {
                Debug.Log("Balance Successfully deposited");
                Messenger<int>.Broadcast("StudsDeposited", studsDeposited);
        }

        private void OnBeginRequest(LegoCurrencyManager.CurrentOperation _currOp)
        {
                GetComponent<LegoCurrencyManager>().CheckIfUserLoggedIn(_currOp);
        }

        private void OnWebviewSessionOpened(string message)
        {            
                Debug.Log(message);
                // The first poll runs after one second, then once per second. Each poll that finds
                // the flag set clears it, and polling continues until CancelInvoke in
                // OnStopCoroutine.
                InvokeRepeating("CloseWebviewIfAuthenticated",1, 1);
        }

        private void OnStopCoroutine(string message)
        {
                CancelInvoke("CloseWebviewIfAuthenticated");
                Messenger<bool>.Broadcast("SetCollisionMask",false);
                Messenger<bool>.Broadcast("SetDepositButtonState",true);
        }
        private void CloseWebviewIfAuthenticated()
        {                        
                
                if(GetComponent<LegoCurrencyManager>().IsRequestCompleted)
                {
                        Debug.Log("CloseWebviewIfAuthenticated");
                        GetComponent<LegoCurrencyManager>().IsRequestCompleted = false;
                }
        }
}
