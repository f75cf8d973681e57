/*
 * Bridges the game and the hosting web page's legoAPI script: outgoing requests go out through
 * Application.ExternalCall, and the handlers for the page's answers (SetToken, SetStateFromData,
 * the currency responses and others) take string payloads parsed with LitJson. LoggedIn sets
 * isLogged, which most requests check before sending anything. Secure writes (deposit, withdraw,
 * high score) first ask for a token through GetToken. SetToken then checks the token's checksum,
 * signs the arguments plus the token, and calls the page function named in the callbacks. Currency
 * replies are compared against a wrapping version counter, so only the reply to the newest balance
 * request updates Currency.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Text;
using System.Collections.Generic;
using LitJson;


public class LegoAPI : IndestructibleSingletonBehaviour<LegoAPI>
{
	public bool isLogged = false;
	public bool isStateLoaded = false;
	public bool isFirstPlay = false;
	public string dataState;
    public string primaryKey = "YOUR_PRIMARY_KEY";
    public string secondaryKey = "YOUR_SECONDARY_KEY";

	private int m_currency;
	/// <summary>
	/// Tagged onto each deposit or withdraw request and compared in SetCurrencyBalanceFromData;
	/// IncrementBalanceVersion keeps it between 0 and 254.
	/// </summary>
	private int m_balanceVersion = 0;
	/// <summary>
	/// Filled by GetConfigVariableResponse; a key is added once and never replaced.
	/// </summary>
	private Dictionary<string, string> configVariables = new Dictionary<string, string>();
    private string m_billboardXML = string.Empty;

    public string BillboardVideos
    {
        get { return m_billboardXML; }
    }

	public int Currency
	{
		get 
		{ 
			return m_currency; 
		}
		set 
		{ 
			m_currency = value; 
		}
	}

	protected override void Awake ()
	{
		base.Awake ();

		// We want to know the url for Caching license service
		Application.ExternalCall ("legoAPI.GetConfigVariable", "manifestURI");
		Application.ExternalCall ("legoAPI.GetConfigVariable", "cachingLicenseURI");
	}

    // Send the confirmation to LEGO's API that the application has been instasiated
	public void APIReady() 
    {
		// Skipped once logged in, so the ready signal goes out only before LoggedIn has run.
		if (!isLogged)
        {
			Application.ExternalCall ("legoAPI.APIReady", string.Empty);
			Application.ExternalCall ("console.log", "LEGO API READY - UNITY");
		}
	}

    // Handle the login response to lego API
    public void LoggedIn(object data)
    {
        Application.ExternalCall("console.log", "LOGGED TO LEGO API");
		// Set before the three requests below, because each of them sends nothing while isLogged
		// is false.
		isLogged = true;
        GetState();
		GetCrooks();
		Billboard();
    }

    // This is the first part of handling a secure request to LEGO's API.
    // Must request a token for every request to be added with a secure request.
    // Secure requests typically use the state service and change user state data
    // (IE currency balance, minifig ID, high scores).
	private void GetToken(JsonData callbacks, JsonData data, JsonData meta = null) 
    {
        if (meta == null) 
        { 
            meta = new JsonData("{}"); 
        }

		// All three parts go to the page as JSON text; SetToken reads fields with the same roles
		// (callbacks, args, meta) from its reply.
		string[] args = new string[3] { JsonMapper.ToJson(callbacks), JsonMapper.ToJson(data), JsonMapper.ToJson(meta) };
		Application.ExternalCall("legoAPI.GetToken", args);
	}

    // This will save the user data
	public void SetState(string xml)
    {
		// Signs the state with primaryKey only; the page receives the XML and its checksum as two
		// arguments.
		string checksum = CalculateChecksum(xml, primaryKey);
		string[] args = new string[] { xml, checksum };
        if (isLogged)
        {
			Application.ExternalCall("legoAPI.SetState", args);
			Application.ExternalCall("console.log", "SENDING THE STATE TO SERVER");
		}
    }

    // Get the user data from Lego's service
	public void GetState()
    {
		if (isLogged)
        {
			Application.ExternalCall ("legoAPI.GetState", string.Empty);
		}
    }

    // Get the crooks balance for GETAWAY mode
	public void GetCrooks()
	{
		if (isLogged)
		{		
			Application.ExternalCall("legoAPI.GetCrooks", string.Empty);
		}
	}

	public void WithdrawCurrencyResponse(string json) 
    {
		JsonData data = JsonMapper.ToObject(json);
		// The transaction is closed first, with success read from the text of the success field,
		// before the balance is dealt with.
		SingletonBehaviour<TransactionManager>.instance.CompleteTransaction(data["transactionId"].ToString(), data["success"].ToString() == "true");

		if (data["success"].ToString() == "true")
        {
			// On success the same JSON must also carry response, checksum and version for
			// SetCurrencyBalanceFromData; on failure the balance is requested afresh instead.
			SetCurrencyBalanceFromData(json);
		}
        else
        {
			CurrencyBalance();
		}
	}

	public void DepositCurrencyResponse(string json) 
    {
		JsonData data = JsonMapper.ToObject(json);
		// Same flow as WithdrawCurrencyResponse.
		SingletonBehaviour<TransactionManager>.instance.CompleteTransaction(data["transactionId"].ToString(), data["success"].ToString() == "true");

		if (data["success"].ToString() == "true")
        {
			SetCurrencyBalanceFromData(json);
		}
        else
        {
			CurrencyBalance();
		}
	}

	public void FailTransactionResponse(string json) 
    {
		Debug.LogError("FailTransactionResponse Failed !");
		JsonData data = JsonMapper.ToObject(json);
		// Reads transactionId from the meta JSON that SetToken passes to its unity-fail callback,
		// and always reports failure.
		SingletonBehaviour<TransactionManager>.instance.CompleteTransaction(data["transactionId"].ToString(), false);
	}

	public void CurrencyBalance() 
    {
		if(isLogged)
        {
			// Sends the current version so that the reply can be matched in
			// SetCurrencyBalanceFromData.
			Application.ExternalCall("legoAPI.CurrencyBalance", m_balanceVersion.ToString());
		}
	}

	public void GetHighScoreListBasedOnMemberPosition() 
    {
		Application.ExternalCall("legoAPI.GetHighScoreListBasedOnMemberPosition", string.Empty);
	}

	public void GetTopHighScore(string id) 
    {
		Application.ExternalCall("legoAPI.GetTopHighScore", id);
	}

	public void SetToken(string json) 
    {
		JsonData data = JsonMapper.ToObject(json);
		
		string token = data["token"].ToString();
		string checksum = data["checksum"].ToString();
		JsonData callbacks = data["callbacks"];
		JsonData args = data["args"];
		JsonData meta = data["meta"];
		
		// A token signed with either key is accepted (see ValidateChecksum); on failure only the
		// unity-fail callback, if present, is notified.
		if (ValidateChecksum(token, checksum))
        {
			string accum = string.Empty;
			// Object args are flattened by joining their values in enumeration order; e.g.
			// {"amount":"50"} with token "T" gives accum "50" and the signed text "50T".
			if (args.GetJsonType() == JsonType.Object)
            {	
				foreach (DictionaryEntry arg in (IDictionary) args)
                {
					accum += arg.Value;
				}
			}
            else
            {
				accum = args.ToString();
			}
		
			string newChecksum = CalculateChecksum(accum + token, primaryKey);
		
			string[] newArgs = new string[4] { JsonMapper.ToJson(args), token, newChecksum, JsonMapper.ToJson(meta) };
			// The page function is named by js-success, such as legoAPI.DepositCurrency, and
			// receives the args JSON, the token, the new checksum and the meta JSON.
			Application.ExternalCall("legoAPI." + callbacks["js-success"], newArgs);
		}
        else
        {
			Debug.LogError("SetToken Failed !");
			if (callbacks["unity-fail"] != null)
			{
				// With RequireReceiver, Unity logs an error if no component on this object has the
				// named method.
				base.SendMessage(callbacks["unity-fail"].ToString(), JsonMapper.ToJson(meta), SendMessageOptions.RequireReceiver);
			}
		}
	}

	public void SetCrooks (string data)
	{
		// Passes the raw crooks payload to CTCController without parsing it here.
		SingletonBehaviour<CTCController>.instance.SetData(data);
	}

	public void CatchCrook(string id)
	{
		Application.ExternalCall("legoAPI.CatchCrook", id);
	}

	public void SetBillboard(string data)
	{
		m_billboardXML = data;
	}

	public void Billboard ()
	{
		if(isLogged)
        {
			Application.ExternalCall("legoAPI.GetBillboard");
		}

	}

	public void SetCurrencyBalanceFromData(string json) 
    {
		// Parsing the balance response
		JsonData data = JsonMapper.ToObject(json);
		string response = data["response"].ToString();
		string checksum = data["checksum"].ToString();
		int version = int.Parse(data["version"].ToString());
		
		// Is this the latest version of currency to update?
		if (m_balanceVersion == version)
        {
			if (ValidateChecksum(response, checksum))
            {
	            // An empty or boolean response carries no balance, so a fresh balance request is
	            // sent instead; any other non-numeric text makes Convert.ToInt32 throw.
	            if (string.IsNullOrEmpty(response) || response == "true" || response == "false")
                {
	                CurrencyBalance();
	            }
                else
                {
	                int balance = Convert.ToInt32(response);
	                m_currency = balance;
	            }
			}
            else
            {
				Debug.LogError("SetCurrencyBalanceFromData Failed !");
			}
			
		}
	}

	public void SetStateFromData(string xml) 
    {	
        Application.ExternalCall ("console.log", "SET STATE FROM DATA ");
		// Marks the state as loaded before User parses it; SetFirstPlay passes an empty string
		// through here.
		isStateLoaded = true;
		dataState = xml;

		SingletonBehaviour<User>.instance.LoadUserState(xml);
	}

	public void SetHighScoreFromData(object data) 
	{
	}

	public void SetHighScoreListBasedOnMemberPositionFromData(object data) 
	{
	}

	public void SetLegoId(string legoId) 
    {
		SingletonBehaviour<User>.instance.userId = legoId;
	}

	public void SetFirstPlay () 
    {
		isFirstPlay = true;
		// A first-time player gets an empty state loaded and then saved straight away.
		SetStateFromData(string.Empty);
		SingletonBehaviour<User>.instance.Save();

	}

	public void OnServiceFail() 
	{
		Application.ExternalCall ("console.log", "SERVICE FAIL");
		// Replaces the running scene with the ServiceFail scene.
		Application.LoadLevel ("ServiceFail");
	}

	public string CalculateChecksum(string response, string key) 
    {
		// The salt is the key's UTF-16 bytes, which SHA512.ComputeHash combines with the response.
		byte[] saltBytes = Encoding.Unicode.GetBytes(key);
		byte[] byteHash = SHA512.ComputeHash(response, saltBytes);
		// The 64 hash bytes are read back as UTF-16, which gives 32 chars.
		string strHash = Encoding.Unicode.GetString(byteHash, 0, byteHash.Length);
		
		char[] urlChars = strHash.ToCharArray();
		string checksum = string.Empty;
		for (int i = 0; i < urlChars.Length; i++)
        {
			char cToAdd = urlChars[i];

			try 
			{   
				// Each char is passed to the page's handleException; if that call throws, char
				// code 65533 is appended in its place.
				Application.ExternalCall("handleException", i + "-" + cToAdd);
				checksum += cToAdd;
			} 
			catch (Exception) 
			{
				char heart = (char) 65533;
				checksum += heart;
			}
		}
		return checksum;
	}

	public bool ValidateChecksum(string response, string expectedChecksum) 
    {
		// A null or empty response never validates.
		if(!string.IsNullOrEmpty(response)) 
		{
			string generatedChecksum = CalculateChecksum(response, primaryKey);
			string generatedChecksumSecondary = CalculateChecksum(response, secondaryKey);

			// The comparison is ordinal, so the checksum must match char for char.
			if(generatedChecksum.Equals(expectedChecksum, StringComparison.Ordinal))
            {
				return true;
			}
            else if(generatedChecksumSecondary.Equals(expectedChecksum, StringComparison.Ordinal)) 
            {
				return true;
			}
 		}

		return false;
	}

	public void Deposit(string transactionId, int amount) 
	{
		if (this.isLogged)
		{
			// The version is bumped before it is copied into meta, so the request carries the new
			// value; e.g. from 254 the request carries 0.
			IncrementBalanceVersion();
			
			JsonData callbacks = new JsonData();
			callbacks["js-success"] = "DepositCurrency";
			// If the token checksum fails, SetToken invokes FailTransactionResponse with the meta
			// JSON.
			callbacks["unity-fail"] = "FailTransactionResponse";
			
			JsonData data = new JsonData();
			data["amount"] = amount.ToString();
			
			JsonData meta = new JsonData();
			meta["transactionId"] = transactionId;
			meta["version"] = m_balanceVersion.ToString();
			
			this.GetToken(callbacks, data, meta);
		} 
		else 
		{
			Debug.LogError("Deposit: user is not logged in");
		}
	}

	public void Withdraw(string transactionId, int amount) 
	{
		if (this.isLogged)
		{

			// Same flow as Deposit, but the success callback is the page's WithdrawCurrency.
			IncrementBalanceVersion();
			
			JsonData callbacks = new JsonData();
			callbacks["js-success"] = "WithdrawCurrency";
			callbacks["unity-fail"] = "FailTransactionResponse";
			
			JsonData data = new JsonData();
			data["amount"] = amount.ToString();
			
			JsonData meta = new JsonData();
			meta["transactionId"] = transactionId;
			meta["version"] = m_balanceVersion.ToString();
			
			this.GetToken(callbacks, data, meta);
		} 
		else 
		{
			Debug.LogError("Withdraw: user is not logged in");
		}
	}

	public void SendScore(JobType type, int score)
	{
		string jobType = string.Empty;
		// Maps each JobType to a game id string; a type not listed leaves jobType empty, and the
		// score is still sent with that empty id.
		switch (type)
		{
		case JobType.Airport: 
			jobType = "55";
			break;
			
		case JobType.CoastGuard: 
			jobType = "53";
			break;
			
		case JobType.Emergency: 
			jobType = "51";
			break;
			
		case JobType.Arctic: 
			jobType = "57";
			break;
			
		case JobType.Fire: 
			jobType = "56";
			break;
			
		case JobType.Police: 
			jobType = "50";
			break;
			
		case JobType.Racer: 
			jobType = "52";
			break;
			
		case JobType.Raid: 
			jobType = "54";
			break;
			
		default:
			break;
		}
		
		if (isLogged)
		{
			JsonData callbacks = new JsonData();
			callbacks["js-success"] = "SetHighScore";
			
			JsonData data = new JsonData();
			data["gameId"] = jobType;
			data["score"] = score.ToString();
			
			this.GetToken(callbacks, data);
		}
	}
	private void IncrementBalanceVersion() 
	{
		m_balanceVersion++;
		// Wraps to 0 on reaching 255, so the counter stays between 0 and 254.
		if (m_balanceVersion >= 255) 
		{
			m_balanceVersion = 0;
		}
	}

	/// <summary>
	/// Parses text like "a:1;b:2" into {a:"1", b:"2"}. Blank segments are skipped, and a segment
	/// without ':' maps to an empty value. Text after a second ':' is dropped, and a repeated key
	/// keeps its last value.
	/// </summary>
	private Dictionary<string, string> SplitSimpleResponse(string str) 
	{
		Dictionary<string, string> res = new Dictionary<string, string>();
		string[] values = str.Split(';');
		foreach (string item in values)
		{
			if(item.Trim() != string.Empty)
			{
				string[] auxItem = item.Split(':');
				string key = auxItem[0];
				string value = string.Empty;
				if (auxItem.Length > 1) 
					value = auxItem[1];
				
				res[key] = value;
			}
		}
		return res;
	}

	public bool IsConfigVariableReady(string name)
	{
		return configVariables.ContainsKey(name);
	}

	public void GetConfigVariableResponse(string str)
	{
		// Expects "name;value", e.g. "manifestURI;x" stores x under manifestURI; text without ';'
		// fails on values[1], and anything after a second ';' is ignored.
		string[] values = str.Split(';');
		if (!configVariables.ContainsKey(values[0]))
		{
			configVariables.Add(values[0], values[1]);
		}
		else
		{
			Debug.LogError("Key: " + values[0] + " Already exist !");
		}
	}

	public string GetConfigVariable(string name)
	{
		// Returns an empty string, not null, until the variable has been stored.
		if (!IsConfigVariableReady(name))
		{
			return string.Empty;
		}

		return configVariables[name];
	}
}
