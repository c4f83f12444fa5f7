using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The component through which Lua scripts get a GameObject of their own.
/// </summary>
public class LuaBehaviour : MonoBehaviour
{
}

namespace BravaVanUnityContainerCore.ContainerCoreXLua.LuaBehaviour
{
    public static class LuaExtensions
    {
        public static Texture2D[] ToTextureArray(this List<Object> objects)
        {
            return ContainerCoreMain.Extensions.ToTextureArray(objects);
        }
    }
}
