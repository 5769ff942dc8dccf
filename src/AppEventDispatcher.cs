/*
 * Calls listeners for each event type by looking up and invoking a method by name through
 * reflection. A listener is a method name plus a context: an object for instance methods, or a
 * Type for static ones. Removal only nulls a slot. The next dispatch of that type then packs the
 * list and trims the nulls, so removal during a dispatch never shifts the indexes being walked.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

public class AppEventDispatcher : IDisposable
{
	/// <summary>
	/// The context is compared by reference, so the same method on two equal but separate objects
	/// counts as two listeners.
	/// </summary>
	protected class ListenerContext
	{
		public string method;
		public object context;
		public bool isStatic;

		public bool Equals(string otherMethod, object otherContext, bool otherIsStatic)
		{
			return context == otherContext && isStatic == otherIsStatic && 0 == string.Compare(method, otherMethod);
		}
	}

	public string Name { get; protected set; }
	protected Dictionary<AppEventType, List<ListenerContext>> eventListeners;
	/// <summary>
	/// DeclaredOnly means a listener method must be declared on the context's own type; inherited
	/// methods are not found.
	/// </summary>
	protected readonly BindingFlags bindingFlags;
	bool disposed;

	public AppEventDispatcher (string name)
	{
		Name = name;
		bindingFlags = BindingFlags.Public |
		BindingFlags.NonPublic |
		BindingFlags.Static |
		BindingFlags.Instance |
		BindingFlags.DeclaredOnly;
		eventListeners = new Dictionary<AppEventType, List<ListenerContext>>();
	}

	~AppEventDispatcher ()
	{
		Dispose(false);
	}

	public void AddEventListener(AppEventType type, string method, object context, bool isStatic = false)
	{
		if (eventListeners == null)
			eventListeners = new Dictionary<AppEventType, List<ListenerContext>>();
		
		List<ListenerContext> contexts;
		if (eventListeners.TryGetValue(type, out contexts))
		{
			// Adding the same method, context and static flag again is ignored, so each listener
			// runs at most once per dispatch.
			if (!contexts.Exists (x => x != null && x.Equals (method, context, isStatic)))
				contexts.Add (new ListenerContext () { method = method, context = context, isStatic = isStatic });
		}
		else
		{
			eventListeners[type] = new List<ListenerContext> () { new ListenerContext () { method = method, context = context, isStatic = isStatic } };
		}
	}

	public void RemoveEventListener(AppEventType type, string method = null, object context = null, bool isStatic = false)
	{
		if (eventListeners == null)
			return;

		List<ListenerContext> contexts;
		if (eventListeners.TryGetValue(type, out contexts))
		{
			if (method != null)
			{
				int index = contexts.FindIndex(x => x != null && x.Equals(method, context, isStatic));
				// The slot is nulled instead of removed so that a dispatch in progress keeps valid
				// indexes; DispatchEvent later removes it.
				if (index >= 0) contexts[index] = null;
			}
			else
			{
				// With no method given, every listener for the type is cleared regardless of
				// context.
				for (int count = contexts.Count, j = 0; j < count; j++)
					contexts[j] = null;
			}
		}
	}

	public void RemoveAllEventListeners()
	{
		if (eventListeners == null)
			return;
		
		foreach (var pair in eventListeners)
			RemoveEventListener(pair.Key);
		eventListeners.Clear();
	}

	public void DispatchEvent<T>(T evt) where T : AppEvent
	{
		AppEventType type = evt.Type;

		List<ListenerContext> contexts;
		if (eventListeners.TryGetValue(type, out contexts))
		{
			// j counts live listeners and packs them forward as i scans. For example, [A, null, B]
			// runs A, skips null, moves B to slot 1, and then trims the list to [A, B].
			int j = 0;
			int numContexts = contexts.Count;
			int i = 0;
			for (; i < numContexts; i++)
			{
				ListenerContext listenerContext = contexts[i];
				if (listenerContext == null)
					continue;

				if (j != i)
				{
					contexts[j] = listenerContext;
					contexts[i] = null;
				}

				// For static listeners the context itself is the Type; otherwise the runtime type
				// of the context object is searched.
				Type ctxType = listenerContext.isStatic ? listenerContext.context as Type : listenerContext.context.GetType();
				MethodInfo method = ctxType.GetMethod(listenerContext.method, bindingFlags);
				method.Invoke(listenerContext.isStatic ? null : listenerContext.context, new object[] { evt });

				j++;

				// Returning here skips the trim, so nulls and gaps stay until a later full
				// dispatch packs them.
				if (evt.StopsImmediatePropagation)
					return;
			}

			if (j != i)
			{
				// Re-reads Count so listeners added during this dispatch, which sit past the old
				// end, are also moved down before the trim.
				numContexts = contexts.Count;
				while (i < numContexts)
					contexts[j++] = contexts[i++];
				contexts.RemoveRange(j, numContexts - j);
			}
		}
	}

	public void DispatchEvent<T>(AppEventType type, T data)
	{
		DispatchEvent(new AppEvent<T>(type, data));
	}

	public void DispatchEvent(AppEventType type)
	{
		DispatchEvent(new AppEvent(type));
	}

	public void DispatchEvent<T,U>(AppEventType type, T first, U second)
	{
		DispatchEvent(new AppEvent<T,U>(type, first, second));
	}

	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize (this);
	}

	/// <summary>
	/// The finalizer path passes false and only drops the table; listener removal runs only from
	/// Dispose().
	/// </summary>
	public void Dispose(bool disposing)
	{
		if (disposed)
			return;
		
		if (disposing)
		{
			RemoveAllEventListeners();
		}

		eventListeners = null;

		disposed = true;
	}
}
