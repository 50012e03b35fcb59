/*
 * Extends the listener to a list of events. Enabling registers this same component with each
 * GameEvent in Events, and disabling unregisters it from each.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;

public class GameEventsListener : GameEventListener
{

    public List<GameEvent> Events = new List<GameEvent>();


    private void OnEnable()
    {
        foreach (GameEvent e in Events)
        {
            e.RegisterListener(this);
        }

    }

    private void OnDisable()
    {
        foreach (GameEvent e in Events)
        {
            e.UnRegisterListener(this);
        }
    }
}
