/*
 * Names four colour modes, from full colour through white and gray to hidden.
 */
using UnityEngine;

public enum ColorMode
{
    COLOR,
    WHITE,
    GRAY,
    HIDDEN
}
