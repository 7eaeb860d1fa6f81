/*
 * A serializable pointer to a sprite by collection GUID and texture GUID. It is resolved through
 * the sprite index on every property access, with nothing cached.
 */
using UnityEngine;
using System;

[Serializable]
public class GeekSpriteReference {
    public string textureGUID = string.Empty;
    public string collectionGUID = string.Empty;

    public GeekSpriteData sprite {
        // This needs the collection to resolve, which IsValid checks.
        get { return collection.GetSprite(textureGUID); }
    }

    public GeekSpriteCollection collection {
        get { return GeekSpriteIndex.GetCollection(collectionGUID); }
    }

    public QuadData data {
        get { return sprite.data; }
    }

    public GeekSpriteReference(string collectionID, string textureID) {
        this.collectionGUID = collectionID;
        this.textureGUID = textureID;
    }

    public bool IsValid() {
        // The cheap string checks run before the index lookups. Because lookups also match names,
        // names stored here also validate.
        if (string.IsNullOrEmpty(collectionGUID))
            return false;

        if (string.IsNullOrEmpty(textureGUID))
            return false;

        if (collection == null || sprite == null)
            return false;

        return true;
    }

    public override string ToString ()
    {
        return string.Format ("[GeekSpriteReference: collectionGUID={0} textureGUID={1}]", collectionGUID, textureGUID);
    }
}
