/*
 * The escape's tools and items, from Configs/ObjectList (loaded on first use). A tool is in use
 * from its unlock level until the next tool's; an item is collected once its unlock level is
 * passed. Each passed level digs the tunnel by the speed of the tool in use at that level.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class ObjectManager
{
    private static ObjectListVO objectListVO;

    private static ObjectListVO ObjectListVO
    {
        get
        {
            if (objectListVO == null)
            {
                objectListVO = Resources.Load<ObjectListVO>("Configs/ObjectList");
            }
            return objectListVO;
        }
    }

    private static IEnumerable<ICollectable> Collectables
    {
        get { return ObjectListVO.Tools.Concat<ICollectable>(ObjectListVO.Items); }
    }

    public static float TotalTunnelLength
    {
        get { return ObjectListVO.TotalTunnelLength; }
    }

    public static float CurrentTunnelLength
    {
        get
        {
            float length = 0;
            for (int level = 1; level <= GameData.MaxPassedLevel; level++)
            {
                var toolVo = GetToolVoById(GetToolId(level));
                if (toolVo != null)
                {
                    length += toolVo.Speed;
                }
            }
            return Mathf.Min(length, TotalTunnelLength);
        }
    }

    /// <summary>
    /// Items whose unlock level has been passed.
    /// </summary>
    public static List<ItemVO> CurrentItems
    {
        get { return ObjectListVO.Items.FindAll(x => x.UnlockLevel <= GameData.MaxPassedLevel); }
    }

    /// <summary>
    /// The id of the tool with the highest unlock level not above the given level, or -1 before
    /// the first tool.
    /// </summary>
    public static int GetToolId(int level)
    {
        ToolVO current = null;
        foreach (var toolVo in ObjectListVO.Tools)
        {
            if (toolVo.UnlockLevel <= level && (current == null || toolVo.UnlockLevel > current.UnlockLevel))
            {
                current = toolVo;
            }
        }
        return current != null ? current.Id : -1;
    }

    public static ToolVO GetToolVoById(int id)
    {
        return ObjectListVO.Tools.Find(x => x.Id == id);
    }

    public static ItemVO GetItemVoById(int id)
    {
        return ObjectListVO.Items.Find(x => x.Id == id);
    }

    /// <summary>
    /// The first tool unlocked at or after the given level, or null when none is left.
    /// </summary>
    public static ToolVO GetNextUnlockTool(int level)
    {
        ToolVO next = null;
        foreach (var toolVo in ObjectListVO.Tools)
        {
            if (toolVo.UnlockLevel >= level && (next == null || toolVo.UnlockLevel < next.UnlockLevel))
            {
                next = toolVo;
            }
        }
        return next;
    }

    public static bool IsUnlockingObjectAtLevel(int level)
    {
        return Collectables.Any(x => x.GetUnlockLevel() == level);
    }

    /// <summary>
    /// The last tool or item unlocked before the level (null if none) and the first one unlocked at
    /// or after it (null if none): with unlocks at 10 and 20, level 15 gives 10 and 20, and level
    /// 20 gives 10 and 20.
    /// </summary>
    public static void GetRangeObjects(int level, out ICollectable preObject, out ICollectable nextObject)
    {
        preObject = null;
        nextObject = null;
        foreach (var obj in Collectables)
        {
            int unlockLevel = obj.GetUnlockLevel();
            if (unlockLevel < level)
            {
                if (preObject == null || unlockLevel > preObject.GetUnlockLevel())
                    preObject = obj;
            }
            else if (nextObject == null || unlockLevel < nextObject.GetUnlockLevel())
            {
                nextObject = obj;
            }
        }
    }
}
