/*
 * Simple publish-subscribe events, with or without an argument. Subscribe stores a callback and
 * returns an EventSubscription whose Unsubscribe removes that same callback. Publish calls every
 * stored callback in subscription order.
 */
using System;
using System.Collections.Generic;

public class BaseEvent
{
    protected readonly List<Action> _callbacks = new List<Action>();

    public EventSubscription Subscribe( Action callback )
    {
        this._callbacks.Add( callback );
        // Remove takes the first equal delegate. A callback subscribed twice needs two
        // unsubscribes, and calling Unsubscribe again can remove another registration of it.
        return new EventSubscription( ()=>this._callbacks.Remove( callback ) );
    }

    public void Publish()
    {
        // The list is enumerated directly, so callbacks must not subscribe or unsubscribe on the
        // same event during Publish; List<T> throws when it changes mid-enumeration.
        foreach (Action action in this._callbacks)
        {
            action();
        }
    }
}

public class BaseEvent<T>
{
    protected readonly List<Action<T>> _callbacks = new List<Action<T>>();

    public EventSubscription Subscribe( Action<T> callback )
    {
        this._callbacks.Add( callback );
        return new EventSubscription( ()=>this._callbacks.Remove( callback ) );
    }

    public void Publish(T arg)
    {
        // The same rule applies here: the callback list must not change while Publish runs.
        foreach (Action<T> action in this._callbacks)
        {
            action(arg);
        }
    }
}

public class EventSubscription
{
    private readonly Action unsubscribeAction;

    public EventSubscription( Action unsubscribeAction )
    {
        this.unsubscribeAction = unsubscribeAction;
    }

    public void Unsubscribe()
    {
        this.unsubscribeAction();
    }
}
