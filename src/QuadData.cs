using UnityEngine;
using System;

/// <summary>
/// A quad's four corners, in mesh order top left, top right, bottom right, bottom left. Read from
/// a mesh, the corners are its outermost vertices, so a tiled mesh gives its whole area.
/// </summary>
[Serializable]
public class QuadData {
	public VertData topLeft;
	public VertData topRight;
	public VertData bottomRight;
	public VertData bottomLeft;

	public float meshWidth {
		get { return topRight.pos.x - topLeft.pos.x; }
	}

	public float meshHeight {
		get { return topLeft.pos.y - bottomLeft.pos.y; }
	}

	public QuadData() {
	}

	public QuadData(Mesh mesh) {
		Vector3[] v = mesh.vertices;
		int tl = 0, tr = 0, br = 0, bl = 0;
		for (int i = 1; i < v.Length; i++) {
			if (v[i].x - v[i].y < v[tl].x - v[tl].y) tl = i;
			if (v[i].x + v[i].y > v[tr].x + v[tr].y) tr = i;
			if (v[i].x - v[i].y > v[br].x - v[br].y) br = i;
			if (v[i].x + v[i].y < v[bl].x + v[bl].y) bl = i;
		}
		topLeft = Vert(mesh, tl);
		topRight = Vert(mesh, tr);
		bottomRight = Vert(mesh, br);
		bottomLeft = Vert(mesh, bl);
	}

	static VertData Vert(Mesh mesh, int i) {
		Vector2[] uv = mesh.uv;
		Color[] colors = mesh.colors;
		// A mesh may have no uvs or colours; those corners read as zero and white.
		return new VertData(mesh.vertices[i], i < uv.Length ? uv[i] : Vector2.zero, i < colors.Length ? colors[i] : Color.white);
	}

	/// <summary>
	/// Writes the quad, scaled and then offset, into the arrays at vertex index start, with its two
	/// triangles at start / 4 * 6.
	/// </summary>
	public void PushTo(ref Vector3[] verts, ref Vector2[] uvs, ref int[] indices, ref Color[] colors, Vector3 offset, int start, float scaleX, float scaleY) {
		VertData[] corners = { topLeft, topRight, bottomRight, bottomLeft };
		for (int i = 0; i < 4; i++) {
			verts[start + i] = new Vector3(corners[i].pos.x * scaleX, corners[i].pos.y * scaleY, corners[i].pos.z) + offset;
			uvs[start + i] = corners[i].uv;
			colors[start + i] = corners[i].color;
		}
		int[] triangles = { 0, 1, 2, 0, 2, 3 };
		for (int i = 0; i < 6; i++) {
			indices[start / 4 * 6 + i] = start + triangles[i];
		}
	}

	public void CreateTo(ref Mesh mesh) {
		Vector3[] verts = new Vector3[4];
		Vector2[] uvs = new Vector2[4];
		int[] indices = new int[6];
		Color[] colors = new Color[4];
		PushTo(ref verts, ref uvs, ref indices, ref colors, Vector3.zero, 0, 1f, 1f);
		mesh.Clear();
		mesh.vertices = verts;
		mesh.uv = uvs;
		mesh.colors = colors;
		mesh.triangles = indices;
		mesh.RecalculateBounds();
	}
}
