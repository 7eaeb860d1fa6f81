/*
 * Keeps two side sprites attached to the center GeekSprite's edges. On Start and after every
 * center regeneration it parents each side to the center and moves it so that their edges meet.
 * The handler is subscribed only while enabled.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof (GeekSprite))]
public class GeekSprite3Slice : MonoBehaviour {
    private GeekSprite centerSprite;

    public GeekSprite leftSprite;
    public GeekSprite rightSprite;

    void Awake() {
        // Cached in Awake because OnEnable, which runs before Start, needs it to subscribe.
        centerSprite = GetComponent<GeekSprite>();
    }

    void OnEnable() {
        centerSprite.OnSpriteRegenerated += HandleSpriteRengeration;
    }

    void OnDisable() {
        centerSprite.OnSpriteRegenerated -= HandleSpriteRengeration;
    }

    void Start() {
        HandleSpriteRengeration();
    }

    void HandleSpriteRengeration() {
        var centerQuad = centerSprite.currentQuadData;

        if (leftSprite != null) {
            var leftQuad = leftSprite.currentQuadData;
            leftSprite.transform.parent = centerSprite.transform;
            // Puts the left sprite's top-right corner on the center's top-left; e.g. center
            // top-left (-1, 0.5) and left top-right (0.5, 0.5) gives localPosition (-1.5, 0).
            leftSprite.transform.localPosition = -leftQuad.topRight.pos + centerQuad.topLeft.pos;
        }
        if (rightSprite != null) {
            rightSprite.transform.parent = centerSprite.transform;
            var rightQuad = rightSprite.currentQuadData;
            rightSprite.transform.localPosition = -rightQuad.topLeft.pos + centerQuad.topRight.pos;
        }
    }
}
