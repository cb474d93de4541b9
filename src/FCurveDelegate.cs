/*
 * Declares a delegate type mapping a float parameter t to a float result.
 */
using UnityEngine;
using UnityEngine.UI;

public delegate float FCurveDelegate(float t);
