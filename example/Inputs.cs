// Typed input for the player loop: a KeyCode name (RightArrow, O, Space, ...), a gamepad button
// (pad0.a, pad0.b, pad0.x, pad0.y, pad0.rightShoulder) or a stick (pad1.leftStick=x,y, pad1.rightStick=x,y).
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.Experimental.Input;

public static class Inputs
{
    /// <summary>
    /// Key names go straight to EnginePlayer.keys. Pad inputs are split at '=' and then at '.'. For
    /// example, "pad1.leftStick=0.5,-1" gives pad number 1, control "leftStick" and stick values
    /// 0.5 and -1.
    /// </summary>
    public static void Hold(string input)
    {
        if (!input.StartsWith("pad"))
        {
            // Enum.TryParse is case-sensitive here, so "Space" is held but "space" is rejected.
            if (!Enum.TryParse(input, out KeyCode key)) throw new FormatException("unknown input: " + input);
            EnginePlayer.keys.Add(key);
            return;
        }
        string[] sides = input.Split('=');
        string[] name = sides[0].Split('.');
        // Substring(3) drops "pad", so "pad.a" or "padx.a" fails the int parse and throws.
        if (name.Length != 2 || !int.TryParse(name[0].Substring(3), out int n)) throw new FormatException("unknown input: " + input);
        Gamepad pad = EnginePlayer.Pad(n);
        switch (name[1])
        {
            case "a": pad.aButton.isPressed = true; break;
            case "b": pad.bButton.isPressed = true; break;
            case "x": pad.xButton.isPressed = true; break;
            case "y": pad.yButton.isPressed = true; break;
            case "rightShoulder": pad.rightShoulder.isPressed = true; break;
            // The stick cases need exactly one '='. A bare "pad1.leftStick" falls to default and
            // throws, while a button case ignores anything after '='.
            case "leftStick" when sides.Length == 2: Tilt(pad.leftStick, sides[1].Split(',')); break;
            case "rightStick" when sides.Length == 2: Tilt(pad.rightStick, sides[1].Split(',')); break;
            default: throw new FormatException("unknown input: " + input);
        }
    }

    static void Tilt(StickControl stick, string[] xy)
    {
        if (xy.Length != 2) throw new FormatException("a stick takes x,y");
        // The invariant culture keeps "0.5" readable on machines that use a decimal comma. A bad
        // number throws from float.Parse.
        stick.x.value = float.Parse(xy[0], CultureInfo.InvariantCulture);
        stick.y.value = float.Parse(xy[1], CultureInfo.InvariantCulture);
    }
}
