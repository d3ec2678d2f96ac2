// Stand-in for Unity's rendering types (Camera, Light, RenderSettings, Skybox, Projector, ParticleSystem, Sprite, Renderer, SpriteRenderer, LayerMask, Animator): a plain implementation so the game runs without the engine.
using System;

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
}

namespace UnityEngine
{
    using UnityEngine.Rendering;

    public class Camera : Behaviour
    {
        /// <summary>
        /// The field of view is fixed at 60 degrees here; in Unity fieldOfView is a property that
        /// can be read and set.
        /// </summary>
        const float fieldOfView = 60f;
        [SerializeField] float[] m_LayerCullDistances = new float[32];

        public float[] layerCullDistances
        {
            get { return (float[])m_LayerCullDistances.Clone(); }
            set
            {
                m_LayerCullDistances = new float[32];
                Array.Copy(value, m_LayerCullDistances, Math.Min(32, value.Length));
            }
        }

        // The enabled camera tagged MainCamera on an active scene object.
        public static Camera main
        {
            get
            {
                foreach (GameObject g in Engine.SceneObjects(true))
                    if (g.tag == "MainCamera")
                        foreach (Component c in g.components)
                            if (c is Camera cam && cam.enabled) return cam;
                return null;
            }
        }

        // x, y in 0..1 across the 1280x720 screen; z is the depth along the camera's forward.
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float t = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float aspect = Screen.width / (float)Screen.height;
            if (Math.Abs(l.z) < 1e-6f) return new Vector3(0.5f, 0.5f, l.z);
            return new Vector3(0.5f + 0.5f * l.x / (l.z * t * aspect), 0.5f + 0.5f * l.y / (l.z * t), l.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }
    }

    public enum LightType { Spot, Directional, Point, Area }

    public class Light : Behaviour
    {
        public LightType type = LightType.Point;
        public float intensity = 1f;
    }

    public static class RenderSettings
    {
        public static Color fogColor = Color.gray;
    }

    public class Skybox : Behaviour { }

    public class Projector : Behaviour
    {
        public float orthographicSize = 10f;
    }

    public class ParticleSystem : Component
    {
        [SerializeField] Color m_StartColor = Color.white;

        public MainModule main => new MainModule(this);

        public struct MainModule
        {
            readonly ParticleSystem system;
            internal MainModule(ParticleSystem system) { this.system = system; }
            public Color startColor { get { return system.m_StartColor; } set { system.m_StartColor = value; } }
        }
    }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class Renderer : Component
    {
        public bool receiveShadows = true;
        public ShadowCastingMode shadowCastingMode = ShadowCastingMode.On;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public struct LayerMask
    {
        public static int NameToLayer(string layerName)
        {
            switch (layerName)
            {
                case "Default": return 0;
                case "TransparentFX": return 1;
                case "Ignore Raycast": return 2;
                case "Water": return 4;
                case "UI": return 5;
                // Only Unity's built-in layer names are known; any other name gives -1 here, where
                // Unity returns the index of a layer named in the project's settings.
                default: return -1;
            }
        }
    }

    public class Animator : Behaviour
    {
        internal string state;
        /// <summary>
        /// Only the name is stored and no animation runs, unlike Unity's Animator, which switches
        /// to that state.
        /// </summary>
        public void Play(string stateName) { state = stateName; }
    }
}
