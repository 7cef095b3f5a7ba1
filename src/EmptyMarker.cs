/*
 * Declares an internal class with no members.
 */
using UnityEngine;

internal class EmptyMarker
{
}
