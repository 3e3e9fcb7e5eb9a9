// Stands in for UnityEngine.UI's Graphic, MaskableGraphic, VertexHelper and UIVertex. A graphic
// rebuilds its mesh (OnPopulateMesh) as soon as it is made dirty while active; nothing is drawn,
// but the built vertex and index counts can be read.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public struct UIVertex
    {
        public Vector3 position;
        public Vector3 normal;
        public Color32 color;
        public Vector2 uv0;

        public static UIVertex simpleVert
        {
            get
            {
                UIVertex v = new UIVertex();
                v.normal = new Vector3(0f, 0f, -1f);
                v.color = new Color32(255, 255, 255, 255);
                return v;
            }
        }
    }

    public class VertexHelper : IDisposable
    {
        readonly List<UIVertex> verts = new List<UIVertex>();
        readonly List<int> indices = new List<int>();

        public int currentVertCount { get { return verts.Count; } }
        public int currentIndexCount { get { return indices.Count; } }

        public void Clear()
        {
            verts.Clear();
            indices.Clear();
        }

        public void AddVert(UIVertex v)
        {
            verts.Add(v);
        }

        public void AddVert(Vector3 position, Color32 color, Vector2 uv0)
        {
            UIVertex v = UIVertex.simpleVert;
            v.position = position;
            v.color = color;
            v.uv0 = uv0;
            verts.Add(v);
        }

        public void AddTriangle(int idx0, int idx1, int idx2)
        {
            indices.Add(idx0);
            indices.Add(idx1);
            indices.Add(idx2);
        }

        public void PopulateUIVertex(ref UIVertex vertex, int i)
        {
            vertex = verts[i];
        }

        public void Dispose()
        {
            Clear();
        }
    }

    public abstract class Graphic : UIBehaviour
    {
        Color m_Color = Color.white;
        readonly VertexHelper mesh = new VertexHelper();

        /// <summary>
        /// This is a plain auto-property, so it reads null until set; Unity's Graphic returns its
        /// defaultMaterial when no material has been assigned.
        /// </summary>
        public virtual Material material { get; set; }

        /// <summary>
        /// Sizes of the mesh last built by OnPopulateMesh (stand-in only; Unity hands it to the
        /// CanvasRenderer).
        /// </summary>
        public int builtVertexCount { get; private set; }
        public int builtIndexCount { get; private set; }

        public virtual Color color
        {
            get { return m_Color; }
            set
            {
                if (m_Color == value)
                {
                    return;
                }
                m_Color = value;
                SetVerticesDirty();
            }
        }

        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }

        public override bool IsActive()
        {
            return gameObject != null && base.IsActive();
        }

        protected virtual void OnEnable()
        {
            SetAllDirty();
        }

        public virtual void SetAllDirty()
        {
            // Only the vertices are made dirty here; Unity's SetAllDirty also makes the layout and
            // the material dirty.
            SetVerticesDirty();
        }

        public virtual void SetVerticesDirty()
        {
            if (!IsActive() || rectTransform == null)
            {
                return;
            }
            mesh.Clear();
            OnPopulateMesh(mesh);
            builtVertexCount = mesh.currentVertCount;
            builtIndexCount = mesh.currentIndexCount;
        }

        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            // The mesh is left empty, so a graphic that does not override this builds zero
            // vertices; Unity's Graphic fills its rect with a quad of four vertices and two
            // triangles.
            vh.Clear();
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }
}
