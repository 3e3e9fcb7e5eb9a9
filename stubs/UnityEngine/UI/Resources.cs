// Stands in for UnityEngine.Resources. There are no asset files: art (sprites, textures,
// materials, fonts, audio clips) loads as a blank placeholder named after the path's last part,
// the same object for the same path until unloaded; anything else is not found (null).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path, Type type)
        {
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }
            string key = type.FullName + ":" + path;
            Object found;
            if (loaded.TryGetValue(key, out found) && found != null)
            {
                return found;
            }
            Object made;
            if (type == typeof(Sprite))
            {
                made = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
            }
            else if (type == typeof(Texture2D) || type == typeof(Texture))
            {
                made = new Texture2D(1, 1);
            }
            else if (type == typeof(Material) || type == typeof(Font) || type == typeof(AudioClip))
            {
                made = (Object)Activator.CreateInstance(type);
            }
            else
            {
                return null;
            }
            made.name = path.Substring(path.LastIndexOf('/') + 1);
            loaded[key] = made;
            return made;
        }

        public static void UnloadAsset(Object asset)
        {
            if (asset == null)
            {
                return;
            }
            List<string> keys = new List<string>();
            foreach (KeyValuePair<string, Object> pair in loaded)
            {
                if (ReferenceEquals(pair.Value, asset))
                {
                    keys.Add(pair.Key);
                }
            }
            foreach (string k in keys)
            {
                loaded.Remove(k);
            }
        }
    }
}
