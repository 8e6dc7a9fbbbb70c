/*
 * Pairs a button title with the callback the confirm popup runs when that button is pressed.
 */
using UnityEngine;

public class ConfirmAction
{
    public ConfirmAction(string title, System.Action action)
    {
        Title = title;
        Action = action;
    }

    public string Title { get; set; }   // tiêu đề action
    public System.Action Action { get; set; }   // action
}
