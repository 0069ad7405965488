using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace BaseFrame
{
    /// <summary>
    /// Shortcuts on engine components used by the screens: a graphic's alpha, one axis of a local
    /// position and an EventTrigger entry added from code.
    /// </summary>
    public static class BF_ComponentExtension
    {
        /// <summary>Changes only the alpha of the graphic's colour.</summary>
        public static void SetAlpha(this Graphic graphic, float alpha)
        {
            var color = graphic.color;
            color.a = alpha;
            graphic.color = color;
        }

        /// <summary>Changes only x of the local position.</summary>
        public static void SetLocalPositionX(this Transform transform, float x)
        {
            var position = transform.localPosition;
            position.x = x;
            transform.localPosition = position;
        }

        /// <summary>Adds an entry for the event type that calls the action.</summary>
        public static void AddTrigger(this EventTrigger trigger, EventTriggerType eventType, UnityAction<BaseEventData> action)
        {
            var entry = new EventTrigger.Entry { eventID = eventType };
            entry.callback.AddListener(action);
            trigger.triggers.Add(entry);
        }
    }
}
