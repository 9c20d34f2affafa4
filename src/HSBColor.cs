/*
 * Converts an RGB Color to hue, saturation and brightness and keeps its alpha. A grey gives hue 0,
 * and black also gives saturation 0.
 */
using UnityEngine;

/// <summary>
/// A colour as hue, saturation and brightness, each from 0 to 1, with its alpha.
/// </summary>
public struct HSBColor
{
    public float h;
    public float s;
    public float b;
    public float a;

    public HSBColor(Color color)
    {
        float max = Mathf.Max(color.r, Mathf.Max(color.g, color.b));
        float min = Mathf.Min(color.r, Mathf.Min(color.g, color.b));
        float delta = max - min;

        h = 0;
        if (delta > 0)
        {
            // The largest channel picks a sector: red is centred on 0, green on 2 and blue on 4,
            // before dividing by 6. For (1, 0, 0.5), red is largest, h is -0.5/6 = -0.083, which
            // wraps to 0.917.
            if (max == color.r)
                h = (color.g - color.b) / delta;
            else if (max == color.g)
                h = (color.b - color.r) / delta + 2;
            else
                h = (color.r - color.g) / delta + 4;

            h /= 6;
            if (h < 0)
                h += 1;
        }

        s = max > 0 ? delta / max : 0;
        b = max;
        a = color.a;
    }
}
