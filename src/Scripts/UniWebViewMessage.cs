/*
 * Splits a raw web-view message such as "close?id=7&msg=a%20b" into the path "close" and the
 * arguments id = "7" and msg = "a b". Each value is URL-unescaped before it is stored.
 */
using UnityEngine;
using System.Collections.Generic;

public struct UniWebViewMessage {
	public string path { get; private set; }

	public Dictionary<string, string> args { get; private set; }

	public UniWebViewMessage(string rawMessage) {
		var comps = rawMessage.Split(new char[]{'?'});
		path = comps[0];
		args = new Dictionary<string, string>();
		if (comps.Length > 1) {
			var argsRaw = comps[1];
			var components = argsRaw.Split(new char[]{'&'});
			foreach (var component in components) {
				var pair = component.Split(new char[]{'='});
				// Components without '=' are dropped, and a repeated key keeps its last value.
				if (pair.Length > 1) {
					args[pair[0]] = WWW.UnEscapeURL(pair[1]);
				}
			}
		}
	}
}
