/*
 * Serializable guide step data, and a contract for objects that attach to a dialog and later
 * detach from it.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;



[Serializable]
public struct GuideStepVO
{
    public int Id;
    public int ResetId;
    public bool IsEnd;
}

public interface IGuideObject
{
    void OnAttach(DialogBase dialog);
    void OnDetach();
}
