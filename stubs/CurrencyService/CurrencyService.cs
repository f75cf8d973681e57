// Stand-in for the LEGO currency web service (currency.example) that LegoCurrencyManager reaches through WWW: a token, the balance and a checksummed deposit for the signed-in account; signed out, every request fails.
using System;
using System.Text;
using UnityEngine;

public class CurrencyService
{
	public const string Host = "currency.example";
	public const string Secret = "<checksum-secret>";
	public static CurrencyService current { get; private set; }

	public int balance;
	string user, token;

	public static CurrencyService Install()
	{
		if (current == null) WWW.handlers.Add(Serve);
		return current = new CurrencyService();
	}

	public void SignIn(string account, int studs)
	{
		user = account;
		balance = studs;
	}

	static WWW.Response Serve(WWW request)
	{
		Uri uri;
		if (!Uri.TryCreate(request.url, UriKind.Absolute, out uri) || uri.Host != Host) return null;
		return current.Answer(uri.AbsolutePath.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries), request.postData);
	}

	WWW.Response Answer(string[] path, byte[] body)
	{
		if (user == null) return new WWW.Response { error = "401 Unauthorized" };
		string route = string.Join("/", path, 0, Math.Min(3, path.Length));
		if (route == "services/token.svc/get")
		{
			token = Guid.NewGuid().ToString("N");
			return Data("<response>" + token + "</response><checksum/>");
		}
		if (route == "services/currency.svc/balance") return Data("<response>" + balance + "</response>");
		int studs;
		if (route == "services/currency.svc/deposit" && path.Length == 5 && int.TryParse(path[3], out studs) && studs >= 0
			&& token != null && path[4] == token && body != null && Encoding.UTF8.GetString(body) == LegoPage.Checksum(path[3] + token, Secret))
		{
			token = null;
			balance += studs;
			return Data("<response>" + balance + "</response>");
		}
		return new WWW.Response { error = "400 Bad Request" };
	}

	static WWW.Response Data(string inner)
	{
		return new WWW.Response { bytes = Encoding.UTF8.GetBytes("<data>" + inner + "</data>") };
	}
}
