/*
 * Defines dialog contexts: one holds a sequence of captain messages with an optional completion
 * callback, the other a single clue message; both pass tracking data to the DialogContext base.
 */
using System;

public class CaptainSayingDialogContext : DialogContext
{
	public CaptainSayingDialogContext(string[] messages, Action callback = null, bool isWord = false, MessageTracking from = null) : base(from)
	{
		Callback = callback;
		// Every string becomes one item with the same isWord flag.
		Items = new CaptainSayingItem[messages.Length];
		for (int i = 0; i < messages.Length; i++)
		{
			Items[i] = new CaptainSayingItem(messages[i], isWord);
		}
	}

	public CaptainSayingDialogContext(string message, Action callback = null, bool isWord = false, MessageTracking from = null) : base(from)
	{
		Callback = callback;
		Items = new CaptainSayingItem[] { new CaptainSayingItem(message, isWord) };
	}

	public CaptainSayingDialogContext(CaptainSayingItem[] items, Action callback = null, MessageTracking from = null) : base(from)
	{
		Callback = callback;
		// The caller's array is stored by reference, so later changes to it show through Items.
		Items = items;
	}

	public CaptainSayingItem[] Items { get; private set; }

	public Action Callback { get; private set; }
}

public class CaptainSayingItem
{
	public readonly string Message;
	public readonly bool IsWordlude;

	public CaptainSayingItem(string msg, bool isWord = false)
	{
		Message = msg;
		IsWordlude = isWord;
	}
}

public class ClueDialogContext : DialogContext
{
	/// <summary>
	/// The cast selects the base constructor overload that takes a string.
	/// </summary>
	public ClueDialogContext(string message) : base((string)null)
	{
		Message = message;
	}

	public string Message { get; private set; }
}
