/*
 * Same shape as ProbabilityString: a trigger, a weight from 0.001 to 100, and two sum bounds.
 */
using UnityEngine;

[System.Serializable]
public class PropabilityString
{
    public string trigger = "tr";
    [Range(0.001f, 100.0f)]
    public float propability = 1.0f;
    public float __propabilitySumMin;
    public float __propabilitySumMax;
}
