/*
 * Serializable description of one tutorial group: its ordered steps, the step id that counts as
 * finished, and the key of the group that follows it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public struct GuideGroupVO
{
    public string Key;
    public string NextKey;
    public int StepCount;
    public List<GuideStepVO> Steps;
    public int EndStepId;

    public GuideStepVO GetStep(int stepId)
    {
        // List.Find yields the default GuideStepVO when no step has this id.
        return Steps.Find(x => x.Id == stepId);
    }

    public GuideStepVO GetNextStep(int stepId)
    {
        // An unknown id gives index -1, so the first step is returned. The index is capped at
        // StepCount - 1, so the last step returns itself.
        int stepIndex = Steps.FindIndex(x => x.Id == stepId);
        int nextStepIndex = stepIndex + 1;
        if (nextStepIndex >= StepCount)
            nextStepIndex = StepCount - 1;
        return Steps[nextStepIndex];
    }

    public bool HasNext()
    {
        return !string.IsNullOrEmpty(NextKey);
    }
}
