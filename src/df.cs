/*
 * Formats large doubles as a short number plus a unit suffix. It divides by 1000 until the value
 * is at most 999 and takes units[exponent - 1] as the suffix, or 'e' plus the exponent when units
 * is null or too short.
 */
using UnityEngine;

/// <summary>Class which shorts very big double numbers to displayable strings.
/// </summary>
public class df : MonoBehaviour
{
    public static df instance;

    public string[] units;
    public double divider = 1000;

    private void Awake()
    {
        instance = this;
    }

    private void OnDestroy()
    {
    }

    public string toString(double nr)
    {
        int exponent = 0;
        string ending = string.Empty;

        while (nr > 999)
        {
            nr /= 1000;
            exponent++;
        }

        bool exponentCalled = false;

        if (exponent > 0)
        {
            if (units != null)
            {
                if (exponent > 0 && exponent <= units.Length)
                {
                    ending = units[exponent - 1];
                }
                else
                {
                    exponentCalled = true;
                }
            }
            else
            {
                exponentCalled = true;
            }
        }

        if (exponentCalled)
        {
            ending = "e" + exponent.ToString();
        }

        string numberText = string.Empty;

        // The 9.995 and 99.95 limits switch format where rounding would add a digit. E.g. 1234567
        // becomes 1.234567 with exponent 2 and prints as '1.23 ' plus units[1].
        if (nr < 9.995)
        {
            numberText = nr.ToString("0.00");
        }
        else if (nr < 99.95)
        {
            numberText = nr.ToString("0.0");
        }
        else
        {
            numberText = nr.ToString("0");
        }

        return numberText + " " + ending;
    }
}
