using System;
using System.Collections.Generic;
using System.Linq;
using TORVILOR.MODULE;
using UnityEngine;
using UnityEngine.EventSystems;
using Object = UnityEngine.Object;

namespace ContainerCoreMain
{
    public static class Extensions
    {
        public static void OnUpClick(this GameObject go, Action<GameObject, PointerEventData> onUp)
        {
            EventTriggerListener.Get(go).OnUp += onUp;
        }

        /// <summary>
        /// The texture's aspect fitted inside width x height, times scale; centered puts the rect in
        /// the middle of that box instead of at its origin.
        /// </summary>
        public static Rect BestFit(this Texture texture, float width, float height, float scale, bool centered = default)
        {
            float fit = Mathf.Min(width / texture.width, height / texture.height) * scale;
            Vector2 size = new Vector2(texture.width * fit, texture.height * fit);
            Vector2 position = centered ? (new Vector2(width, height) - size) / 2 : Vector2.zero;
            return new Rect(position, size);
        }

        public static Texture2D[] ToTextureArray(this List<Object> objects)
        {
            return objects.OfType<Texture2D>().ToArray();
        }

        /// <summary>
        /// "Root/Child/Grandchild": the root is found among the active scene objects, the rest below it
        /// whether active or not.
        /// </summary>
        public static Transform FindByHierarchyPath(this string path)
        {
            string[] names = path.Split(new[] { '/' }, 2);
            GameObject root = GameObject.Find(names[0]);
            if (!root)
            {
                return null;
            }
            return names.Length == 1 ? root.transform : root.transform.Find(names[1]);
        }

        /// <summary>
        /// A width x height texture holding the atlas pixels of rect, sampled to the nearest pixel.
        /// </summary>
        public static Texture2D CreateTextureFromAtlas(this Texture2D atlas, Rect rect, int width, int height)
        {
            Color[] source = atlas.GetPixels((int)rect.x, (int)rect.y, (int)rect.width, (int)rect.height);
            Color[] pixels = new Color[width * height];
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    pixels[y * width + x] = source[(int)(y * rect.height / height) * (int)rect.width + (int)(x * rect.width / width)];
                }
            }
            Texture2D texture = new Texture2D(width, height);
            texture.SetPixels(pixels);
            texture.Apply();
            return texture;
        }
    }
}
