/*
 * Holds the rotating parents and the per-card target slots for the win effect.
 */
using UnityEngine;
using System.Collections.Generic;


public class CycleEffectController : MonoBehaviour
{
    public List<GameObject> ListCycle;
    public List<GameObject> ListCards;
}
