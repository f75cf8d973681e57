/*
 * Marks a track point with candidate events stored as bit flags and turns the set flags into
 * integer indices. Each Event member occupies one bit, and ToIndex maps it to its bit position, so
 * Event_7_Fire (1 << 18) gives 18. EventOnTrackController uses those indices to pick prefabs.
 * GetEvents lists them in ascending order, because Enum.GetValues sorts members by unsigned value.
 */
using UnityEngine;

using System.Collections.Generic;

public class EventOnTrack : MonoBehaviour 
{		
	/// <summary>
	/// Every member is a distinct single bit, so one Inspector value can combine several
	/// candidates.
	/// </summary>
	public enum Event
	{
		Event_1_Fire 	   = 	(1 << 0), 
		Event_1_Fire_R 	   = 	(1 << 1),
		Event_1_Heliplane  = 	(1 << 2),
		Event_1_Heliplane_R = 	(1 << 3),
		Event_1_Jet		    = 	(1 << 4),
		Event_1_Jet_R 	    = 	(1 << 5),
		Event_2_Chopper  	= 	(1 << 6),
		Event_2_Chopper_R 	= 	(1 << 7),
		Event_3_Stunt	 	= 	(1 << 8),
		Event_3_Stunt_R	 	= 	(1 << 9),
		Event_4_Stunt	 	= 	(1 << 10),
		Event_4_Stunt_R	 	= 	(1 << 11),
		Event_5_Chopper  	= 	(1 << 12),
		Event_5_Chopper_R 	= 	(1 << 13),
		Event_6_Stunt	 	= 	(1 << 14),
		Event_6_Stunt_R	 	= 	(1 << 15),
		Event_7_Chopper 	= 	(1 << 16),
		Event_7_Chopper_R 	= 	(1 << 17),
		Event_7_Fire 	 	= 	(1 << 18),
		Event_7_Fire_R 	 	= 	(1 << 19),
		Event_7_Heliplane   = 	(1 << 20),
		Event_7_Heliplane_R = 	(1 << 21),
		Event_7_Jet 		= 	(1 << 22),
		Event_7_Jet_R 	    = 	(1 << 23),
		Event_8_Stunt 	 	= 	(1 << 24),
		Event_8_Stunt_R 	= 	(1 << 25),
		Event_9_Fire		= 	(1 << 26), 
		Event_9_Fire_R	    = 	(1 << 27),
		Event_9_Heliplane   = 	(1 << 28), 
		Event_9_Heliplane_R = 	(1 << 29),
		Event_9_Jet			= 	(1 << 30),
		/// <summary>
		/// 1 &lt;&lt; 31 is the sign bit of the int underlying type, so this member is negative as
		/// an int. GetValues still lists it last because it sorts by unsigned value.
		/// </summary>
		Event_9_Jet_R		= 	(1 << 31),
	};
		
	/// <summary>
	/// May combine several flags; a value of 0 yields an empty list.
	/// </summary>
	public Event m_event;
	
	/// <summary>
	/// Delegates to an IsSet extension on the enum.
	/// </summary>
	public bool IsEventSet(Event _event) { return m_event.IsSet(_event); }
	
	public List<int> GetEvents()
    {   
		List<int> events = new List<int>();

		foreach (Event eventSet in System.Enum.GetValues(typeof(Event)))
		{
			if (IsEventSet(eventSet))
        	{
				// The -1 check skips any value that has no index mapping.
				int i = eventSet.ToIndex();
				if (i != -1)
				{
					events.Add(i);
				}
        	}			
		}
		
		return events;
	}	
}

public static class EventExtensions
{
	/// <summary>
	/// Returns the bit position of a single-flag value. Combined or unknown values fall to -1; for
	/// example, Event_1_Fire | Event_1_Jet (17) gives -1.
	/// </summary>
	public static int ToIndex(this EventOnTrack.Event type)
	{
		switch (type)
		{	
			case EventOnTrack.Event.Event_1_Fire :	 			    return  0;
			case EventOnTrack.Event.Event_1_Fire_R : 			    return  1;
			case EventOnTrack.Event.Event_1_Heliplane  : 	 	    return  2;
			case EventOnTrack.Event.Event_1_Heliplane_R : 	  	    return  3;
			case EventOnTrack.Event.Event_1_Jet :		     	    return  4;
			case EventOnTrack.Event.Event_1_Jet_R  :  		        return  5;
			case EventOnTrack.Event.Event_2_Chopper :  	        	return  6;
			case EventOnTrack.Event.Event_2_Chopper_R :  	        return  7;
			case EventOnTrack.Event.Event_3_Stunt : 		        return  8;
			case EventOnTrack.Event.Event_3_Stunt_R :  	            return  9;
			case EventOnTrack.Event.Event_4_Stunt:	 		        return  10;
			case EventOnTrack.Event.Event_4_Stunt_R :		        return  11;
			case EventOnTrack.Event.Event_5_Chopper :  	        	return  12;
			case EventOnTrack.Event.Event_5_Chopper_R :  	        return  13;
			case EventOnTrack.Event.Event_6_Stunt :			        return  14;
			case EventOnTrack.Event.Event_6_Stunt_R :		        return  15;
			case EventOnTrack.Event.Event_7_Chopper :		        return  16;
			case EventOnTrack.Event.Event_7_Chopper_R :		        return  17;
			case EventOnTrack.Event.Event_7_Fire :			        return  18;
			case EventOnTrack.Event.Event_7_Fire_R :		        return  19;
			case EventOnTrack.Event.Event_7_Heliplane :			    return  20;
			case EventOnTrack.Event.Event_7_Heliplane_R :			return  21;
			case EventOnTrack.Event.Event_7_Jet :			        return  22;
			case EventOnTrack.Event.Event_7_Jet_R :			        return  23;
			case EventOnTrack.Event.Event_8_Stunt :			        return  24;
			case EventOnTrack.Event.Event_8_Stunt_R :		        return  25;
			case EventOnTrack.Event.Event_9_Fire :			        return  26;
			case EventOnTrack.Event.Event_9_Fire_R :		        return  27;
			case EventOnTrack.Event.Event_9_Heliplane : 	        return  28;
			case EventOnTrack.Event.Event_9_Heliplane_R : 	        return  29;
			case EventOnTrack.Event.Event_9_Jet	 :			        return  30;
			case EventOnTrack.Event.Event_9_Jet_R :			        return  31;
			default : return -1;
		}
	}
}
