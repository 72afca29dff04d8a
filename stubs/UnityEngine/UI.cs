// Stand-in for Unity's UnityEngine.UI: graphics, controls with their change events, and mesh effects.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;

        public RectTransform rectTransform
        {
            // Null when the object has a plain Transform, while Unity gives every object with a
            // Graphic a RectTransform.
            get { return transform as RectTransform; }
        }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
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
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();
        float min;
        float max = 1f;
        float current;

        public float minValue
        {
            get { return min; }
            set
            {
                min = value;
                this.value = current;
            }
        }

        public float maxValue
        {
            get { return max; }
            set
            {
                max = value;
                this.value = current;
            }
        }

        // Clamped to [minValue, maxValue]; onValueChanged fires only on a change.
        public float value
        {
            get { return current; }
            set
            {
                float v = Mathf.Clamp(value, min, max);
                if (v != current)
                {
                    current = v;
                    onValueChanged.Invoke(v);
                }
            }
        }
    }

    public class Toggle : Selectable
    {
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();
        bool on;

        public bool isOn
        {
            get { return on; }
            set
            {
                if (value != on)
                {
                    on = value;
                    onValueChanged.Invoke(value);
                }
            }
        }
    }

    public class Dropdown : Selectable
    {
        public class OptionData
        {
            public string text;

            public OptionData(string text)
            {
                this.text = text;
            }
        }

        public List<OptionData> options = new List<OptionData>();
        public UnityEvent<int> onValueChanged = new UnityEvent<int>();
        int current;

        public void AddOptions(List<OptionData> added)
        {
            options.AddRange(added);
        }

        public int value
        {
            get { return current; }
            set
            {
                if (value == current || options.Count == 0)
                {
                    return;
                }
                current = System.Math.Clamp(value, 0, options.Count - 1);
                onValueChanged.Invoke(current);
            }
        }
    }

    public class InputField : Selectable
    {
        public UnityEvent<string> onValueChanged = new UnityEvent<string>();
        string current = "";

        public string text
        {
            get { return current; }
            set
            {
                value = value ?? "";
                if (value != current)
                {
                    current = value;
                    onValueChanged.Invoke(value);
                }
            }
        }
    }

    public struct UIVertex
    {
        public Vector3 position;
        public Color color;
    }

    public class VertexHelper
    {
        internal readonly List<UIVertex> stream = new List<UIVertex>();

        public void GetUIVertexStream(List<UIVertex> output)
        {
            output.Clear();
            output.AddRange(stream);
        }

        public void Clear()
        {
            stream.Clear();
        }

        public void AddUIVertexTriangleStream(List<UIVertex> verts)
        {
            stream.AddRange(verts);
        }
    }

    public abstract class BaseMeshEffect : MonoBehaviour
    {
        public abstract void ModifyMesh(VertexHelper vh);

        public bool IsActive()
        {
            return enabled && gameObject != null && gameObject.activeInHierarchy;
        }
    }

    // Adds, beneath the graphic, a copy of its vertices moved by effectDistance in effectColor.
    public class Shadow : BaseMeshEffect
    {
        public Color effectColor = new Color(0f, 0f, 0f, 0.5f);
        public Vector2 effectDistance = new Vector2(1f, -1f);

        public override void ModifyMesh(VertexHelper vh)
        {
            if (!IsActive())
            {
                return;
            }
            var verts = new List<UIVertex>();
            vh.GetUIVertexStream(verts);
            var result = new List<UIVertex>();
            foreach (UIVertex v in verts)
            {
                UIVertex s = v;
                s.position = v.position + (Vector3)effectDistance;
                s.color = new Color(effectColor.r, effectColor.g, effectColor.b, effectColor.a * v.color.a);
                result.Add(s);
            }
            result.AddRange(verts);
            vh.Clear();
            vh.AddUIVertexTriangleStream(result);
        }
    }
}
