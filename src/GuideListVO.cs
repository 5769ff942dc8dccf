/*
 * Asset holding every tutorial group; GuideManager loads it from Resources at "Guide/Guide".
 */
using System.Collections.Generic;
using UnityEngine;

public class GuideListVO : ScriptableObject {

    public int GroupCount;
	public List<GuideGroupVO> Groups;
}
