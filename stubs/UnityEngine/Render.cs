// Stand-in for Unity's Animator, AudioSource, Camera, Canvas, Screen and the renderer/asset holders.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AnimatorControllerParameterType
    {
        Float = 1,
        Bool = 4
    }

    public class AnimatorControllerParameter
    {
        public string name;
        public AnimatorControllerParameterType type;
    }

    // Keeps the parameters the scripts set; `parameters` lists them in the order first set.
    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly List<AnimatorControllerParameter> order = new List<AnimatorControllerParameter>();

        public AnimatorControllerParameter[] parameters
        {
            get { return order.ToArray(); }
        }

        /// <summary>
        /// Any name becomes a parameter when it is first set. Unity only sets parameters defined in
        /// the controller and warns about others.
        /// </summary>
        void Note(string name, AnimatorControllerParameterType type)
        {
            if (!order.Exists(p => p.name == name))
            {
                order.Add(new AnimatorControllerParameter { name = name, type = type });
            }
        }

        public void SetBool(string name, bool value)
        {
            Note(name, AnimatorControllerParameterType.Bool);
            bools[name] = value;
        }

        public bool GetBool(string name)
        {
            return bools.TryGetValue(name, out bool v) && v;
        }

        public void SetFloat(string name, float value)
        {
            Note(name, AnimatorControllerParameterType.Float);
            floats[name] = value;
        }

        // Damped: moves part of the way, as far as deltaTime is of dampTime.
        public void SetFloat(string name, float value, float dampTime, float deltaTime)
        {
            float current = GetFloat(name);
            SetFloat(name, dampTime <= 0 ? value : current + (value - current) * Math.Min(1f, deltaTime / dampTime));
        }

        public float GetFloat(string name)
        {
            return floats.TryGetValue(name, out float v) ? v : 0f;
        }
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1f;
        public bool isPlaying;

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        // The first enabled camera on an active object tagged MainCamera.
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Host.objects)
                {
                    Camera c = go.tag == "MainCamera" && !go.destroyed && go.activeInHierarchy ? go.GetComponent<Camera>() : null;
                    if (c != null && c.enabled)
                    {
                        return c;
                    }
                }
                return null;
            }
        }

        // Perspective through the screen point, from the near plane (0.3) along the view direction.
        public Ray ScreenPointToRay(Vector3 pos)
        {
            float tan = (float)Math.Tan(fieldOfView * Math.PI / 360.0);
            float aspect = (float)Screen.width / Screen.height;
            var local = new Vector3((pos.x / Screen.width * 2f - 1f) * tan * aspect, (pos.y / Screen.height * 2f - 1f) * tan, 1f);
            Vector3 dir = transform.rotation * local;
            return new Ray(transform.position + dir * 0.3f, dir);
        }
    }

    public class Canvas : Behaviour
    {
        /// <summary>
        /// Only width is set, so height is zero, where Unity reports the canvas's full pixel
        /// height.
        /// </summary>
        public Rect pixelRect
        {
            get { return new Rect { width = Screen.width }; }
        }

        /// <summary>
        /// Fixed at 1, where in Unity it follows the canvas scaler and the screen.
        /// </summary>
        public float scaleFactor
        {
            get { return 1f; }
        }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed size, where Unity reports the actual screen or window.
        /// </summary>
        public static int width
        {
            get { return 1920; }
        }

        public static int height
        {
            get { return 1080; }
        }
    }

    public class Light : Behaviour
    {
    }

    public class Material : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class Renderer : Component
    {
        public Material material;
    }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh;

        // The baked pose keeps the mesh's bounds (no bones here).
        public void BakeMesh(Mesh mesh)
        {
            mesh.bounds = sharedMesh != null ? sharedMesh.bounds : default(Bounds);
        }
    }

    public class LineRenderer : Renderer
    {
    }

    public class ParticleSystem : Component
    {
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; private set; }
    }
}
