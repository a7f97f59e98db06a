// Stand-in for Unity's UI components (not Unity's code): the fields the scripts set, and the click and
// value listeners that a scene wires to its handlers.
using System;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Button : Behaviour
    {
        public Action onClick;
    }

    public class Scrollbar : Behaviour
    {
        float position;
        public Action onValueChanged;

        public float value
        {
            get => position;
            set
            {
                // Unclamped here; Unity clamps to 0..1.
                position = value;
                onValueChanged?.Invoke();
            }
        }
    }
}
