/*
 * Routes named events to listeners through one dictionary of delegates keyed by event name, which
 * the non-generic, one-argument and two-argument classes share with MessengerInternal. AddListener
 * and RemoveListener call MessengerInternal's hooks and then combine or subtract the handler on
 * the stored delegate. Broadcast looks the name up and invokes the whole delegate with the given
 * arguments. A name whose entry is null or holds another signature makes Broadcast throw the
 * exception MessengerInternal creates, while an absent name invokes nothing here.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
public static class Messenger
{
	//---------------------------
	//CHANGE THE DELEGATE TYPE HERE
	//---------------------------
	private static Dictionary<string, Delegate> eventTable = MessengerInternal.eventTable;

	//---------------------------
	//CHANGE THE CALLBACK NAME HERE
	//---------------------------
	public static void AddListener(string eventType, Callback handler)
	{
		//---------------------------
		//CHANGE THE CALLBACK TYPE HERE
		//---------------------------
		MessengerInternal.OnListenerAdding(eventType, handler);
		// The indexer read throws KeyNotFoundException if the name has no entry yet, and the cast
		// throws if the entry holds another delegate type; a null entry plus the handler yields
		// just the handler.
		eventTable[eventType] = (Callback)eventTable[eventType] + handler;
	}

	//---------------------------
	//CHANGE THE DELEGATE TYPE HERE
	//---------------------------
	public static void RemoveListener(string eventType, Callback handler)
	{
		//---------------------------
		//CHANGE THE DELEGATE NAME HERE
		//---------------------------
		MessengerInternal.OnListenerRemoving(eventType, handler);
		// Subtraction removes the last matching occurrence of the handler; removing the only one
		// leaves null stored under the name.
		eventTable[eventType] = (Callback)eventTable[eventType] - handler;
		
		MessengerInternal.OnListenerRemoved(eventType);
	}

	//---------------------------
	//CHANGE THE CALLBACK NAME HERE
	//---------------------------
	public static void Broadcast(string eventType)
	{
		Broadcast(eventType, MessengerInternal.DEFAULT_MODE);
	}

	//---------------------------
	//CHANGE THE CALLBACK NAME HERE
	//---------------------------
	public static void Broadcast(string eventType, MessengerMode mode)
	{
		MessengerInternal.OnBroadcasting( eventType, mode );
		
		Delegate callback;
		// A missing name is not an error: nothing is invoked.
		if (eventTable.TryGetValue(eventType, out callback) == true)
		{
			//---------------------------
			//CHANGE THE CALLBACK ARGUMENTS HERE
			//---------------------------
			var callbacks = callback as Callback;
			
			if (callbacks != null)
			{
				// Handlers run in the order they were added; if one throws, the ones after it do
				// not run.
				callbacks();
			}
			else
			{
				// Reached when the entry is null or holds a delegate with different parameters,
				// such as one added through Messenger<T>.
				throw MessengerInternal.CreateBroadcastSignatureException(eventType);
			}
		}
	}
}

//---------------------------
//CHANGE THE EVENT ARGUMENT TYPE HERE
//---------------------------
public static class Messenger<T>
{
	//---------------------------
	//CHANGE THE DELEGATE TYPE HERE
	//---------------------------
	private static Dictionary<string, Delegate> eventTable = MessengerInternal.eventTable;

	//---------------------------
	//CHANGE THE CALLBACK ARGUMENT TYPE HERE
	//---------------------------
	public static void AddListener(string eventType, Callback<T> handler)
	{
		//---------------------------
		//CHANGE THE CALLBACK TYPE HERE
		//---------------------------
		MessengerInternal.OnListenerAdding(eventType, handler);
		// Same rules as the parameterless AddListener: the entry must exist and hold a Callback<T>
		// or null.
		eventTable[eventType] = (Callback<T>)eventTable[eventType] + handler;
	}

	//---------------------------
	//CHANGE THE CALLBACK ARGUMENT TYPE HERE
	//---------------------------
	public static void RemoveListener(string eventType, Callback<T> handler)
	{
		MessengerInternal.OnListenerRemoving(eventType, handler);
		//---------------------------
		//CHANGE THE CALLBACK TYPE HERE
		//---------------------------
		eventTable[eventType] = (Callback<T>)eventTable[eventType] - handler;
		
		MessengerInternal.OnListenerRemoved(eventType);
	}

	//---------------------------
	//CHANGE THE EVENT ARGUMENT and CALLBACK ARGUMENT TYPE HERE
	//---------------------------
	public static void Broadcast(string eventType, T arg1)
	{
		Messenger<T>.Broadcast(eventType, arg1, MessengerInternal.DEFAULT_MODE);
	}

	//---------------------------
	//CHANGE THE EVENT ARGUMENT and CALLBACK ARGUMENT TYPE HERE
	//---------------------------
	public static void Broadcast(string eventType, T arg1, MessengerMode mode)
	{
		MessengerInternal.OnBroadcasting( eventType, mode );
		
		Delegate callback;
		if (eventTable.TryGetValue(eventType, out callback))
		{
			//---------------------------
			//CHANGE THE CALLBACK ARGUMENTS HERE
			//---------------------------
			var callbacks = callback as Callback<T>;
			
			if (callbacks != null)
			{
				callbacks(arg1);
			}
			else
			{
				throw MessengerInternal.CreateBroadcastSignatureException (eventType);
			}
		}
	}
}

public static class Messenger<T, U>
{
	private static Dictionary<string, Delegate> eventTable = MessengerInternal.eventTable;

	public static void AddListener(string eventType, Callback<T, U> handler)
	{
		MessengerInternal.OnListenerAdding(eventType, handler);
		eventTable[eventType] = (Callback<T, U>)eventTable[eventType] + handler;
	}

	public static void RemoveListener(string eventType, Callback<T, U> handler)
	{
		MessengerInternal.OnListenerRemoving(eventType, handler);
		eventTable[eventType] = (Callback<T, U>)eventTable[eventType] - handler;
		MessengerInternal.OnListenerRemoved(eventType);
	}

	public static void Broadcast(string eventType, T arg1)
	{
		// U is filled with its default, so listeners on Messenger<JobType, bool> receive false as
		// the second argument.
		Broadcast(eventType, arg1, default(U), MessengerInternal.DEFAULT_MODE);
	}

	public static void Broadcast(string eventType, T arg1, U arg2)
	{
		Broadcast(eventType, arg1, arg2, MessengerInternal.DEFAULT_MODE);
	}

	public static void Broadcast(string eventType, T arg1, U arg2, MessengerMode mode)
	{
		MessengerInternal.OnBroadcasting(eventType, mode);

		Delegate callback;
		if (eventTable.TryGetValue(eventType, out callback))
		{
			var callbacks = callback as Callback<T, U>;

			if (callbacks != null)
			{
				callbacks(arg1, arg2);
			}
			else
			{
				throw MessengerInternal.CreateBroadcastSignatureException(eventType);
			}
		}
	}
}
