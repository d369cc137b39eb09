// Stand-in for Unity's UI (UnityEngine.UI): the Image, Text and Button members that the scripts and scenes use.
using System;

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public float fillAmount;
    }

    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public readonly ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            Action listeners;

            public void AddListener(Action call) => listeners += call;

            public void Invoke() => listeners?.Invoke();
        }
    }
}
