using UnityEngine;
using System;

/// <summary>
/// One corner of a quad: position, texture coordinate and colour.
/// </summary>
[Serializable]
public struct VertData {
	public Vector3 pos;
	public Vector2 uv;
	public Color color;

	public VertData(Vector3 pos, Vector2 uv, Color color) {
		this.pos = pos;
		this.uv = uv;
		this.color = color;
	}
}
