using System;
using System.Collections.Generic;
using UnityEngine;

namespace SYSAFEN
{
    /// <summary>
    /// Sits beside an Animator and turns its animation events into callbacks: an event calling
    /// OnAnimationEvent("Jump") runs what was registered under "Jump".
    /// </summary>
    public class AnimationEventObserver : MonoBehaviour
    {
        private readonly Dictionary<string, Action> _handlers = new Dictionary<string, Action>();

        public void Register(string eventName, Action handler)
        {
            Action current;
            _handlers.TryGetValue(eventName, out current);
            _handlers[eventName] = current + handler;
        }

        public void Unregister(string eventName)
        {
            _handlers.Remove(eventName);
        }

        /// <summary>Called by the animation clip's event.</summary>
        public void OnAnimationEvent(string eventName)
        {
            Action handler;
            if (_handlers.TryGetValue(eventName, out handler) && handler != null)
                handler();
        }
    }
}
