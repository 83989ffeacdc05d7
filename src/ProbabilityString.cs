/*
 * Serializable entry holding a trigger string, a weight limited to 0.001–100 in the Inspector, and
 * two sum bounds.
 */
using UnityEngine;

[System.Serializable]
public class ProbabilityString
{
   
    public string trigger = "tr";
    [Range(0.001f, 100.0f)]
    public float probability = 1.0f;
    public float __probabilitySumMin;
    public float __probabilitySumMax;
  
}
