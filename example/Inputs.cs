// Typed input for the player loop: a KeyCode name (RightArrow, O, Space, ...), a gamepad button
// (pad0.a, pad0.b, pad0.x, pad0.y, pad0.rightShoulder) or a stick (pad1.leftStick=x,y, pad1.rightStick=x,y).
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.Experimental.Input;

public static class Inputs
{
    public static void Hold(string input)
    {
        if (!input.StartsWith("pad"))
        {
            if (!Enum.TryParse(input, out KeyCode key)) throw new FormatException("unknown input: " + input);
            EnginePlayer.keys.Add(key);
            return;
        }
        string[] parts = input.Split('.', '=', ',');
        if (parts.Length < 2 || !int.TryParse(parts[0].Substring(3), out int n)) throw new FormatException("unknown input: " + input);
        Gamepad pad = EnginePlayer.Pad(n);
        switch (parts[1])
        {
            case "a": pad.aButton.isPressed = true; break;
            case "b": pad.bButton.isPressed = true; break;
            case "x": pad.xButton.isPressed = true; break;
            case "y": pad.yButton.isPressed = true; break;
            case "rightShoulder": pad.rightShoulder.isPressed = true; break;
            case "leftStick" when parts.Length == 4: Tilt(pad.leftStick, parts); break;
            case "rightStick" when parts.Length == 4: Tilt(pad.rightStick, parts); break;
            default: throw new FormatException("unknown input: " + input);
        }
    }

    static void Tilt(StickControl stick, string[] parts)
    {
        stick.x.value = float.Parse(parts[2], CultureInfo.InvariantCulture);
        stick.y.value = float.Parse(parts[3], CultureInfo.InvariantCulture);
    }
}
