using UnityEngine;

/// <summary>
/// Stretches its sprite to worldSizeX by worldSizeY; a size of zero leaves that side as the
/// sprite has it.
/// </summary>
[ExecuteInEditMode]
[RequireComponent(typeof(GeekSprite))]
public class GeekSpriteWorldSizing : MonoBehaviour {
	public float worldSizeX = 0f;
	public float worldSizeY = 0f;

	public GeekSprite sprite {
		get { return GetComponent<GeekSprite>(); }
	}

	void Start() {
		Rescale();
	}

	public virtual void Rescale() {
		QuadData quad = sprite.originalQuadData;
		// Like the sprite itself, a sprite with no art has nothing to size.
		if (quad == null) return;
		if (worldSizeX > 0f) sprite.config.scaleX = worldSizeX / (quad.meshWidth * sprite.config.scale);
		if (worldSizeY > 0f) sprite.config.scaleY = worldSizeY / (quad.meshHeight * sprite.config.scale);
		sprite.RegenerateMesh();
	}
}
