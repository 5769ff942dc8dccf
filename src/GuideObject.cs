/*
 * Base for a scene object that drives one tutorial group. On Awake it looks up its group and the
 * shared progress record in GuideManager and registers itself. The Move methods change the
 * record's step id, save it, and call DoAction so subclasses react; when the group ends, they hand
 * off to the group named by NextKey. While a tutorial dialog is attached, the listed elements are
 * lifted onto their own sorting canvas, and they are restored when it detaches.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public abstract class GuideObject : MonoBehaviour, IGuideObject
{
    [HideInInspector]
    public GuideGroupVO GroupVo;
    /// <summary>
    /// This is the same instance as the manager's record, so changing StepId here changes what
    /// SaveGuideRecord writes.
    /// </summary>
    protected GuideRecord guideRecord;

    protected DialogBase dialog;
    protected List<GameObject> elements = new List<GameObject>();

    public abstract string GroupKey { get; }

    protected virtual void Awake()
    {
        // Requires GuideManager.Init to have run first, so there is a group asset and a record to
        // read.
        GroupVo = GuideManager.GetGroup(GroupKey);
        guideRecord = GuideManager.GetGuideRecord(GroupKey);
        GuideManager.Register(GroupKey, this);
    }

    protected virtual void OnDestroy()
    {

    }

    public virtual bool TryTriggerSelf()
    {
        // The base version only runs DoAction and reports not triggered, so
        // GuideManager.TriggerGuide keeps looking.
        DoAction();
        return false;
    }

    /// <summary>
    /// Advances the following group by one step, but only if it has not gone past step id 0.
    /// </summary>
    private void TriggerNext()
    {
        GuideObject obj = GuideManager.Get(GroupVo.NextKey);
        // A registered next object advances through its own MoveNext, which also runs its
        // DoAction.
        if (null != obj)
        {
            if (obj.guideRecord.StepId <= 0)
            {
                if (!obj.IsCompleted())
                    obj.MoveNext();
            }
        }
        else
        {
            if (!string.IsNullOrEmpty(GroupVo.NextKey))
            {
                // With no registered object, the stored record is advanced and saved directly.
                // Example: a record at 0, in a group whose next step id is 1, is saved as 1
                // without any action running.
                var rec = GuideManager.GetGuideRecord(GroupVo.NextKey);
                if (null != rec)
                {
                    var group = GuideManager.GetGroup(GroupVo.NextKey);
                    if (rec.StepId <= 0)
                    {
                        if (rec.StepId < group.EndStepId)
                        {
                            rec.StepId = group.GetNextStep(rec.StepId).Id;
                            GuideManager.SaveGuideRecord(GroupVo.NextKey, rec, true);
                        }
                    }
                }
            }
        }
    }

    protected bool IsCompleted()
    {
        return guideRecord.StepId >= GroupVo.EndStepId;
    }

    protected void MoveToEnd()
    {
        if (!IsCompleted())
        {
            // Jumps straight to the end step without calling DoAction.
            guideRecord.StepId = GroupVo.EndStepId;
            GuideManager.SaveGuideRecord(GroupKey, guideRecord);

            if (GroupVo.HasNext())
                TriggerNext();
        }
    }

    protected void MoveNext()
    {
        if (!IsCompleted())
        {
            // GetNextStep clamps at the last step, so repeated calls stop there.
            var step = GroupVo.GetNextStep(guideRecord.StepId);
            guideRecord.StepId = step.Id;
            // The record is saved before DoAction, so overrides see the new step id.
            GuideManager.SaveGuideRecord(GroupKey, guideRecord);
            DoAction();

            // Hand-off happens only when the new step is flagged IsEnd.
            if (step.IsEnd && GroupVo.HasNext())
                TriggerNext();
        }
    }

    protected void MoveToStep(int stepId)
    {
        if (!IsCompleted())
        {
            // The id is used as given, without checking that it belongs to the group.
            guideRecord.StepId = stepId;
            GuideManager.SaveGuideRecord(GroupKey, guideRecord);
            DoAction();

            if (GroupVo.GetStep(guideRecord.StepId).IsEnd && GroupVo.HasNext())
                TriggerNext();
        }
    }

    protected virtual void DoAction()
    {
        // The field is cleared before OnClose, so a DoAction reached again during closing finds no
        // dialog to close.
        var dia = dialog;
        dialog = null;
        if(null != dia)
        {
            dia.OnClose();
        }
    }

    public void Show(Vector3 maskPosition, float maskScaleValue = 3f, string from = null)
    {
        // The from string becomes the Name of a MessageTracking passed to the dialog.
        Show(maskPosition, null, null, maskScaleValue, new MessageTracking(null, null) { Name = from });
    }

    public void ShowWithTarget(Vector3 maskPosition, Vector3? target, float maskScaleValue = 3f, string from = null)
    {
        Show(maskPosition, target, null, maskScaleValue, new MessageTracking(null, null) { Name = from });
    }

    public void ShowWithHandPosition(Vector3 maskPosition, Vector3? handPosition, float maskScaleValue = 3f, string from = null)
    {
        Show(maskPosition, null, handPosition, maskScaleValue, new MessageTracking(null, null) { Name = from });
    }

    public void Show(Vector3 maskPosition, Vector3? target, Vector3? handPosition, float maskScaleValue = 3f, MessageTracking from = null)
    {
        // The context carries this object to the tutorial dialog.
        var context = new GuideTutorialDialogContext(this, maskPosition, handPosition, target, maskScaleValue, from);
        DialogManager.ShowDialog(DialogType.GuideTutorialDialog, context, DialogShowOption.STACK);
    }

    public void SetElements(params GameObject[] value)
    {
        elements.Clear();
        elements.AddRange(value);
    }

    public void OnAttach(DialogBase value)
    {
        dialog = value;
        // The dialog is kept so the next DoAction can close it.
        AttachAllElements();
    }

    public void OnDetach()
    {
        // Detaching also empties the element list, so SetElements must be called again before the
        // next attach.
        DetachAllElements();
    }

    private void AttachAllElements()
    {
        foreach (var obj in elements)
        {
            if (null != obj)
            {
                AttachElement(obj);
            }
        }
    }

    private void DetachAllElements()
    {
        foreach (var obj in elements)
        {
            if (null != obj)
            {
                DetachElement(obj);
            }
        }

        elements.Clear();
    }

    public static void AttachElement(GameObject target)
    {
        // An existing Canvas is kept as it is. Only a newly added one is set to override sorting
        // on the "UIGuide" layer, so the element draws apart from its parent canvas.
        Canvas canvas = target.GetComponent<Canvas>();
        if (null == canvas)
        {
            canvas = target.AddComponent<Canvas>();
            canvas.overrideSorting = true;
            canvas.sortingLayerName = "UIGuide";
        }

        GraphicRaycaster graphicRaycaster = target.GetComponent<GraphicRaycaster>();
        if (null == graphicRaycaster)
        {
            // The raycaster lets the element receive clicks through its own canvas.
            target.AddComponent<GraphicRaycaster>();
        }
        // Any component with a SetVisible method is told false; objects without one are ignored.
        target.SendMessage("SetVisible", false, SendMessageOptions.DontRequireReceiver);
    }

    public static void DetachElement(GameObject target)
    {
        // The raycaster is removed first because GraphicRaycaster requires a Canvas, and Unity
        // will not remove a component another one depends on.
        GraphicRaycaster graphicRaycaster = target.GetComponent<GraphicRaycaster>();
        if (null != graphicRaycaster)
        {
            DestroyImmediate(graphicRaycaster);
        }

        // Any Canvas is removed, including one the element had before it was attached.
        Canvas canvas = target.GetComponent<Canvas>();
        if (null != canvas)
        {
            DestroyImmediate(canvas);
        }

        target.SendMessage("SetVisible", true, SendMessageOptions.DontRequireReceiver);
    }
}
