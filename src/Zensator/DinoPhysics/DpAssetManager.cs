/*
 * Caches prefabs and sprites loaded from Unity Resources in two static dictionaries keyed by
 * resource path, so each path is loaded once and later requests get the same object. Instantiate
 * clones the cached prefab. ClearGameAssets empties only the prefab cache, so sprites stay cached.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Zensator.DinoPhysics
{
    public static class DpAssetManager
    {
        public static Dictionary<string, GameObject> Assets = new Dictionary<string, GameObject>();
        public static Dictionary<string, Sprite> Sprites = new Dictionary<string, Sprite>();

        public static GameObject LoadAsset(string assetName)
        {
            if (Assets.ContainsKey(assetName))
                return Assets[assetName];

            // A path that loads nothing, or loads an asset that is not a GameObject, is stored as
            // null and is not loaded again until the cache is cleared.
            GameObject asset = Resources.Load(assetName) as GameObject;

            Assets[assetName] = asset;
            return asset;
        }

        public static GameObject Instantiate(string assetName)
        {
            return UnityEngine.Object.Instantiate(LoadAsset(assetName));
        }

        public static void ClearGameAssets()
        {
            Assets.Clear();
        }

        public static Sprite LoadSprite(string spriteName)
        {
            if (Sprites.ContainsKey(spriteName))
                return Sprites[spriteName];

            Sprite sprite = Resources.Load<Sprite>(spriteName);
            Sprites[spriteName] = sprite;
            return sprite;
        }
    }
}
