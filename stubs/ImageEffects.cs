// Stand-ins for the two camera image effects from outside packages that GameController turns on at
// the game's end. There is no renderer here: they hold nothing but the behaviour's `enabled`.
using UnityEngine;

public class FrostEffect : MonoBehaviour { }

public class Distortion : MonoBehaviour { }
