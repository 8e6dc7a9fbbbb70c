/*
 * A two-sprite toggle. A click flips the state, swaps which background shows, then runs the stored
 * callback. Init sets the state without running the callback.
 */
using UnityEngine;


public class CheckBoxController : MonoBehaviour
{
    public UISprite Background;
    public UISprite Background2;

    public bool IsChecked { get; set; }
    System.Action ClickAction { get; set; }


    public void Init(bool is_checked, System.Action action)
    {
        SetChecked(is_checked);
        ClickAction = action;
    }

    void OnClick()
    {
        SetChecked(!IsChecked);

        if (ClickAction != null)
        {
            ClickAction();
        }
    }


    public void SetChecked(bool is_checked)
    {
        IsChecked = is_checked;

        Background.gameObject.SetActive(!is_checked);
        Background2.gameObject.SetActive(is_checked);
    }
}
