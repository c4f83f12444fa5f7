using System;
using System.Runtime.CompilerServices;
using XLua.CSObjectWrap;

namespace XLua
{
    /// <summary>
    /// The translator of every Lua environment: registers the generated wraps, which then set up
    /// their types on first use, and runs InternalGlobalsExtensions' static constructor, which
    /// nothing else would run.
    /// </summary>
    public class ObjectTranslatorExtensions : ObjectTranslator
    {
        public ObjectTranslatorExtensions(IntPtr L) : base(L)
        {
            DelayWrapLoader(typeof(RSG.Promise), RSGPromiseWrap.__Register);
            DelayWrapLoader(typeof(RSG.Promise<UnityEngine.AssetBundle>), RSGPromise_1_UnityEngineAssetBundle_Wrap.__Register);
            RuntimeHelpers.RunClassConstructor(typeof(InternalGlobalsExtensions).TypeHandle);
        }
    }
}
