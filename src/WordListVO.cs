/*
 * Unity asset holding a list of words with a stored Length value.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 单词线索区
/// </summary>
public class WordListVO : ScriptableObject
{
	public int Length;
	public List<string> Words;
}
