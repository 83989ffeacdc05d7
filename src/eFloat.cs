/*
 * Represents a number as fraction times 1000 to the power exponent, so values far beyond float
 * range can be added, multiplied, compared and stored. shape renormalizes after each change and
 * keeps a positive fraction between 1 and 1000 where the exponent allows. Every operator reshapes
 * its by-value copies before and after working on them. save and load persist the two parts under
 * separate SecurePlayerPrefs keys.
 */
using UnityEngine;

public struct eFloat
{
    public float fraction;
    public int exponent;

    public eFloat(float fraction, int exponent)
    {
        this.fraction = fraction;
        this.exponent = exponent;
    }

    /// <summary>
    /// E.g. 2,500,000 is divided twice to 2.5 with exponent 2. Zero or negative input is scaled on
    /// its magnitude and the sign is restored at the end; a near-zero magnitude gets exponent 0.
    /// </summary>
    public eFloat(double _doubleNumber)
    {
        exponent = 0;
        if (_doubleNumber > 0)
        {
            while (_doubleNumber > 1000)
            {
                _doubleNumber /= 1000;
                exponent++;
            }
            while (_doubleNumber < 1)
            {
                _doubleNumber *= 1000;
                exponent--;
            }

            fraction = (float)_doubleNumber;
        }
        else
        {
            _doubleNumber = -_doubleNumber;
            while (_doubleNumber > 1000)
            {
                _doubleNumber /= 1000;
                exponent++;
            }

            if (!Mathf.Approximately((float)_doubleNumber, 0f))
            {
                while (_doubleNumber < 1)
                {
                    _doubleNumber *= 1000;
                    exponent--;
                }
            }
            else
            {
                exponent = 0;
            }

            fraction = -(float)_doubleNumber;
        }
    }

    public eFloat(float _floatNumber)
    {
        exponent = 0;
        fraction = _floatNumber;
        shape();
    }

    public void set(float _floatNumber)
    {
        exponent = 0;
        fraction = _floatNumber;
        shape();
    }

    public static eFloat zero()
    {
        return new eFloat(0f);
    }

    public void pow(int p)
    {
        // Mathf.Pow on a fraction of up to 1000 stays within float range only up to power 10
        // (1000^10 = 1e30), so larger powers are built from steps of 10 with shape in between.
        int MaxExponent = 10;

        shape();

        if (p > MaxExponent)
        {
            // p = 10 * quotient + mod. E.g. p = 23 computes x^10, raises that to 2 for x^20, then
            // multiplies by the saved x^3.
            int mod = p % MaxExponent;
            int quotient = p / MaxExponent;

            float tFrac = fraction;
            int tExp = exponent;

            fraction = Mathf.Pow(fraction, MaxExponent);

            exponent = exponent * MaxExponent;
            shape();

            if (quotient >= MaxExponent)
            {
                pow(quotient);
            }
            else
            {
                fraction = Mathf.Pow(fraction, quotient);
                exponent = exponent * quotient;
                shape();
            }

            tFrac = Mathf.Pow(tFrac, mod);
            fraction *= tFrac;
            exponent += tExp * mod;
            shape();
        }
        else
        {
            // E.g. 2 e1 cubed gives fraction 8 and exponent 3.
            fraction = Mathf.Pow(fraction, p);
            exponent = exponent * p;
            shape();
        }
    }

    public void shape()
    {
        if (fraction > 0)
        {
            // The infinity check stops the loop from dividing an overflowed fraction forever.
            while (fraction > 1000f && !float.IsInfinity(fraction))
            {
                fraction /= 1000f;
                exponent++;
            }
            while (fraction < 1f && exponent > 0)
            {
                fraction *= 1000f;
                exponent--;
            }

            // Only one step is undone: exponent -1 with fraction 500 becomes 0.5 with exponent 0.
            if (exponent < 0)
            {
                fraction /= 1000f;
                exponent++;
            }
        }
        else
        {
            fraction = -fraction;
            while (fraction > 1000f && !float.IsInfinity(fraction))
            {
                fraction /= 1000f;
                exponent++;
            }

            // A near-zero magnitude gets exponent 0 and skips the scaling loop, since multiplying
            // zero would never reach 1.
            if (!Mathf.Approximately(fraction, 0f))
            {
                while (fraction < 1f)
                {
                    fraction *= 1000f;
                    exponent--;
                }
            }
            else
            {
                exponent = 0;
            }

            // As in the positive branch, an exponent of exactly -1 is folded back. E.g. -0.5
            // becomes 500 with exponent -1 in the loop above and returns to -0.5 with exponent 0
            // here.
            if (exponent == -1)
            {
                fraction /= 1000;
                exponent++;
            }

            fraction = -fraction;
        }
    }

    public void save(string key)
    {
        SecurePlayerPrefs.SetInt(key + ".exp", exponent);
        SecurePlayerPrefs.SetFloat(key + ".frc", fraction);
    }

    public void load(string key)
    {
        exponent = SecurePlayerPrefs.GetInt(key + ".exp");
        fraction = SecurePlayerPrefs.GetFloat(key + ".frc");
        shape();
    }

    /// <summary>
    /// Zeros the value and writes zeros under both keys rather than removing them.
    /// </summary>
    public void delete(string key)
    {
        exponent = 0;
        fraction = 0f;
        SecurePlayerPrefs.SetInt(key + ".exp", exponent);
        SecurePlayerPrefs.SetFloat(key + ".frc", fraction);
    }

