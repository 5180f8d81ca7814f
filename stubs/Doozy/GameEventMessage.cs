// Stand-in for Doozy's Doozy.Engine.GameEventMessage and GameEventListener (small working replacement; not the vendor's code).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Doozy.Engine
{
    public class GameEventMessage
    {
        // Every enabled GameEventListener listening for _gameEvent runs its Event.
        public static void SendEvent(string _gameEvent)
        {
            foreach (var listener in GameEventListener.enabledListeners.ToArray())
                if (listener != null && listener.GameEvent == _gameEvent) listener.Event.Invoke();
        }
    }

    // Component that runs Event when its game event is sent; listens while enabled.
    public class GameEventListener : MonoBehaviour
    {
        internal static readonly List<GameEventListener> enabledListeners = new List<GameEventListener>();

        public string GameEvent;
        public UnityEvent Event = new UnityEvent();

        private void OnEnable() => enabledListeners.Add(this);
        private void OnDisable() => enabledListeners.Remove(this);
    }
}
