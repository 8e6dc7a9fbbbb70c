/*
 * Holds the corner objects the win effect's first mode circles between.
 */
using UnityEngine;
using System.Collections.Generic;


public class SquareEffectController : MonoBehaviour
{
    public List<GameObject> ListCards;
}
