/*
 * Exposes the latest awakened T as a static Instance, then calls OnInit; OnDestroy clears it, so
 * overrides of Awake or OnDestroy must call the base.
 */
using UnityEngine;

public class MonoSingleton<T> : MonoBehaviour
	where T : MonoSingleton<T>
{
	public static T Instance { get; private set; }

	protected virtual void Awake()
	{
		Instance = this as T;
		OnInit();
	}

	protected virtual void OnInit()
	{
	}

	protected virtual void OnDestroy()
	{
		Instance = null;
	}
}
