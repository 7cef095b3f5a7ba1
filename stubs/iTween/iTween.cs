// iTween replacement (not iTween, which no registry serves): the calls that the game makes, written
// for this project. MoveTo puts a component on the target that moves it evenly over the time.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
    /// <summary>The records of the running tweens.</summary>
    public static List<Hashtable> tweens = new List<Hashtable>();

    private Hashtable mRecord;
    private Vector3 mFrom;
    private Vector3 mTo;
    private bool mIsLocal;
    private float mDuration;
    private float mElapsed;
    private bool mIsPaused;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            hash[args[i]] = args[i + 1];
        }
        return hash;
    }

    /// <summary>A new move on an object that is still moving replaces that move.</summary>
    public static void MoveTo(GameObject target, Hashtable args)
    {
        iTween tween = target.GetComponent<iTween>() ?? target.AddComponent<iTween>();
        tweens.Remove(tween.mRecord);

        tween.mRecord = args;
        tween.mIsLocal = args.ContainsKey("islocal") && (bool) args["islocal"];
        tween.mFrom = tween.mIsLocal ? target.transform.localPosition : target.transform.position;
        tween.mTo = (Vector3) args["position"];
        // A missing "time" fails at this cast, while iTween itself falls back to one second.
        tween.mDuration = (float) args["time"];
        tween.mElapsed = 0f;
        tween.mIsPaused = false;
        args["target"] = target;
        tweens.Add(args);
    }

    public static void Pause()
    {
        SetPaused(true);
    }

    public static void Resume()
    {
        SetPaused(false);
    }

    public static void Stop(GameObject target)
    {
        iTween tween = target.GetComponent<iTween>();
        if (tween != null)
        {
            tweens.Remove(tween.mRecord);
            // Only the record is dropped and the component stays, whereas iTween's Stop destroys
            // the tween components on the target.
            tween.mRecord = null;
        }
    }

    private static void SetPaused(bool paused)
    {
        foreach (Hashtable record in tweens)
        {
            ((GameObject) record["target"]).GetComponent<iTween>().mIsPaused = paused;
        }
    }

    private void Update()
    {
        if (mRecord == null || mIsPaused)
        {
            return;
        }

        mElapsed += Time.deltaTime;
        float progress = mDuration > 0f ? mElapsed / mDuration : 1f;
        // The move is linear, whereas iTween's MoveTo eases by default (easeOutExpo).
        Vector3 position = Vector3.Lerp(mFrom, mTo, progress);
        if (mIsLocal)
        {
            transform.localPosition = position;
        }
        else
        {
            transform.position = position;
        }

        if (progress >= 1f)
        {
            string on_complete = (string) mRecord["oncomplete"];
            tweens.Remove(mRecord);
            mRecord = null;
            if (on_complete != null)
            {
                gameObject.SendMessage(on_complete);
            }
        }
    }

    private void OnDestroy()
    {
        tweens.Remove(mRecord);
    }
}
