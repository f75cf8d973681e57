/*
 * Declares a named service record with string arguments and a timeout flag.
 */
using System.Collections.Generic;
using UnityEngine;

internal class LegoService
{
	public string name;
	public List<string> args = new List<string>();
	public bool hasTimedOut = false;
}

internal class ServiceQueue
{
}
