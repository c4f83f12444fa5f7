// Stand-in for the xLua runtime over KeraLua's Lua 5.4: a Lua environment with its globals.
using System;
using System.Text;
using KeraLua;
using KLua = KeraLua.Lua;

namespace XLua
{
    public class LuaException : Exception
    {
        public LuaException(string message) : base(message) { }
    }

    public class LuaTable
    {
        readonly KLua L;
        readonly ObjectTranslator translator;
        readonly int reference;

        internal LuaTable(KLua L, ObjectTranslator translator, int reference)
        {
            this.L = L;
            this.translator = translator;
            this.reference = reference;
        }

        public void Set<TKey, TValue>(TKey key, TValue value)
        {
            L.RawGetInteger(LuaRegistry.Index, reference);
            translator.Push(L, key);
            translator.Push(L, value);
            // The key is set raw here, skipping any __newindex, unlike xLua, whose Set goes
            // through metamethods.
            L.RawSet(-3);
            L.Pop(1);
        }
    }

    public class LuaEnv : IDisposable
    {
        readonly KLua L = new KLua(true) { Encoding = Encoding.UTF8 };
        readonly ObjectTranslator translator;

        public LuaTable Global { get; }

        public LuaEnv()
        {
            translator = new ObjectTranslatorExtensions(L.Handle);
            L.PushGlobalTable();
            Global = new LuaTable(L, translator, L.Ref(LuaRegistry.Index));
        }

        // Results come back as C# values: integers as long, other numbers as double, tables and
        // functions as null.
        public object[] DoString(string chunk, string chunkName = "chunk")
        {
            int top = L.GetTop();
            if (L.LoadString(chunk, chunkName) != LuaStatus.OK || L.PCall(0, -1, 0) != LuaStatus.OK)
            {
                var message = L.ToString(-1, false);
                L.SetTop(top);
                throw new LuaException(message);
            }
            var results = new object[L.GetTop() - top];
            for (int i = 0; i < results.Length; i++) results[i] = translator.GetObject(L, top + 1 + i, typeof(object));
            L.SetTop(top);
            return results;
        }

        /// <summary>
        /// Disposal goes ahead even while C# delegates still hold Lua functions, unlike xLua, which
        /// throws InvalidOperationException then.
        /// </summary>
        public void Dispose()
        {
            translator.disposed = true;
            L.Dispose();
            ObjectTranslatorPool.Instance.translators.Remove(translator.id);
        }
    }
}
