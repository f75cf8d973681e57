/*
 * Serializable fog settings that RenderSettingsConfiguration copies into RenderSettings in Apply.
 */
using UnityEngine;
using System;

[System.Serializable()]
public class FogConfiguration
{
	public Color color = Color.gray;
	public FogMode mode = FogMode.ExponentialSquared;
	public float density = 0.01f;
	public float linearStart;
	public float linearEnd = 300;
}
