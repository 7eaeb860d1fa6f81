/*
 * Lays out a nine-piece frame around this center sprite by sizing, coloring and placing edge and
 * corner pieces in Rescale. It first disables the other sizing components in its children so that
 * only this one drives them. It then rebuilds the center with a vertical gradient and runs the
 * base rescale. Next it rebuilds the edges in matched pairs, and only afterwards positions them
 * against the center's corners. The corners take solid colors from the center's gradient ends.
 */
using UnityEngine;

[ExecuteInEditMode]
public class GeekSprite9Slice : GeekSpriteWorldSizing {
    public GeekSpriteWorldSizing leftSprite;
    public GeekSpriteWorldSizing rightSprite;
    public GeekSpriteWorldSizing topSprite;
    public GeekSpriteWorldSizing bottomSprite;

    public GeekSprite topLeftSprite;
    public GeekSprite topRightSprite;
    public GeekSprite bottomLeftSprite;
    public GeekSprite bottomRightSprite;

    /// <summary>
    /// Applied as config.scale to the center and every piece, so all of them share one scale
    /// factor.
    /// </summary>
    public float scaleAll = 1.0f;

    public override void Rescale() {
        // GetComponentsInChildren also returns this component, which is why it is skipped in the
        // loop.
        var childSizings = GetComponentsInChildren<GeekSpriteWorldSizing>();

        for (int i = 0; i < childSizings.Length; i++) {
            if (childSizings[i] == this) {
                continue;
            }

            childSizings[i].enabled = false;
        }

        sprite.config.scale = scaleAll;
        // The center uses a vertical gradient, and the side pieces below reuse its colors so the
        // gradient runs through them.
        sprite.config.colorType = SpriteConfigData.ColorType.GRADIENT_VERTICAL;
        sprite.RegenerateMesh();

        base.Rescale();

        // Read once here and reused to place every edge and corner below.
        var centerQuad = sprite.currentQuadData;

        // Left and right are only handled together, and a lone side piece is ignored.
        if (leftSprite != null && rightSprite != null) {
            leftSprite.worldSizeY = this.worldSizeY;
            rightSprite.worldSizeY = this.worldSizeY;
            leftSprite.worldSizeX = 0.0f;
            rightSprite.worldSizeX = 0.0f;
            leftSprite.sprite.config.scale = rightSprite.sprite.config.scale = scaleAll;
            leftSprite.sprite.config.colorType = rightSprite.sprite.config.colorType = SpriteConfigData.ColorType.GRADIENT_VERTICAL;
            // This assigns the same array object, so left, right and center share one colors
            // array, and editing it changes all three.
            leftSprite.sprite.config.colors = rightSprite.sprite.config.colors = sprite.config.colors;

            // Meshes are rebuilt with the new scale and colors before each piece's Rescale runs.
            leftSprite.sprite.RegenerateMesh();
            rightSprite.sprite.RegenerateMesh();

            leftSprite.Rescale();
            rightSprite.Rescale();
        }

        if (topSprite != null && bottomSprite != null) {
            topSprite.worldSizeX = this.worldSizeX;
            bottomSprite.worldSizeX = this.worldSizeX;
            topSprite.worldSizeY = 0.0f;
            bottomSprite.worldSizeY = 0.0f;
            topSprite.sprite.config.scale = bottomSprite.sprite.config.scale = scaleAll;
            topSprite.sprite.config.colorType = bottomSprite.sprite.config.colorType = SpriteConfigData.ColorType.SOLID;
            // Bottom takes colors[3] and top takes colors[0], each as a solid color, so the array
            // must hold at least four entries.
            bottomSprite.sprite.config.colors = new Color[] { sprite.config.colors[3], sprite.config.colors[3], sprite.config.colors[3], sprite.config.colors[3] };
            topSprite.sprite.config.colors = new Color[] { sprite.config.colors[0], sprite.config.colors[0], sprite.config.colors[0], sprite.config.colors[0] };

            topSprite.sprite.RegenerateMesh();
            bottomSprite.sprite.RegenerateMesh();

            topSprite.Rescale();
            bottomSprite.Rescale();
        }

        // Positioning happens in a second pass, after both edge pairs have been rebuilt and
        // rescaled.
        if (leftSprite != null && rightSprite != null) {
            leftSprite.transform.parent = this.transform;
            rightSprite.transform.parent = this.transform;

            var leftQuad = leftSprite.sprite.currentQuadData;
            var rightQuad = rightSprite.sprite.currentQuadData;

            leftSprite.transform.localPosition = -leftQuad.topRight.pos + centerQuad.topLeft.pos;
            rightSprite.transform.localPosition = -rightQuad.topLeft.pos + centerQuad.topRight.pos;
        }

        if (topSprite != null && bottomSprite != null) {
            topSprite.transform.parent = this.transform;
            bottomSprite.transform.parent = this.transform;

            var topQuad = topSprite.sprite.currentQuadData;
            var bottomQuad = bottomSprite.sprite.currentQuadData;

            // The top piece's top-left corner is placed on the center's bottom-left, and the
            // bottom piece's bottom-left on the center's top-left.
            topSprite.transform.localPosition = -topQuad.topLeft.pos + centerQuad.bottomLeft.pos;
            bottomSprite.transform.localPosition = -bottomQuad.bottomLeft.pos + centerQuad.topLeft.pos;
        }

        // Unlike the edges, corner pieces are not reparented here, so each localPosition is
        // relative to its current parent.
        if (topLeftSprite != null) {
            topLeftSprite.config.scale = scaleAll;
            topLeftSprite.config.colorType = SpriteConfigData.ColorType.SOLID;
            // The top corners use colors[0], and the bottom corners below use colors[2].
            topLeftSprite.config.colors = new Color[] { sprite.config.colors[0], sprite.config.colors[0], sprite.config.colors[0], sprite.config.colors[0] };
            topLeftSprite.RegenerateMesh();

            var topLeftQuad = topLeftSprite.currentQuadData;
            topLeftSprite.transform.localPosition = -topLeftQuad.topRight.pos + centerQuad.bottomLeft.pos;
        }

        if (topRightSprite != null) {
            topRightSprite.config.scale = scaleAll;
            topRightSprite.config.colorType = SpriteConfigData.ColorType.SOLID;
            topRightSprite.config.colors = new Color[] { sprite.config.colors[0], sprite.config.colors[0], sprite.config.colors[0], sprite.config.colors[0] };
            topRightSprite.RegenerateMesh();

            var topRightQuad = topRightSprite.currentQuadData;
            topRightSprite.transform.localPosition = -topRightQuad.topLeft.pos + centerQuad.bottomRight.pos;
        }

        if (bottomLeftSprite != null) {
            bottomLeftSprite.config.scale = scaleAll;
            bottomLeftSprite.config.colorType = SpriteConfigData.ColorType.SOLID;
            bottomLeftSprite.config.colors = new Color[] { sprite.config.colors[2], sprite.config.colors[2], sprite.config.colors[2], sprite.config.colors[2] };
            bottomLeftSprite.RegenerateMesh();

            var bottomLeftQuad = bottomLeftSprite.currentQuadData;
            bottomLeftSprite.transform.localPosition = -bottomLeftQuad.bottomRight.pos + centerQuad.topLeft.pos;
        }

        if (bottomRightSprite != null) {
            bottomRightSprite.config.scale = scaleAll;
            bottomRightSprite.config.colorType = SpriteConfigData.ColorType.SOLID;
            bottomRightSprite.config.colors = new Color[] { sprite.config.colors[2], sprite.config.colors[2], sprite.config.colors[2], sprite.config.colors[2] };
            bottomRightSprite.RegenerateMesh();

            var bottomRightQuad = bottomRightSprite.currentQuadData;
            bottomRightSprite.transform.localPosition = -bottomRightQuad.bottomLeft.pos + centerQuad.topRight.pos;
        }
    }
}
