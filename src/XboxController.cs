using UnityEngine;
using UnityEngine.Experimental.Input;

/// <summary>
/// Singleton that hands out the connected gamepads by slot; a slot with no gamepad gives null, which
/// the heroes and the start menu read as "use the keyboard".
/// </summary>
public class XboxController : MonoBehaviour
{
    public static XboxController instance;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Slot 0 is the first connected gamepad, slot 1 the second.
    /// </summary>
    public Gamepad GetGamepad(int id)
    {
        if (id >= 0 && id < Gamepad.all.Count)
        {
            return Gamepad.all[id];
        }
        return null;
    }
}
