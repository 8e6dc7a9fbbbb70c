// Stand-in for the NGUI toolkit's input scripts, for the scene's wiring: UIButton runs the handler
// it was given on a click, UIEventTrigger runs its press and release handlers.
using UnityEngine;

public class UIButton : MonoBehaviour
{
    public System.Action onClick;

    void OnClick()
    {
        if (onClick != null)
        {
            onClick();
        }
    }
}

public class UIEventTrigger : MonoBehaviour
{
    public System.Action onPress;
    public System.Action onRelease;

    void OnPress(bool pressed)
    {
        System.Action handler = pressed ? onPress : onRelease;
        if (handler != null)
        {
            handler();
        }
    }
}
