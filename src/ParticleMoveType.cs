/*
 * Two particle movement styles; LeftUp is first, so it is the default value zero.
 */
using DG.Tweening;
using UnityEngine;

public enum ParticleMoveType
{
    LeftUp, Circle
}
