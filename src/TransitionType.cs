/*
 * Transition styles for animations; None is first, so it is the default value zero.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public enum TransitionType
{
    None,
    Flash,
    Blind,
}
