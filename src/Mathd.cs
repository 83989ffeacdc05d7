/*
 * Double-precision helpers: linear interpolation between two values, and a wrapper over Math.Pow.
 */
using System;
using UnityEngine;

public class Mathd : MonoBehaviour
{
	public static double Lerp(double start, double target, double t)
	{
		return start * (1 - t) + target * t;
	}

	public static double Pow(double x, double y)
	{
		return Math.Pow(x, y);
	}
}
