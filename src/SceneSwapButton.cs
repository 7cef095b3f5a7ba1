/*
 * Loads TargetSceneName when tapped, after the base restores the default look, but only if the
 * name is non-empty and the scene can be loaded.
 */
using UnityEngine;

public class SceneSwapButton : MeshButton
{
    public string TargetSceneName;

    public override void HandleTouchHit()
    {
        base.HandleTouchHit ();
        
        if (TargetSceneName != null && TargetSceneName.Length > 0 &&
            Application.CanStreamedLevelBeLoaded(TargetSceneName))
        {
            Application.LoadLevel(TargetSceneName);
        }

    }
}
