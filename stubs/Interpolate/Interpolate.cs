// Stand-in for the Unify wiki's Interpolate (easing functions, Bezier and Catmull-Rom paths): computed for real.
using System;
using System.Collections.Generic;
using UnityEngine;

public class Interpolate
{
	public enum EaseType
	{
		Linear, EaseInQuad, EaseOutQuad, EaseInOutQuad, EaseInCubic, EaseOutCubic, EaseInOutCubic,
		EaseInQuart, EaseOutQuart, EaseInOutQuart, EaseInQuint, EaseOutQuint, EaseInOutQuint,
		EaseInSine, EaseOutSine, EaseInOutSine, EaseInExpo, EaseOutExpo, EaseInOutExpo,
		EaseInCirc, EaseOutCirc, EaseInOutCirc
	}

	public delegate float Function(float start, float distance, float elapsedTime, float duration);

	public static Function Ease(EaseType type)
	{
		Func<float, float> curve = type == EaseType.Linear ? p => p : Curve(type);
		return (s, d, t, dur) => s + d * curve(t > dur ? 1f : t / dur);
	}

	static Func<float, float> Curve(EaseType type)
	{
		int kind = ((int)type - 1) / 3, shape = ((int)type - 1) % 3;
		Func<float, float> ein = kind switch
		{
			0 => p => p * p,
			1 => p => p * p * p,
			2 => p => p * p * p * p,
			3 => p => p * p * p * p * p,
			4 => p => 1f - MathF.Cos(p * MathF.PI / 2f),
			5 => p => MathF.Pow(2f, 10f * (p - 1f)),
			_ => p => 1f - MathF.Sqrt(1f - p * p),
		};
		if (shape == 0) return ein;
		if (shape == 1) return p => 1f - ein(1f - p);
		return p => p < 0.5f ? ein(2f * p) / 2f : 1f - ein(2f - 2f * p) / 2f;
	}

	public static IEnumerable<Vector3> NewBezier(Function ease, Transform[] nodes, int slices)
	{
		if (nodes.Length < 2) yield break;
		Vector3[] points = new Vector3[nodes.Length];
		for (int step = 0; step <= slices + 1; step++)
		{
			for (int i = 0; i < nodes.Length; i++) points[i] = nodes[i].position;
			for (int j = points.Length - 1; j > 0; j--)
				for (int i = 0; i < j; i++)
				{
					Vector3 a = points[i], b = points[i + 1];
					points[i] = new Vector3(ease(a.x, b.x - a.x, step, slices + 1), ease(a.y, b.y - a.y, step, slices + 1), ease(a.z, b.z - a.z, step, slices + 1));
				}
			yield return points[0];
		}
	}

	// With loop the original never ends; here a loop goes once round and closes on the first node.
	public static IEnumerable<Vector3> NewCatmullRom(Transform[] nodes, int slices, bool loop)
	{
		if (nodes.Length < 2) yield break;
		yield return nodes[0].position;
		int last = nodes.Length - 1, steps = slices + 1;
		for (int cur = 0; cur < (loop ? last + 1 : last); cur++)
		{
			int prev = cur == 0 ? (loop ? last : cur) : cur - 1;
			int end = cur == last ? 0 : cur + 1;
			int next = end == last ? (loop ? 0 : end) : end + 1;
			Vector3 p0 = nodes[prev].position, p1 = nodes[cur].position, p2 = nodes[end].position, p3 = nodes[next].position;
			for (int step = 1; step <= steps; step++)
			{
				float t = (float)step / steps, t2 = t * t, t3 = t2 * t;
				yield return p0 * (-0.5f * t3 + t2 - 0.5f * t) + p1 * (1.5f * t3 - 2.5f * t2 + 1f)
					+ p2 * (-1.5f * t3 + 2f * t2 + 0.5f * t) + p3 * (0.5f * t3 - 0.5f * t2);
			}
		}
	}
}
