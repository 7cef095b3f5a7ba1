using UnityEngine;

/// <summary>
/// Reads the first touch each frame, casts it into the scene and hands it to the ITouchable it
/// hits: down on press, over or out while the finger moves, hit or out on release.
/// </summary>
public class InputTouchManager : MonoBehaviour
{
    public TouchPhase phase = TouchPhase.Canceled;

    private RaycastHit mHitInfo;
    private ITouchable mPressedObject;

    void Update()
    {
        // With no finger down the phase is never Began, so nothing reads a press twice.
        if (Input.touchCount <= 0)
        {
            phase = TouchPhase.Canceled;
            return;
        }

        Touch touch = Input.GetTouch(0);
        phase = touch.phase;

        ITouchable touched = null;
        if (Physics.Raycast(Camera.main.ScreenPointToRay(touch.position), out mHitInfo))
        {
            touched = (ITouchable) mHitInfo.transform.GetComponent(typeof(ITouchable));
        }

        switch (phase)
        {
        case TouchPhase.Began:
            mPressedObject = touched;
            if (mPressedObject != null) mPressedObject.HandleTouchDown();
            break;

        case TouchPhase.Moved:
            if (mPressedObject == null) break;
            if (touched == mPressedObject) mPressedObject.HandleTouchOver();
            else mPressedObject.HandleTouchOut();
            break;

        case TouchPhase.Ended:
            if (mPressedObject == null) break;
            // A release counts as a hit only over the object that was pressed.
            if (touched == mPressedObject) mPressedObject.HandleTouchHit();
            else mPressedObject.HandleTouchOut();
            mPressedObject = null;
            break;
        }
    }

    public RaycastHit HitInfo()
    {
        return mHitInfo;
    }
}
