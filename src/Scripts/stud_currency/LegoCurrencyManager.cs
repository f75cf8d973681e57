/*
 * Handles the currency web service through WWW requests awaited in coroutines. CheckIfUserLoggedIn
 * requests a token for deposits and the balance otherwise, and WaitForRequest passes each
 * successful response to ProcessData by operation. Balance operations broadcast "CurrentBalance".
 * DepositStuds reads the profile studs, builds a checksum from the token response and posts the
 * deposit. A successful post triggers ConfirmDeposit, which reads the balance again and reports
 * success only if it equals the earlier web balance plus the deposited studs.
 */
using UnityEngine;
using System.Collections;
using System.Xml;
using System;
using System.Text;

public class LegoCurrencyManager : MonoBehaviour {

        /// <summary>
        /// Chooses how ProcessData handles a response. RequestBalance, Login, CheckStatus and
        /// WebviewSession are handled identically, while Logout and AutoLogin have no case there,
        /// so a successful response for them does nothing.
        /// </summary>
        public enum CurrentOperation
        {                
                RequestBalance,
                DepositStuds,
                Logout,
                Login,
                CheckStatus,
                WebviewSession,
                ConfirmDeposit,
                AutoLogin
        }
		public static string  loginPageURL = "https://accounts.example/en-us/incontext/signin.aspx";
		public static string logoutPageURL = "https://accounts.example/account/client/logout";
		private static string  tokenURL =  "http://currency.example/services/token.svc/get";
		private static string  balanceURL   =  "http://currency.example/services/currency.svc/balance";
		private static string  depositURL = "http://currency.example/services/currency.svc/deposit/";
		private static string  responseField = "//data/response";                       //used to parse xml response for balance and token
        private static string  checksumField = "//data/checksum";       //used to parse xml response for token value to be used to hash 
        
        private bool isUserLoggedIn = false;
        private bool requestCompleted = false;

        /// <summary>
        /// The confirm step requires after == profile + before. For example, with 200 on the web
        /// and 50 deposited, the new balance must be exactly 250.
        /// </summary>
        private int studsFromUserProfile;
        private int studsFromWebBeforeDeposit;
        private int studsFromWebAfterDeposit;

        public bool IsRequestCompleted
        {
                get
                {
                        return requestCompleted;
                }
                set
                {
                        requestCompleted = value;
                }
        }

        private void Awake()
        {
                IsRequestCompleted = true;
                studsFromUserProfile = SingletonBehaviour<User>.instance.GetStuds();
        }

        //Parse xml response from api
        public string ParseResponseXml(string data, string param)
        {
                XmlDocument doc = new XmlDocument();
                // With no resolver, LoadXml does not fetch external DTDs or entities.
                doc.XmlResolver = null;
                doc.LoadXml(data);

                XmlNode test = doc.SelectSingleNode(param);
                // If the path matches no node, SelectSingleNode returns null and reading InnerText
                // throws. Malformed text makes LoadXml throw.
                return test.InnerText;
        }

        //On receive of server response
        private IEnumerator WaitForRequest(WWW www, CurrentOperation _currentOp)
        {                
                // A null or empty error means success. On error, WebviewSession still sets
                // IsRequestCompleted so the controller's poll sees a finished request, AutoLogin
                // is marked as shown, and other operations only log.
                yield return www;
                if (string.IsNullOrEmpty(www.error))
                {
                        string responseString = www.text;
                        ProcessData(responseString, _currentOp);
                }
                else
                {                        
                        Debug.Log("WWW Error while getting data from server: " + www.error);
                        if(_currentOp == CurrentOperation.WebviewSession)
                        {
                                Debug.Log("WWW response received for websession");                                
                                IsRequestCompleted = true;  // to close the webview if balance is retrieved
                        }
                        else if(_currentOp == CurrentOperation.AutoLogin)
                        {
                                SingletonBehaviour<User>.instance.AutoLoginShown = true;
                        }
                }
        }

        //wait for response after deposit to server
        private IEnumerator DepositStuds(WWW www)
        {
                yield return www;
                if (string.IsNullOrEmpty(www.error))
                {
                        Debug.Log("Response after deposit: " + www.text);                                
                        CheckIfUserLoggedIn(CurrentOperation.ConfirmDeposit);         //on deposit success, again request for balance from web to confirm it
                }
                else
                {                        
                        Debug.Log("WWW Error while depositing: " + www.error);                                
                        // On a failed post, the result is reported as false and the deposit button
                        // is re-enabled.
                        Messenger<bool>.Broadcast("TransferResultReceived", false);
                        Messenger<bool>.Broadcast("SetDepositButtonState",true);
                }
        }

