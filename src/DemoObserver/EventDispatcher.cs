using System;
using System.Collections.Generic;
using UnityEngine;

namespace DemoObserver {
    /// <summary>
    /// The scene's event bus. It lives on a GameObject of the scene, so a scene load drops it with
    /// every listener; Instance makes a new one when there is none.
    /// </summary>
    public class EventDispatcher : MonoBehaviour {
        private static EventDispatcher _instance;
        private readonly Dictionary<EventID, List<Action<object>>> _listeners = new Dictionary<EventID, List<Action<object>>>();

        public static EventDispatcher Instance {
            get {
                if (_instance == null) {
                    _instance = new GameObject("EventDispatcher").AddComponent<EventDispatcher>();
                }
                return _instance;
            }
        }

        public void RegisterListener(EventID eventID, Action<object> callback) {
            if (!_listeners.ContainsKey(eventID)) {
                _listeners.Add(eventID, new List<Action<object>>());
            }
            _listeners[eventID].Add(callback);
        }

        /// <summary>
        /// Calls the listeners registered when the post starts, so one that registers or removes a
        /// listener inside its handler does not change this post.
        /// </summary>
        public void PostEvent(EventID eventID, object param) {
            if (!_listeners.ContainsKey(eventID)) {
                return;
            }
            foreach (Action<object> callback in _listeners[eventID].ToArray()) {
                callback(param);
            }
        }

        public void RemoveListener(EventID eventID, Action<object> callback) {
            if (_listeners.ContainsKey(eventID)) {
                _listeners[eventID].Remove(callback);
            }
        }
    }
}
