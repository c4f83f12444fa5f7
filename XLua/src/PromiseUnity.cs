using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace RSG
{
    /// <summary>
    /// A promise of a Unity asset; PromiseExtensions hand the resolved asset on as the type the
    /// script wants.
    /// </summary>
    public class PromiseUnity : Promise<Object>
    {
    }

    public static class PromiseExtensions
    {
        public static PromiseUnity ToTexture2D(this PromiseUnity promise, Action<Texture2D> callback)
        {
            promise.Then(asset => callback(asset as Texture2D));
            return promise;
        }

        public static PromiseUnity ToGameObject(this PromiseUnity promise, Action<GameObject> callback)
        {
            promise.Then(asset => callback(asset as GameObject));
            return promise;
        }

        public static PromiseUnity ToGameObjectInstantiate(this PromiseUnity promise, Action<GameObject> callback, Transform parent)
        {
            promise.Then(asset => callback(Object.Instantiate(asset as GameObject, parent)));
            return promise;
        }

        public static PromiseUnity ToTransform(this PromiseUnity promise, Action<Transform> callback)
        {
            promise.Then(asset => callback(As<Transform>(asset)));
            return promise;
        }

        public static PromiseUnity ToLuaBehaviour(this PromiseUnity promise, Action<LuaBehaviour> callback)
        {
            promise.Then(asset => callback(As<LuaBehaviour>(asset)));
            return promise;
        }

        /// <summary>
        /// A component asset as it is, or the component of that type on a GameObject asset.
        /// </summary>
        private static T As<T>(Object asset) where T : Component
        {
            GameObject go = asset as GameObject;
            return go ? go.GetComponent<T>() : asset as T;
        }
    }
}
