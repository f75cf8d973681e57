/*
 * City event sizes, from Small to Large, numbered from zero.
 */
using UnityEngine;

public enum CityEventType
{
	Small,
	Medium,
	Large
}
