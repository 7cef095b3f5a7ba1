/*
 * Forwards a tap to the parent popup: NO cancels, while YES, CONFIRM and any other type confirm;
 * with no PopupParent set, the tap only runs the base handler.
 */
using UnityEngine;

public class PopupButton : SimpleButton
{
    public PopupButtonType MyButtonType;
    public PopupScript PopupParent;
    
    public override void HandleTouchHit()
    {
        base.HandleTouchHit ();
        
        if (PopupParent != null)
        {
            switch (MyButtonType)
            {
            case PopupButtonType.YES:
                PopupParent.PopupConfirm();
                break;
                
            case PopupButtonType.NO:
                PopupParent.PopupCancel();
                break;
                
            case PopupButtonType.CONFIRM:
            default:
                PopupParent.PopupConfirm();
                break;
            }
        }
    }
}
