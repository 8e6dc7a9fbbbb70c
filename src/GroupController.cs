/*
 * A component class with no fields or behavior of its own.
 */
using UnityEngine;

public class GroupController : MonoBehaviour
{
}
