using UnityEngine;

namespace AssetBundleBrowser.AssetBundlePacker
{
    public static class Common
    {
        /// <summary>
        /// Instantiates the prefab at a Resources path under parent, or at the scene root when parent is null.
        /// </summary>
        public static GameObject InstantiateDump(string path, GameObject parent)
        {
            return Object.Instantiate(Resources.Load<GameObject>(path), parent ? parent.transform : null);
        }
    }
}
