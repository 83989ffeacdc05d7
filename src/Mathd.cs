using System;
using UnityEngine;

public class Mathd : MonoBehaviour
{
	public static double Lerp(double start, double target, double t)
	{
		double result = start * (1 - t) + target * t;
		return result;
	}

	public static double Pow(double x, double y)
	{
		double result = Math.Pow(x, y);
		return result;
	}
}