        private void ProcessData(string data, CurrentOperation _currentOp)
        {                
                //xml request processing

                switch(_currentOp)
                {     
                        case CurrentOperation.RequestBalance:
						case CurrentOperation.Login:
						case CurrentOperation.CheckStatus:
						case CurrentOperation.WebviewSession:
                                string balance = GetCurrentBalance(data);
                                // A parsed balance is reformatted through int, so "0042" becomes
                                // "42". Text that fails to parse is broadcast unchanged, and
                                // TryParse leaves studsFromWebBeforeDeposit at 0.
                                if(int.TryParse(balance, out studsFromWebBeforeDeposit))
                                {
                                        balance = studsFromWebBeforeDeposit.ToString();
                                }
								Messenger<string, CurrentOperation>.Broadcast("CurrentBalance", balance, _currentOp);
								break;
						case CurrentOperation.DepositStuds:
								// Profile studs are re-read when the token arrives. That same
								// count is deposited and later used in the confirm check.
								studsFromUserProfile = SingletonBehaviour<User>.instance.GetStuds();
								CalculateCheckSumAndDeposit(data, studsFromUserProfile.ToString());				//first retrieve token and convert with hash to use in deposit request api
								break;

                        case CurrentOperation.ConfirmDeposit:
                                // Convert.ToInt32 throws on non-numeric text, unlike the TryParse
                                // used for the other balance operations.
                                studsFromWebAfterDeposit = System.Convert.ToInt32(GetCurrentBalance(data));       //on deposit success, get web stud balance again to confirm
                                // Example: with a before balance of 200 and a profile count of 50,
                                // an after balance of 250 succeeds and becomes the new before
                                // balance. Any other value reports failure without re-enabling the
                                // deposit button.
                                if(studsFromWebAfterDeposit == (studsFromUserProfile + studsFromWebBeforeDeposit))
                                {    
                                        Debug.Log("Depositing balance");
                                        studsFromWebBeforeDeposit = studsFromWebAfterDeposit;
                                        Messenger<int>.Broadcast("BalanceDeposited",studsFromUserProfile);  
                                        Messenger<bool>.Broadcast("TransferResultReceived", true);
                                        Messenger<bool>.Broadcast("SetDepositButtonState",true);
                                }
                                else
                                {                                                
                                        Messenger<bool>.Broadcast("TransferResultReceived", false);
                                }
                                break;
				}
        }

        static byte[] GetBytes(string str)
        {
                byte[] bytes = new byte[str.Length * sizeof(char)];
                System.Buffer.BlockCopy(str.ToCharArray(), 0, bytes, 0, bytes.Length);
                return bytes;
        }

        //Use secret, studs in profile, token from webresponse xml response
        private void CalculateCheckSumAndDeposit(string responseData, string studs)
        {                
                string response = ParseResponseXml(responseData , responseField);       //used for the checksum and the deposit url
                string token = ParseResponseXml(responseData , checksumField);
                Debug.Log(response);
                Debug.Log("studs" + studs);

                // The checksum input is the stud count followed by the response text: studs 50 and
                // response "abc" give "50abc". Supplying a byte body makes WWW send a POST to
                // depositURL + "50/abc" with the UTF-8 checksum as its body.
                string checksum =   LegoAPI.instance.CalculateChecksum( studs + response , "<checksum-secret>" );
                Debug.Log( "calculatedCheckSum" + checksum);
                byte[] bytes = System.Text.Encoding.UTF8.GetBytes(checksum);                
                
                WWW www = new WWW(depositURL + studs + "/" + response, bytes);                
                StartCoroutine(DepositStuds(www));
        }

        private string GetCurrentBalance(string responseData)
        {                                        
                string response = ParseResponseXml(responseData , responseField);
                return response;
        }


        private  void RequestCurrencyBalance()
        {
        }



        //Deposit sequence
        public void TransferStudsToWeb()            //Transfer studs to web
        {
                // Starts the same token request as CheckIfUserLoggedIn(DepositStuds), but without
                // checking network reachability.
                WWW www = new WWW(tokenURL);
                StartCoroutine(WaitForRequest(www, CurrentOperation.DepositStuds));     //first retrieve token, then deposit in next step          
        }

        public void CheckIfUserLoggedIn(CurrentOperation _currentOp)
        {           
                WWW www;
                if(_currentOp == CurrentOperation.DepositStuds)
                {
                        www = new WWW(tokenURL);
                }
                else
                {
                        www = new WWW(balanceURL);
                }
                // With no connection, the native no-connection window is shown and no coroutine
                // waits on the request, so ProcessData never receives it.
                if(Application.internetReachability == NetworkReachability.NotReachable)
                {
                        iOSNativeCallHandler.ShowNoConnectionWindow();
                        
                }
                else
                {
                        StartCoroutine(WaitForRequest(www, _currentOp));
                }
        }
}
