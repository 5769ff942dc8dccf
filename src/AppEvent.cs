/*
 * What AppEventDispatcher hands to each listener: the event type, and the data given to
 * DispatchEvent. A listener may set StopsImmediatePropagation to keep the later listeners from
 * running.
 */
public class AppEvent
{
    public AppEventType Type { get; private set; }

    public bool StopsImmediatePropagation { get; set; }

    public AppEvent(AppEventType type)
    {
        Type = type;
    }
}

public class AppEvent<T> : AppEvent
{
    public T Data { get; private set; }

    public AppEvent(AppEventType type, T data) : base(type)
    {
        Data = data;
    }
}

public class AppEvent<T, U> : AppEvent
{
    public T First { get; private set; }

    public U Second { get; private set; }

    public AppEvent(AppEventType type, T first, U second) : base(type)
    {
        First = first;
        Second = second;
    }
}
