/*
 * Tints a UI graphic's mesh from the bottom colour to the top colour. When the mesh is rebuilt,
 * ModifyMesh copies the triangle stream, passes the list to ModifyVertices and rebuilds the mesh
 * from the edited list. A list of exactly six vertices gets flat top and bottom colours. Any other
 * list of four or more vertices gets a height-based blend.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Gamestrap
{
    [AddComponentMenu("UI/Gamestrap UI/Gradient")]
    public class GradientEffect : BaseMeshEffect //Inheriting from BaseMeshEffec
    {

        public Color top = Color.white;

        public Color bottom = Color.white;

        public override void ModifyMesh(VertexHelper vh)
        {
            if (!IsActive())
            {
                return;
            }

            List<UIVertex> vertexList = new List<UIVertex>();
            vh.GetUIVertexStream(vertexList);

            ModifyVertices(vertexList);
            vh.Clear();
            vh.AddUIVertexTriangleStream(vertexList);
        }

        public void ModifyVertices(List<UIVertex> vertexList)
        {
            if (!IsActive() || vertexList.Count < 4)
            {
                return;
            }

            if (vertexList.Count == 6) //Objeto Image
            {
                SetVertexColor(vertexList, 0, bottom);
                SetVertexColor(vertexList, 1, top);
                SetVertexColor(vertexList, 2, top);
                SetVertexColor(vertexList, 3, top);
                SetVertexColor(vertexList, 4, bottom);
                SetVertexColor(vertexList, 5, bottom);
            }
            else //Objeto Text
            {

                // The blend runs from the last vertex's height up to the first vertex's height.
                // For example, with bottomY 0 and topY 20, a vertex at y 5 gets Lerp(bottom, top,
                // 0.25). That colour is multiplied into the vertex's own colour, whereas the
                // six-vertex branch replaces the colour.
                float bottomY = vertexList[vertexList.Count - 1].position.y;
                float topY = vertexList[0].position.y;
                float uiElementHeight = topY - bottomY;

                for (int i = 0; i < vertexList.Count; i++)
                {
                    UIVertex uiVertex = vertexList[i];

                    uiVertex.color *= Color.Lerp(bottom, top, (uiVertex.position.y - bottomY) / uiElementHeight);

                    vertexList[i] = uiVertex;
                }
            }

        }

        void SetVertexColor(List<UIVertex> vertexList, int index, Color color)
        {
            // UIVertex is a struct, so it is copied out, changed and written back into the list.
            UIVertex vertex = vertexList[index];
            vertex.color = color;
            vertexList[index] = vertex;
        }

    }
}
