// Stand-in for Unity's engine (UnityEngine.UI): Text and Image, whose quad is rebuilt through the
// mesh effects on their object when they are enabled, keeping the vertex colours that come out.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;

        public Color[] vertexColors { get; private set; } = new Color[0];

        protected void OnEnable() => Rebuild();

        /// <summary>
        /// Runs only when the graphic or an effect is enabled here, so a colour set later leaves
        /// vertexColors unchanged. Unity rebuilds when a Graphic's colour changes.
        /// </summary>
        internal void Rebuild()
        {
            var helper = new VertexHelper(color);
            foreach (BaseMeshEffect effect in gameObject.components.OfType<BaseMeshEffect>())
                effect.ModifyMesh(helper);
            vertexColors = helper.vertices.Select(v => v.color).ToArray();
        }
    }

    public class Text : Graphic
    {
        public string text = "";
        public Font font;
        public FontStyle fontStyle;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public abstract class BaseMeshEffect : MonoBehaviour
    {
        public abstract void ModifyMesh(VertexHelper vh);

        public bool IsActive() => isActiveAndEnabled;

        protected void OnEnable() => GetComponent<Graphic>()?.Rebuild();
    }

    /// <summary>A quad of 100 by 100, bottom-left first, clockwise.</summary>
    public class VertexHelper
    {
        internal List<UIVertex> vertices;

        internal VertexHelper(Color color)
        {
            vertices = new[] { new Vector3(-50, -50), new Vector3(-50, 50), new Vector3(50, 50), new Vector3(50, -50) }
                .Select(p => new UIVertex { position = p, color = color }).ToList();
        }

        public int currentVertCount => vertices.Count;

        public void GetUIVertexStream(List<UIVertex> stream)
        {
            stream.Clear();
            stream.AddRange(new[] { 0, 1, 2, 2, 3, 0 }.Select(i => vertices[i]));
        }

        public void PopulateUIVertex(ref UIVertex vertex, int i) => vertex = vertices[i];

        public void SetUIVertex(UIVertex vertex, int i) => vertices[i] = vertex;
    }
}