    /// <summary>
    /// Picks the larger by exponent first, then by fraction. + uses it to return one operand
    /// outright when the exponents differ by more than 3.
    /// </summary>
    private static eFloat bigger(eFloat c1, eFloat c2)
    {
        c1.shape();
        c2.shape();

        if (c1.exponent > c2.exponent)
        {
            return c1;
        }
        else
        {
            if (c1.exponent < c2.exponent)
            {
                return c2;
            }
        }

        if (c1.fraction > c2.fraction)
        {
            return c1;
        }

        return c2;
    }

    /// <summary>
    /// Moves to the given exponent while keeping the value; shifting up divides the fraction and
    /// can lose float precision.
    /// </summary>
    public void shiftToExponent(int exp)
    {
        if (exponent > exp)
        {
            while (exponent > exp)
            {
                fraction *= 1000f;
                exponent--;
            }
        }
        else if (exponent < exp)
        {
            while (exponent < exp)
            {
                fraction /= 1000f;
                exponent++;
            }
        }
    }

    /// <summary>
    /// c1 and c2 are copies, so reshaping them here leaves the caller's values unchanged.
    /// </summary>
    public static eFloat operator +(eFloat c1, eFloat c2)
    {
        c1.shape();
        c2.shape();

        int diff = c1.exponent - c2.exponent;

        if (diff == 0)
        {
            c1.fraction += c2.fraction;
            c1.shape();

            return c1;
        }

        if (Mathf.Abs(diff) > 3)
        {
            return bigger(c1, c2);
        }

        // c1 is moved to c2's exponent before adding. E.g. 5 e1 plus 2 e0 becomes 5000 + 2 = 5002
        // at exponent 0, which shape turns into 5.002 e1.
        int exp = c2.exponent;

        c1.shiftToExponent(exp);

        c1.fraction += c2.fraction;

        c1.shape();
        return c1;
    }

    public static eFloat operator *(eFloat c1, double c2)
    {
        double d = c1.fraction;

        d *= c2;

        c1.fraction = (float)d;
        c1.shape();
        return c1;
    }

    public static eFloat operator *(double c2, eFloat c1)
    {
        return c1 * c2;
    }

    public static eFloat operator *(eFloat c1, float c2)
    {
        c1.fraction *= c2;
        c1.shape();
        return c1;
    }

    public static eFloat operator *(float c2, eFloat c1)
    {
        return c1 * c2;
    }

    public static eFloat operator *(eFloat c1, int c2)
    {
        return c1 * (float)c2;
    }

    public static eFloat operator *(int c2, eFloat c1)
    {
        return c1 * c2;
    }

    public static bool operator >(eFloat c1, eFloat c2)
    {
        c1.shape();
        c2.shape();

        // With different signs the fractions alone decide. With the same sign, a larger exponent
        // means a larger magnitude, which is greater only for positive values.
        if ((c1.fraction < 0) != (c2.fraction < 0))
        {
            return c1.fraction > c2.fraction;
        }

        if (c1.exponent > c2.exponent)
        {
            return c1.fraction > 0;
        }

        if (c1.exponent < c2.exponent)
        {
            return c1.fraction < 0;
        }

        if (c1.fraction > c2.fraction)
        {
            return true;
        }

        return false;
    }

    public static bool operator <(eFloat c1, eFloat c2)
    {
        return c2 > c1;
    }

    public static eFloat operator -(eFloat c1, eFloat c2)
    {
        c2.fraction = -c2.fraction;

        return c1 + c2;
    }

    public static eFloat operator *(eFloat c1, eFloat c2)
    {
        // Exponents add and fractions multiply, e.g. 2 e1 times 3 e2 gives 6 e3.
        c1.exponent += c2.exponent;
        c1.fraction *= c2.fraction;
        c1.shape();

        return c1;
    }

    public static eFloat operator /(eFloat c1, eFloat c2)
    {
        c1.exponent -= c2.exponent;
        c1.fraction /= c2.fraction;
        c1.shape();

        return c1;
    }

    public static explicit operator eFloat(float f)
    {
        return new eFloat(f);
    }

    public static explicit operator float(eFloat c)
    {
        float d = c.fraction;

        // Scales by 1000 per exponent step, e.g. 2.5 e2 becomes 2,500,000. Float overflows to
        // infinity for large exponents, so the double conversion covers a wider range.
        while (c.exponent > 0)
        {
            d *= 1000;
            c.exponent--;

            if (c.exponent == 0)
            {
                return d;
            }
        }

        while (c.exponent < 0)
        {
            d /= 1000;
            c.exponent++;

            if (c.exponent == 0)
            {
                return d;
            }
        }

        return d;
    }

    public static explicit operator double(eFloat c)
    {
        double d = c.fraction;

        while (c.exponent > 0)
        {
            d *= 1000;
            c.exponent--;

            if (c.exponent == 0)
            {
                return d;
            }
        }

        while (c.exponent < 0)
        {
            d /= 1000;
            c.exponent++;

            if (c.exponent == 0)
            {
                return d;
            }
        }

        return d;
    }

    public override string ToString()
    {
        // Shows one decimal only, e.g. '2.5 e2'.
        return fraction.ToString("0.0") + " e" + exponent.ToString();
    }
}
