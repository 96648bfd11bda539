/*
 * Builds sprites from ImgDB textures and caches them per (scope, key) pair in a static dictionary
 * shared by every instance.
 */
using System.Collections.Generic;
using UnityEngine;

using ValdaNo.Data;

namespace ValdaNo.Services
{

    public class ImagesSvc : MonoBehaviour
    {
        private static readonly Dictionary<(string, string), Sprite> cache = new Dictionary<(string, string), Sprite>();
        public static ImagesSvc I { get; private set; }

        private static Sprite GetCachedSprite(string scope, string key, Texture2D texture)
        {
            if(cache.TryGetValue((scope, key), out var sprite)) return sprite;
            return cache.ForceAdd((scope, key), Build(texture));
        }

        private static Sprite Build(Texture2D texture)
        {
            // The sprite covers the whole texture with a centred pivot; a missing texture gives
            // null.
            return texture == null ? null :
                Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        }

        void Awake()
        {
            I = this;
        }

        public Sprite Get(string key, IImageScope scope) => Get(key, scope?.prefix);

        public Sprite Get(string key, string scope)
        {
            // A null key returns null before any lookup; the scope may be null.
            return key == null ? null : GetCachedSprite(scope, key, ImgDB.Get(scope, key));
        }
    }
}
