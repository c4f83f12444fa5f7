// Stand-in for the xLua runtime over KeraLua's Lua 5.4: the Lua API calls that the generated wraps make.
using System;
using KeraLua;
using KLua = KeraLua.Lua;

namespace XLua
{
    public enum LuaTypes
    {
        LUA_TNONE = -1, LUA_TNIL, LUA_TBOOLEAN, LUA_TLIGHTUSERDATA, LUA_TNUMBER, LUA_TSTRING, LUA_TTABLE, LUA_TFUNCTION, LUA_TUSERDATA, LUA_TTHREAD
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class MonoPInvokeCallbackAttribute : Attribute
    {
        public MonoPInvokeCallbackAttribute(Type type) { }
    }

    public static class LuaDLL
    {
        public delegate int lua_CSFunction(IntPtr L);

        public static class Lua
        {
            public static int lua_gettop(IntPtr L) => KLua.FromIntPtr(L).GetTop();

            public static LuaTypes lua_type(IntPtr L, int idx) => (LuaTypes)(int)KLua.FromIntPtr(L).Type(idx);

            public static double lua_tonumber(IntPtr L, int idx) => KLua.FromIntPtr(L).ToNumber(idx);

            public static string lua_tostring(IntPtr L, int idx) => KLua.FromIntPtr(L).ToString(idx, false);

            public static bool lua_toboolean(IntPtr L, int idx) => KLua.FromIntPtr(L).ToBoolean(idx);

            public static void lua_pushboolean(IntPtr L, bool b) => KLua.FromIntPtr(L).PushBoolean(b);

            public static void lua_pushstring(IntPtr L, string s)
            {
                if (s == null) KLua.FromIntPtr(L).PushNil();
                else KLua.FromIntPtr(L).PushString(s);
            }

            public static void xlua_pushinteger(IntPtr L, int n) => KLua.FromIntPtr(L).PushInteger(n);

            public static bool xlua_is_eq_str(IntPtr L, int idx, string s) => KLua.FromIntPtr(L).Type(idx) == LuaType.String && lua_tostring(L, idx) == s;

            // Never longjmps: pushes the error sentinel and the message; the Lua function wrapping
            // every C# function raises the error once the C# frames are gone.
            public static int luaL_error(IntPtr L, string msg)
            {
                var l = KLua.FromIntPtr(L);
                l.GetField(LuaRegistry.Index, ObjectTranslator.ErrKey);
                l.PushString(msg);
                return 2;
            }
        }
    }
}
