/*
 * Extension methods that let any MonoBehaviour register for or post events on the shared
 * EventDispatcher.Instance; the listener or sender argument is not passed on.
 */
using System;

using UnityEngine;

namespace DemoObserver {
    public static class EventDispatcherExtension {
        public static void RegisterListener(this MonoBehaviour listener, EventID eventID, Action<object> callback) {
            EventDispatcher.Instance.RegisterListener(eventID, callback);
        }

        public static void PostEvent(this MonoBehaviour sender, EventID eventID, object param) {
            EventDispatcher.Instance.PostEvent(eventID, param);
        }

        /// <summary>
        /// Posting without a parameter sends null.
        /// </summary>
        public static void PostEvent(this MonoBehaviour sender, EventID eventID) {
            EventDispatcher.Instance.PostEvent(eventID, null);
        }
    }
}
