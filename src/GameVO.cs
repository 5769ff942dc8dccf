/*
 * ScriptableObject asset holding a level count and a list of chapter data.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameVO : ScriptableObject
{
    public int NumberOfLevels;
    public List<ChapterVO> Chapters;
}
