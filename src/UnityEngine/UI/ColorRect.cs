/*
 * Draws a solid quad that fills its RectTransform in the Graphic's color, without a texture.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UnityEngine.UI
{
    public class ColorRect : Graphic
    {
        protected override void OnPopulateMesh(VertexHelper vh)
        {
            Vector2 min = Vector2.zero;
            Vector2 max = Vector2.zero;

            min.x = 0;
            min.y = 0;
            max.x = 1;
            max.y = 1;

            // Shifting the unit square by the pivot puts the rect's corners relative to the pivot,
            // which is the local origin.
            min.x -= rectTransform.pivot.x;
            min.y -= rectTransform.pivot.y;
            max.x -= rectTransform.pivot.x;
            max.y -= rectTransform.pivot.y;

            // Width 200, height 100 and pivot (0.5,0.5) give min (-100,-50) and max (100,50);
            // pivot (0,0) gives (0,0) to (200,100).
            min.x *= rectTransform.rect.width;
            min.y *= rectTransform.rect.height;
            max.x *= rectTransform.rect.width;
            max.y *= rectTransform.rect.height;

            // Removes the previous mesh so repopulating never stacks vertices.
            vh.Clear();

            var v = UIVertex.simpleVert;
            v.position = new Vector2(min.x, min.y);
            v.color = color;
            vh.AddVert(v);

            v.position = new Vector2(min.x, max.y);
            v.color = color;
            vh.AddVert(v);

            v.position = new Vector2(max.x, max.y);
            v.color = color;
            vh.AddVert(v);

            v.position = new Vector2(max.x, min.y);
            v.color = color;
            vh.AddVert(v);

            // The vertices run bottom-left, top-left, top-right, bottom-right, so these two
            // triangles cover the whole quad.
            vh.AddTriangle(0, 1, 2);
            vh.AddTriangle(2, 3, 0);
        }
    }
}
