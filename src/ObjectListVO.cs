/*
 * Asset holding the total tunnel length and the tool and item definitions, each with its own count
 * field.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectListVO : ScriptableObject
{
	public float					TotalTunnelLength;
	public int						ToolCount;
	public List<ToolVO>				Tools;
	public int						ItemCount;
	public List<ItemVO>				Items;
}
