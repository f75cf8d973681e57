/*
 * Decoration layer flags, where Green's value of 3 equals Blue and Red combined.
 */
using UnityEngine;
using System;

[Flags]
public enum TrackDecorationLayer {
	White = 0,
	Blue = 1 << 0,
	Red = 1 << 1,
	Green = 3,
	Yellow = 4
}
