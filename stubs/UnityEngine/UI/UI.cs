// Stand-in for Unity (UnityEngine.UI): graphics keep what they are given (text, colour, sprite, fill);
// selectables keep their value and fire their events when it changes (the example clicks a Button by
// invoking onClick and flips a Toggle by setting isOn).
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
        // As Unity's rebuild before drawing: the graphic fills its mesh, then each mesh effect on its object modifies it.
        public VertexHelper mesh
        {
            get
            {
                VertexHelper vh = new VertexHelper();
                OnPopulateMesh(vh);
                foreach (BaseMeshEffect effect in GetComponents<BaseMeshEffect>())
                {
                    effect.ModifyMesh(vh);
                }
                return vh;
            }
        }

        protected virtual void OnPopulateMesh(VertexHelper vh) { }
    }

    public class Text : Graphic
    {
        public virtual string text { get; set; } = "";

        // One quad per character, a unit square each, side by side (top-left, top-right, bottom-right, bottom-left).
        protected override void OnPopulateMesh(VertexHelper vh)
        {
            for (int i = 0; text != null && i < text.Length; i++)
            {
                UIVertex[] quad = new UIVertex[4];
                for (int c = 0; c < 4; c++)
                {
                    quad[c] = UIVertex.simpleVert;
                    quad[c].position = new Vector3(i + (c == 1 || c == 2 ? 1 : 0), c < 2 ? 1 : 0, 0);
                }
                vh.AddUIVertexQuad(quad);
            }
        }
    }

    public class Image : Graphic
    {
        private float _fillAmount = 1;
        public Sprite sprite;

        public float fillAmount
        {
            get { return _fillAmount; }
            set { _fillAmount = Mathf.Clamp01(value); }
        }
    }

    public struct ColorBlock
    {
        public Color pressedColor;

        public static ColorBlock defaultColorBlock
        {
            get
            {
                ColorBlock cb = new ColorBlock();
                cb.pressedColor = new Color(0.784f, 0.784f, 0.784f, 1f);
                return cb;
            }
        }
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
        public ColorBlock colors = ColorBlock.defaultColorBlock;
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool> { }

        private bool _isOn;
        public ToggleEvent onValueChanged = new ToggleEvent();

        public bool isOn
        {
            get { return _isOn; }
            set
            {
                if (_isOn == value)
                {
                    return;
                }
                _isOn = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float> { }

        private float _value;
        public float minValue = 0;
        public float maxValue = 1;
        public SliderEvent onValueChanged = new SliderEvent();

        // Clamped to [minValue, maxValue] as in Unity; the example sets the range the inspector would hold.
        public float value
        {
            get { return _value; }
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (_value == v)
                {
                    return;
                }
                _value = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class Dropdown : Selectable
    {
        [Serializable]
        public class DropdownEvent : UnityEvent<int> { }

        public class OptionData
        {
            public string text;

            public OptionData(string text) { this.text = text; }
        }

        private int _value;
        public List<OptionData> options = new List<OptionData>();
        public DropdownEvent onValueChanged = new DropdownEvent();

        // Clamped to the options when there are some; fires onValueChanged when it changes.
        public int value
        {
            get { return _value; }
            set
            {
                int v = options.Count > 0 ? Mathf.Clamp(value, 0, options.Count - 1) : value;
                if (_value == v)
                {
                    return;
                }
                _value = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class InputField : Selectable
    {
        [Serializable]
        public class OnChangeEvent : UnityEvent<string> { }

        private string _text = "";
        public OnChangeEvent onValueChanged = new OnChangeEvent();

        public string text
        {
            get { return _text; }
            set
            {
                string v = value ?? "";
                if (_text == v)
                {
                    return;
                }
                _text = v;
                onValueChanged.Invoke(v);
            }
        }
    }
}
