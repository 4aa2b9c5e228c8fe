/*
 * Recolors a UI element's vertices along a vertical gradient, from gradientColor at the lowest
 * vertex to backgroundColor at the highest.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

[AddComponentMenu("UI/Effects/Gradient")]
public class GradientUI : BaseMeshEffect {

    public Color gradientColor = Color.black;
    public Color backgroundColor = Color.black;

    public override void ModifyMesh(VertexHelper helper) {
    	if (!IsActive() || helper.currentVertCount == 0) {
            return;
        }

        var vertices = new List<UIVertex>();
        helper.GetUIVertexStream(vertices);

        // Find the top and bottom of the element
		float bottomY = vertices[0].position.y;
		float topY = vertices[0].position.y;

		for (int i = 1; i < vertices.Count; i ++) {
			float y = vertices[i].position.y;
			if (y > topY) {
				topY = y;
			} else if (y < bottomY) {
				bottomY = y;
			}
		}

		// This height is the divisor that turns each vertex's y into a 0–1 blend factor.
		float uiElementHeight = topY - bottomY;

		// Set the vertex color
		UIVertex vertex = new UIVertex();
		for (int i = 0; i < helper.currentVertCount; i ++) {
			helper.PopulateUIVertex(ref vertex, i);
			// For example, with bottom -50 and top 50, a vertex at y 0 gets an even mix of the two
			// colors.
			vertex.color = Color.Lerp(gradientColor, backgroundColor, (vertex.position.y - bottomY) / uiElementHeight);
			helper.SetUIVertex(vertex, i);
		}
    }
}
