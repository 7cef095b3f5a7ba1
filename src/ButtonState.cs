/*
 * Names the states a button can be in: default, pressed and hovered.
 */
using UnityEngine;

public enum ButtonState
{
    ButtonDefault,
    ButtonDown,
    ButtonOver
}
