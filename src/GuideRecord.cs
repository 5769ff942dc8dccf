/*
 * Saved progress of one tutorial group, stored as JSON by GuideManager.
 */
using UnityEngine;

[System.Serializable]
public class GuideRecord
{
    public string GroupKey;
    public int StepId;
}
