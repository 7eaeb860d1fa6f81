/*
 * A sprite reference that also carries its own layout config, so each animation frame can apply
 * different settings.
 */
using UnityEngine;
using System;

[Serializable]
public class AnimatedGeekSpriteReference : GeekSpriteReference {
    public SpriteConfigData config = new SpriteConfigData();

    public AnimatedGeekSpriteReference(string collectionGUID, string textureGUID) : base(collectionGUID, textureGUID) {}
}
