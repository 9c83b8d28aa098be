// Stand-in for the game engine's UI package (UnityEngine.UI), which can't be had here: the values of the
// controls and their events. Nothing is drawn; the host presses the controls.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = string.Empty;
        public Color color;
        public int fontSize = 14;
    }

    public class Image : MonoBehaviour
    {
        public Color color = new Color(1, 1, 1);
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class Slider : Selectable
    {
        public float value;
        public float maxValue = 1;
    }

    public class InputField : Selectable
    {
        public string text = string.Empty;
    }

    public class Toggle : Selectable
    {
        bool on;
        public ToggleGroup group;
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        // In a group one toggle stays on: turning one on turns the others off, and the one on can't be
        // turned off.
        public bool isOn
        {
            get { return on; }
            set
            {
                if (on == value || (!value && group)) return;
                on = value;
                if (group)
                    foreach (Toggle other in group.ActiveToggles().Where(t => t != this))
                    {
                        other.on = false;
                        other.onValueChanged.Invoke(false);
                    }
                onValueChanged.Invoke(value);
            }
        }
    }

    public class ToggleGroup : MonoBehaviour
    {
        public IEnumerable<Toggle> ActiveToggles()
        {
            return Engine.Live<Toggle>().Where(t => t.group == this && t.isOn).ToList();
        }
    }
}
