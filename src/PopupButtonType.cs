/*
 * Names the kinds of popup button: confirm, yes and no.
 */
using UnityEngine;

public enum PopupButtonType
{
    CONFIRM,
	YES,
	NO
}
