// Stand-in for the Unity engine's UI, UnityEvent and SpriteAtlas: plain state, no rendering.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> _listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => _listeners.Add(call);

        public void Invoke()
        {
            foreach (var call in _listeners.ToArray()) call();
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
    }

    public class Image : Behaviour
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public float fillAmount { get; set; } = 1;

        public void SetNativeSize()
        {
        }
    }

    public class Button : Behaviour
    {
        /// <summary>Not copied by Instantiate: listeners added in code belong to one button.</summary>
        [System.NonSerialized] public readonly ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent : UnityEvent
        {
        }
    }
}

namespace UnityEngine.U2D
{
    public class SpriteAtlas : Object
    {
        /// <summary>A blank sprite of that name.</summary>
        public Sprite GetSprite(string name) => new Sprite { name = name };
    }
}
