/// <summary>
/// Linearly interpolates doubles without clamping t: from 2 to 4 at t 1.5 gives 5.
/// </summary>
public static class NumberExt
{
    public static double LerpDouble(double i, double f, float t)
    {
        return i + (f - i) * t;
    }
}
