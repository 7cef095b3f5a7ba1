/*
 * Names the two fade directions, in and out.
 */
using UnityEngine;

internal enum FadeMode
{
    FadeIn,
    FadeOut
}
