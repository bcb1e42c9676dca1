/*
 * A UI graphic that builds its geometry either from an assigned mesh or, without one, from a
 * vertex array laid out as a strip of pairs. Both paths scale x and y by the rect's width and
 * height, so a vertex at (0.5, 0.5) in a 200 by 100 rect lands at (100, 50). It runs in edit mode
 * too, so the shape updates in the editor.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections.Generic;

namespace Renravio.UI
{

	[ExecuteInEditMode]
	public class Krakel : Graphic
	{

		#region inspector properties

		[SerializeField]
		protected Mesh mesh;

		[SerializeField]
		protected Vector3[] vertices = new Vector3[0];

		#endregion
	
		protected override void OnPopulateMesh(VertexHelper vh)
		{
			if(mesh != null)
				PopulateByMesh(vh);
			else
				PopulateByArray(vh);
		}

		protected void PopulateByMesh(VertexHelper vh)
		{

			// Given properties
			Rect r = rectTransform.rect;
			float w = r.width;
			float h = r.height;

			// converted mesh properties
			Vector3[] vert = mesh.vertices;
			Vector2[] uv = mesh.uv;
			Color[] col = mesh.colors;

			// the new stream
			List<UIVertex> stream = new List<UIVertex>(vert.Length);

			// make sure, that the colors are specified
			if(col == null || col.Length < vert.Length){

				// Missing colours are replaced by black whose alpha ramps along the vertices: with
				// five vertices the alphas are 0, 0.25, 0.5, 0.75 and 1.
				col = new Color[vert.Length];
				for(int n=0; n<col.Length; n++)
					col[n].a = (float)n / (float)(col.Length - 1);

			}

			UIVertex simpleVert = UIVertex.simpleVert;

			//  generate stream considering if uvs are specified
			if(uv == null || uv.Length != vert.Length){

				for(int n=0; n<vert.Length; n++){

					simpleVert.position = new Vector3(vert[n].x * w, vert[n].y * h, vert[n].z);
					simpleVert.color = col[n];
				

					stream.Add(simpleVert);
				}
			
			}else{

				for(int n=0; n<vert.Length; n++){

					simpleVert.position = new Vector3(vert[n].x * w, vert[n].y * h, vert[n].z);
					simpleVert.color = col[n];
					simpleVert.uv0 = uv[n];

					stream.Add(simpleVert);
				}

			}

			// write the processed data to the vertexhelper
			vh.Clear();
			List<int> tris = new List<int>(mesh.triangles);
			
			vh.AddUIVertexStream(stream, tris);
		
		
		}

		protected void PopulateByArray(VertexHelper vh)
		{

			// Given properties
			Rect r = rectTransform.rect;
			float w = r.width;
			float h = r.height;

			// always populate
			vh.Clear();

			// generate the vertices
			Vector3[] vert = vertices;
			UIVertex simpleVert = UIVertex.simpleVert;
			UnityEngine.Color32 col = color;

			for(int n=0; n<vert.Length; n++){

				simpleVert.position = new Vector3(vert[n].x * w, vert[n].y * h, vert[n].z);

				// z stays in the position and also becomes the alpha byte, so it is read on a 0 to
				// 255 scale.
				col.a = (byte)vert[n].z;
				simpleVert.color = col;

				vh.AddVert(simpleVert);

			}

			// generate the triangles
			for(int n=0; n< vert.Length / 2 - 1; n++){

				int i = n * 2;

				vh.AddTriangle(i, i+1, i+3);
				vh.AddTriangle(i, i+3, i+2);
			}

		}

	}
}
