/*
 * Base button with empty handlers for touch down, out, over and hit, plus virtual Start and Update
 * so subclasses can take over those Unity messages; ShowDownState lets subclasses preview a state
 * in the editor.
 */
using UnityEngine;

[ExecuteInEditMode()]
public class SimpleButton : MonoBehaviour, ITouchable
{
    public ButtonState ShowDownState;
    
    public virtual void Start()
    {

    }
    
    public virtual void Update()
    {
        
    }
    
    public virtual void HandleTouchDown()
    {
        
    }
    
    public virtual void HandleTouchOut()
    {
        
    }
    
    public virtual void HandleTouchOver()
    {
        
    }
    
    public virtual void HandleTouchHit()
    {
        
    }
    
}
