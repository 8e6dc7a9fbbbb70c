/*
 * Holds the message label and button labels the confirm popup fills in.
 */
using UnityEngine;
using System.Collections.Generic;


public class ConfirmController : MonoBehaviour
{
    public UILabel lblMessage;
    public List<UILabel> ListButtonLabels;
}
