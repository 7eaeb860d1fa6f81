// Stand-in for the tk2d sprite plug-in: a text mesh (its text shows as set; Commit has nothing to rebuild)
// and a sprite's colour.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour {
	public string text = string.Empty;

	public void Commit() { }
}

public class tk2dSprite : MonoBehaviour {
	public Color color = Color.white;
}
