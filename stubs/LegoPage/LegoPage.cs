// Stand-in for the LEGO.com page that hosts the web player: it takes Application.ExternalCall("legoAPI....") and answers from its own state (saved states, studs balance and tokens, crooks, scores, config, billboard list) by SendMessage to the LegoAPI object in a later frame, with the checksum rule LegoAPI uses.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using UnityEngine;

public class LegoPage
{
	public readonly List<KeyValuePair<string, object[]>> calls = new List<KeyValuePair<string, object[]>>();
	public readonly Dictionary<string, string> states = new Dictionary<string, string>();
	public readonly Dictionary<string, string> config = new Dictionary<string, string>();
	public readonly Dictionary<string, string> crooks = new Dictionary<string, string>();
	public readonly List<string> caught = new List<string>();
	public readonly List<KeyValuePair<string, string>> scores = new List<KeyValuePair<string, string>>();
	public string billboard;
	public int balance;
	public bool refuseTransactions;
	string user;

	// The game's LegoAPI.primaryKey.
	const string key = "YOUR_PRIMARY_KEY";
	readonly HashSet<string> tokens = new HashSet<string>();

	// The host puts the player in a page: every ExternalCall comes here from then on.
	public static LegoPage Install()
	{
		LegoPage page = new LegoPage();
		Application.externalCall = page.Call;
		return page;
	}

	// A member signs in on LEGO.com; the player hears of it when it reports APIReady.
	public void SignIn(string legoId, int studs)
	{
		user = legoId;
		balance = studs;
	}

	// The checksum rule: SHA-512 of UTF-16 text with the key written over its last byte, read back as UTF-16.
	public static string Checksum(string text, string key)
	{
		byte[] t = Encoding.Unicode.GetBytes(text), k = Encoding.Unicode.GetBytes(key);
		byte[] buffer = new byte[t.Length + k.Length];
		t.CopyTo(buffer, 0);
		k.CopyTo(buffer, t.Length - 1);
		return Encoding.Unicode.GetString(SHA512.HashData(buffer));
	}

	bool Valid(string text, string checksum)
	{
		return !string.IsNullOrEmpty(text) && Checksum(text, key) == checksum;
	}

	void Call(string function, object[] args)
	{
		calls.Add(new KeyValuePair<string, object[]>(function, args));
		string a0 = Arg(args, 0), a1 = Arg(args, 1);
		switch (function)
		{
			case "legoAPI.GetConfigVariable":
				string value;
				config.TryGetValue(a0, out value);
				Send("GetConfigVariableResponse", a0 + ";" + value);
				break;
			case "legoAPI.APIReady":
				if (user == null) break;
				Send("SetLegoId", user);
				Send("LoggedIn", user);
				break;
			case "legoAPI.GetState":
				if (user == null) break;
				if (states.ContainsKey(user)) Send("SetStateFromData", states[user]);
				else Send("SetFirstPlay", null);
				break;
			case "legoAPI.SetState":
				if (user != null && Valid(a0, a1)) states[user] = a0;
				break;
			case "legoAPI.GetCrooks":
				Send("SetCrooks", "<crooks>" + string.Concat(crooks.Select(c => "<" + c.Key + ">" + c.Value + "</" + c.Key + ">")) + "</crooks>");
				break;
			case "legoAPI.GetBillboard":
				if (billboard != null) Send("SetBillboard", billboard);
				break;
			case "legoAPI.CatchCrook":
				foreach (string k in crooks.Where(c => c.Value == a0).Select(c => c.Key).ToList()) crooks.Remove(k);
				caught.Add(a0);
				break;
			case "legoAPI.CurrencyBalance":
				if (user != null) Send("SetCurrencyBalanceFromData", Json("response", balance.ToString(), "checksum", Checksum(balance.ToString(), key), "version", a0));
				break;
			case "legoAPI.GetToken":
				string token = Guid.NewGuid().ToString("N");
				tokens.Add(token);
				Send("SetToken", "{\"token\":" + JsonSerializer.Serialize(token) + ",\"checksum\":" + JsonSerializer.Serialize(Checksum(token, key))
					+ ",\"callbacks\":" + a0 + ",\"args\":" + a1 + ",\"meta\":" + Arg(args, 2) + "}");
				break;
			case "legoAPI.DepositCurrency":
			case "legoAPI.WithdrawCurrency":
				Transaction(function == "legoAPI.DepositCurrency", args);
				break;
			case "legoAPI.SetHighScore":
				JsonElement score;
				if (Spend(args, out score)) scores.Add(new KeyValuePair<string, string>(score.GetProperty("gameId").GetString(), score.GetProperty("score").GetString()));
				break;
		}
	}

	void Transaction(bool deposit, object[] args)
	{
		JsonElement data;
		string id = string.Empty, version = string.Empty;
		using (JsonDocument meta = JsonDocument.Parse(Arg(args, 3)))
			if (meta.RootElement.ValueKind == JsonValueKind.Object)
			{
				id = meta.RootElement.GetProperty("transactionId").GetString();
				version = meta.RootElement.GetProperty("version").GetString();
			}
		if (user == null || !Spend(args, out data))
		{
			Send("FailTransactionResponse", Json("transactionId", id));
			return;
		}
		int amount = int.Parse(data.GetProperty("amount").GetString());
		bool success = !refuseTransactions && (deposit || balance >= amount);
		if (success) balance += deposit ? amount : -amount;
		Send(deposit ? "DepositCurrencyResponse" : "WithdrawCurrencyResponse", Json("transactionId", id, "success", success ? "true" : "false",
			"response", balance.ToString(), "checksum", Checksum(balance.ToString(), key), "version", version));
	}

	// A secured call (args, token, checksum of the arg values and token) spends its token.
	bool Spend(object[] args, out JsonElement data)
	{
		string token = Arg(args, 1);
		using (JsonDocument doc = JsonDocument.Parse(Arg(args, 0)))
		{
			data = doc.RootElement.Clone();
			string accum = data.ValueKind == JsonValueKind.Object
				? string.Concat(data.EnumerateObject().Select(p => p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString() : p.Value.GetRawText()))
				: data.ValueKind == JsonValueKind.String ? data.GetString() : data.GetRawText();
			return token != null && tokens.Remove(token) && Valid(accum + token, Arg(args, 2));
		}
	}

	static string Arg(object[] args, int i)
	{
		return args != null && i < args.Length && args[i] != null ? args[i].ToString() : null;
	}

	static string Json(params string[] pairs)
	{
		var sb = new StringBuilder("{");
		for (int i = 0; i < pairs.Length; i += 2)
			sb.Append(i > 0 ? "," : "").Append(JsonSerializer.Serialize(pairs[i])).Append(':').Append(JsonSerializer.Serialize(pairs[i + 1]));
		return sb.Append('}').ToString();
	}

	static void Send(string method, string value)
	{
		PlayerLoop.Post(() =>
		{
			GameObject api = GameObject.Find("LegoAPI");
			if (api == null) Debug.LogWarning("LEGO.com page: no LegoAPI object for " + method);
			else if (value == null) api.SendMessage(method);
			else api.SendMessage(method, value);
		});
	}
}
