/*
 * Turns a six-digit hex string such as "FF8000" into an opaque Color by reading each pair in base
 * 16 and dividing by 255, so FF gives 1 and 80 about 0.50.
 */
using System;
using UnityEngine;

public static class ColorTools
{
    /// <summary>
    /// 十六进制颜色转Color, 格式 "RRGGBB", 不透明
    /// </summary>
    public static Color HexToColor(string hex)
    {
        // A leading "#" is not skipped; it makes Convert throw, and text shorter than six
        // characters makes Substring throw.
        float r = Convert.ToInt32(hex.Substring(0, 2), 16) / 255f;
        float g = Convert.ToInt32(hex.Substring(2, 2), 16) / 255f;
        float b = Convert.ToInt32(hex.Substring(4, 2), 16) / 255f;
        return new Color(r, g, b, 1f);
    }
}
