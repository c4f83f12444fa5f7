// Stand-in for the xLua runtime over KeraLua's Lua 5.4: type registration, the extension-method map and array hooks.
using System;
using System.Collections.Generic;
using System.Reflection;
using KLua = KeraLua.Lua;

namespace XLua
{
    public delegate bool TryArrayGet(Type type, IntPtr L, ObjectTranslator translator, object obj, int index);

    public delegate bool TryArraySet(Type type, IntPtr L, ObjectTranslator translator, object obj, int arrayIdx, int valueIdx);

    public class InternalGlobals
    {
        public static Dictionary<Type, IEnumerable<MethodInfo>> extensionMethodMap = new Dictionary<Type, IEnumerable<MethodInfo>>();
        public static TryArrayGet genTryArrayGetPtr;
        public static TryArraySet genTryArraySetPtr;
    }

    public static class StaticLuaCallbacks
    {
        public static bool __tryArrayGet(Type type, IntPtr L, ObjectTranslator translator, object obj, int index)
        {
            translator.Push(L, ((Array)obj).GetValue(index));
            return true;
        }

        public static bool __tryArraySet(Type type, IntPtr L, ObjectTranslator translator, object obj, int arrayIdx, int valueIdx)
        {
            ((Array)obj).SetValue(translator.GetObject(L, valueIdx, type.GetElementType()), arrayIdx);
            return true;
        }
    }

    // Between Begin*Register and End*Register the stack holds, from -4 up: the metatable (or the
    // class table), the methods (or the class metatable), the getters and the setters.
    public static class Utils
    {
        public const int OBJ_META_IDX = -4, METHOD_IDX = -3, GETTER_IDX = -2, SETTER_IDX = -1;
        public const int CLS_IDX = -4, CLS_GETTER_IDX = -2, CLS_SETTER_IDX = -1;

        public static void BeginObjectRegister(Type type, IntPtr L, ObjectTranslator translator, int meta_count, int method_count, int getter_count, int setter_count, int type_id = -1)
        {
            var l = KLua.FromIntPtr(L);
            l.CreateTable(0, meta_count + 6);
            l.CreateTable(0, method_count);
            l.CreateTable(0, getter_count);
            l.CreateTable(0, setter_count);
        }

        public static void EndObjectRegister(Type type, IntPtr L, ObjectTranslator translator, LuaDLL.lua_CSFunction csIndexer,
            LuaDLL.lua_CSFunction csNewIndexer, Type base_type, LuaDLL.lua_CSFunction arrayIndexer, LuaDLL.lua_CSFunction arrayNewIndexer)
        {
            // This stub ignores csIndexer, csNewIndexer, base_type and both array indexers and
            // passes the four tables to translator.EndRegister, whereas xLua builds the object's
            // __index and __newindex closures from those arguments.
            translator.EndRegister(KLua.FromIntPtr(L), type, translator.metas, translator.objMetaRef);
        }

        public static void BeginClassRegister(Type type, IntPtr L, LuaDLL.lua_CSFunction creator, int class_field_count, int static_getter_count, int static_setter_count)
        {
            var l = KLua.FromIntPtr(L);
            l.CreateTable(0, class_field_count);
            l.CreateTable(0, 3);
            RegisterFunc(L, -1, "__call", creator);
            l.CreateTable(0, static_getter_count);
            l.CreateTable(0, static_setter_count);
        }

        public static void EndClassRegister(Type type, IntPtr L, ObjectTranslator translator)
        {
            translator.EndRegister(KLua.FromIntPtr(L), type, translator.classes, translator.clsMetaRef);
        }

        public static void RegisterFunc(IntPtr L, int idx, string name, LuaDLL.lua_CSFunction func)
        {
            var l = KLua.FromIntPtr(L);
            idx = l.AbsIndex(idx);
            l.PushString(name);
            ObjectTranslatorPool.Instance.Find(L).PushFunc(l, func);
            l.RawSet(idx);
        }
    }
}
