/*
 * Central registry for the tutorial. Init loads the group asset and each group's saved progress,
 * GuideObjects register themselves by group key, and each save recomputes whether every group has
 * reached its end step. Init must run before any GuideObject's Awake, which reads groups and
 * records from here. Records stay in memory, while Clear only drops the registered objects.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public static class GuideManager
{
    private static GuideListVO guideListVO;
    private static Dictionary<string, GuideObject> guideDict = new Dictionary<string, GuideObject>();
    /// <summary>
    /// Holds the same GuideRecord instances that GuideObjects edit, keyed by group.
    /// </summary>
    private static Dictionary<string, GuideRecord> allGuideRecords = new Dictionary<string, GuideRecord>();

    public static bool IsAllGuidesCompleted { get; private set; }
    public static bool IsInGuideBoost = false;

    public static void Init()
    {
        if (UserStrategy.IsFirstLaunch())
        {
            IsAllGuidesCompleted = false;
        }
        else
        {
            // A non-first launch with no stored flag is treated as having finished every guide.
            if (CPlayerPrefs.HasKey("all_guides_completed_v10"))
                IsAllGuidesCompleted = CPlayerPrefs.GetBool("all_guides_completed_v10", false);
            else
                IsAllGuidesCompleted = true;
        }

        guideListVO = Resources.Load<GuideListVO>("Guide/Guide");

        foreach (GuideGroupVO guideGroupVO in guideListVO.Groups)
        {
            var guideRecord = LoadGuideRecord(guideGroupVO.Key);
            // When everything is finished, each record is forced to its end step, whatever was
            // saved.
            if (IsAllGuidesCompleted)
            {
                guideRecord.StepId = guideGroupVO.EndStepId;
            }
            allGuideRecords[guideGroupVO.Key] = guideRecord;
        }

        // Recomputes the flag from the loaded records without dispatching the event.
        CheckAllGuidesCompleted(false);
    }

    private static void CheckAllGuidesCompleted(bool broadcast = true)
    {
        // All returns true on an empty dictionary, so with no groups the guide counts as
        // completed.
        bool completed = allGuideRecords.All(x =>
        {
            var groupVo = GetGroup(x.Value.GroupKey);
            return x.Value.StepId >= groupVo.EndStepId;
        });

        IsAllGuidesCompleted = completed;
        // The flag is stored on every check so the next Init can read it.
        CPlayerPrefs.SetBool("all_guides_completed_v10", IsAllGuidesCompleted);
        if (broadcast)
        {
            Reg.EventDispatcher.DispatchEvent(AppEventType.AllGuidesCompleted, IsAllGuidesCompleted);
        }
    }

    public static void Register(string groupKey, GuideObject guideObject)
    {
        guideDict[groupKey] = guideObject;
    }

    public static GuideObject Get(string groupKey)
    {
        if(!guideDict.ContainsKey(groupKey))
            return null;
        return guideDict[groupKey];
    }

    public static void Clear()
    {
        guideDict.Clear();
    }

    public static void TriggerGuide()
    {
        // Offers the trigger to registered objects in dictionary order and stops at the first that
        // returns true. The base TryTriggerSelf returns false, so base objects never stop the
        // loop.
        foreach (var pair in guideDict)
        {
            if(null != pair.Value && pair.Value.TryTriggerSelf())
                break;
        }
    }

    public static GuideGroupVO GetGroup(string groupKey)
    {
        // An unknown key yields a default struct with null Steps and EndStepId 0.
        return guideListVO.Groups.Find(x => x.Key == groupKey);
    }

    public static GuideRecord GetGuideRecord(string groupKey)
    {
        if (!allGuideRecords.ContainsKey(groupKey))
            return null;

        return allGuideRecords[groupKey];
    }

    private static GuideRecord LoadGuideRecord(string groupKey)
    {
        // Saved progress is stored as JSON under "guide_" plus the group key.
        string jsonData = CPlayerPrefs.GetString("guide_" + groupKey, null);

        var record = JsonUtility.FromJson<GuideRecord>(jsonData);
        var groupVo = GetGroup(groupKey);

        // With no saved record, the group starts at its first step's id.
        if (null == record)
        {
            record = new GuideRecord
            {
                GroupKey = groupKey,
                StepId = groupVo.Steps[0].Id,
            };
        }
        else
        {
            // A resumed record restarts at its step's ResetId, capped at EndStepId. Example: saved
            // step 3 with ResetId 2 resumes at 2; ResetId 9 with EndStepId 5 resumes at 5.
            var currentStep = groupVo.GetStep(record.StepId);
            if (currentStep.ResetId > groupVo.EndStepId)
            {
                record.StepId = groupVo.EndStepId;
            }
            else
            {
                record.StepId = currentStep.ResetId;
            }
        }

        return record;
    }

    public static void SaveGuideRecord(string groupKey, GuideRecord record, bool autoSave = true)
    {
        var jsonData = JsonUtility.ToJson(record);
        CPlayerPrefs.SetString("guide_" + groupKey, jsonData);
        // Every save re-evaluates completion and dispatches AllGuidesCompleted with the result.
        CheckAllGuidesCompleted();

        if (autoSave)
        {
            CPlayerPrefs.Save();
        }
    }
}
