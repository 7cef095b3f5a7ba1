/*
 * The touch callbacks a touchable object receives: press, release outside, hover, and a completed
 * tap.
 */
using UnityEngine;

public interface ITouchable
{
    void HandleTouchDown();

    void HandleTouchOut();

    void HandleTouchOver();

    void HandleTouchHit();
}
