/*
 * A ScriptableObject listing every sprite collection. GetInstance loads it from Resources under
 * "GeekSprites" on every call, and the static helpers all read through that call.
 */
using UnityEngine;
using System.Collections.Generic;

public class GeekSpriteIndex : ScriptableObject {
    /// <summary>
    /// The file name in this path matches the name GetInstance passes to Resources.Load.
    /// </summary>
    public const string indexPath = "Assets/Resources/GeekSprites.asset";

    /// <summary>
    /// Parallel arrays in which guids[i] and names[i] describe the same collection.
    /// </summary>
    public class CollectionNames {
        public string[] guids;
        public string[] names;
    }

    public List<GeekSpriteCollection> collections = new List<GeekSpriteCollection>();

    public static CollectionNames GetCollections() {
        var index = GetInstance();
        CollectionNames result = new CollectionNames();
        result.guids = new string[index.collections.Count];
        result.names = new string[index.collections.Count];

        for (int i = 0; i < result.guids.Length; i++) {
            result.names[i] = index.collections[i].niceName;
            result.guids[i] = index.collections[i].managerGUID;
        }

        return result;
    }

    /// <summary>
    /// Returns a reference to the first sprite of the first collection, or null if there are no
    /// collections or the first one has no sprites.
    /// </summary>
    public static GeekSpriteReference GetDefault() {
        if (GetInstance().collections.Count == 0) {
            return null;
        }

        if (GetInstance().collections[0].sprites.Count == 0) {
            return null;
        }

        return new GeekSpriteReference(GetInstance().collections[0].managerGUID, GetInstance().collections[0].sprites[0].textureGUID);
    }

    public static GeekSpriteCollection GetCollection(string name) {
        foreach (GeekSpriteCollection collection in GetInstance().collections) {
            // Either the managerGUID or the display name can match, and the first match is
            // returned.
            if (collection.managerGUID == name || collection.niceName == name) {
                return collection;
            }
        }
        return null;
    }

    public static GeekSpriteIndex GetInstance() {
        // The as cast yields null if the asset is missing or is of another type.
        return Resources.Load("GeekSprites") as GeekSpriteIndex;
    }
}
