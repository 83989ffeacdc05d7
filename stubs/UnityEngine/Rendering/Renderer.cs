// Stand-in for the engine's Renderer, MeshRenderer and Material: `enabled`, `isVisible` (enabled on an active object), and material colours kept by name.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Behaviour
    {
        Material instance;   // not serialized: a clone makes its own

        // Visible while it draws: enabled on an active object (nothing checks the camera's view here).
        public bool isVisible { get { return isActiveAndEnabled; } }

        // This renderer's own material, made on first use (a clone gets its own, as in the engine).
        public Material material
        {
            get { return instance ?? (instance = new Material()); }
            set { instance = value; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        // Stand-in only: the engine makes materials from a shader or another material.
        public Material() { }

        public void SetColor(string name, Color value) { colors[name] = value; }
        public Color GetColor(string name) { return colors.TryGetValue(name, out Color c) ? c : new Color(0f, 0f, 0f, 0f); }
    }
}
