// Stand-in for the xLua runtime over KeraLua's Lua 5.4: C# objects as Lua userdata, Lua values as C# values.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using KeraLua;
using KLua = KeraLua.Lua;

namespace XLua
{
    public class ObjectTranslatorPool
    {
        public static readonly ObjectTranslatorPool Instance = new ObjectTranslatorPool();
        internal readonly Dictionary<long, ObjectTranslator> translators = new Dictionary<long, ObjectTranslator>();
        long last;

        internal long Add(ObjectTranslator translator)
        {
            translators[++last] = translator;
            return last;
        }

        public ObjectTranslator Find(IntPtr L)
        {
            var l = KLua.FromIntPtr(L);
            l.GetField(LuaRegistry.Index, "xlua_translator");
            long id = l.ToInteger(-1);
            l.Pop(1);
            return translators[id];
        }
    }

    class LuaFn
    {
        readonly ObjectTranslator translator;
        readonly int reference;

        public LuaFn(ObjectTranslator translator, int reference)
        {
            this.translator = translator;
            this.reference = reference;
        }

        ~LuaFn()
        {
            lock (translator.deadRefs) translator.deadRefs.Add(reference);
        }

        public object Call(Type ret, object[] args) => translator.Call(reference, ret, args);
    }

    public class ObjectTranslator
    {
        internal const string ErrKey = "xlua_err";
        const string Boot = @"
local E, write, eq, gc, str, oidx, onew, cidx, nidx = ...
local function chk(a, ...) if rawequal(a, E) then error((...), 0) end return a, ... end
local function wrap(f) return function(...) return chk(f(...)) end end
eq, str, oidx, onew, cidx = wrap(eq), wrap(str), wrap(oidx), wrap(onew), wrap(cidx)
print = function(...) local t = table.pack(...) for i = 1, t.n do t[i] = tostring(t[i]) end write(table.concat(t, '\t')) end
CS = setmetatable({['.ns'] = ''}, {__index = wrap(nidx)})
return wrap, function(mt, m, g, s)
  mt.__eq, mt.__gc, mt.__tostring, mt.__csobj = eq, gc, str, true
  mt.__index = function(o, k) local v = m[k] if v ~= nil then return v end v = g[k] if v ~= nil then return v(o) end return oidx(o, k) end
  mt.__newindex = function(o, k, v) local f = s[k] if f ~= nil then return f(o, v) end return onew(o, k, v) end
end, function(c, mt, g, s)
  mt.__index = function(t, k) local f = g[k] if f ~= nil then return f() end return cidx(t, k) end
  mt.__newindex = function(t, k, v) local f = s[k] if f ~= nil then return f(v) end error('no static member ' .. tostring(k), 2) end
  setmetatable(c, mt)
end, setmetatable({}, {__mode = 'v'})";
        static readonly object Fail = new object();
        static readonly Dictionary<Type, Func<LuaFn, Delegate>> makers = new Dictionary<Type, Func<LuaFn, Delegate>>();
        internal readonly List<int> deadRefs = new List<int>();
        internal readonly Dictionary<Type, int> metas = new Dictionary<Type, int>(), classes = new Dictionary<Type, int>();
        internal readonly int objMetaRef, clsMetaRef;
        internal readonly long id;
        internal bool disposed;
        readonly KLua main;
        readonly int wrapRef, cacheRef;
        readonly List<LuaFunction> alive = new List<LuaFunction>();
        readonly Dictionary<int, object> objects = new Dictionary<int, object>();
        readonly Dictionary<object, int> ids = new Dictionary<object, int>(ReferenceEqualityComparer.Instance);
        readonly Dictionary<IntPtr, Type> tableTypes = new Dictionary<IntPtr, Type>();
        readonly Dictionary<(IntPtr, Type), WeakReference<Delegate>> delegates = new Dictionary<(IntPtr, Type), WeakReference<Delegate>>();
        readonly Dictionary<Type, Action<IntPtr>> loaders = new Dictionary<Type, Action<IntPtr>>();
        int lastId;

        public ObjectTranslator(IntPtr L)
        {
            var l = main = KLua.FromIntPtr(L);
            id = ObjectTranslatorPool.Instance.Add(this);
            l.PushInteger(id);
            l.SetField((int)LuaRegistry.Index, "xlua_translator");
            l.NewTable();
            l.SetField((int)LuaRegistry.Index, ErrKey);
            l.LoadString(Boot, "xlua");
            l.GetField(LuaRegistry.Index, ErrKey);
            foreach (var f in new LuaDLL.lua_CSFunction[] { Write, Eq, Gc, Str, ObjIndex, ObjNewIndex, ClsIndex, NsIndex }) PushRaw(l, f);
            l.Call(9, 4);
            cacheRef = l.Ref(LuaRegistry.Index);
            clsMetaRef = l.Ref(LuaRegistry.Index);
            objMetaRef = l.Ref(LuaRegistry.Index);
            wrapRef = l.Ref(LuaRegistry.Index);
        }

        public void DelayWrapLoader(Type type, Action<IntPtr> loader) => loaders[type] = loader;

        void PushRaw(KLua l, LuaDLL.lua_CSFunction f)
        {
            LuaFunction fn = L =>
            {
                try { return f(L); }
                catch (Exception e) { return LuaDLL.Lua.luaL_error(L, "c# exception:" + e); }
            };
            alive.Add(fn);
            l.PushCFunction(fn);
        }

        internal void PushFunc(KLua l, LuaDLL.lua_CSFunction f)
        {
            l.RawGetInteger(LuaRegistry.Index, wrapRef);
            PushRaw(l, f);
            l.Call(1, 1);
        }

        internal void EndRegister(KLua l, Type type, Dictionary<Type, int> refs, int fnRef)
        {
            l.PushCopy(-4);
            tableTypes[l.ToPointer(-1)] = type;
            refs[type] = l.Ref(LuaRegistry.Index);
            l.RawGetInteger(LuaRegistry.Index, fnRef);
            l.Insert(-5);
            l.Call(4, 0);
        }

        void Ensure(KLua l, Type t)
        {
            if (metas.ContainsKey(t)) return;
            if (loaders.TryGetValue(t, out var loader)) loader(l.Handle);
            else Reflect(l, t);
        }

        public void Push(IntPtr L, object o) => Push(KLua.FromIntPtr(L), o);

        public void PushAny(IntPtr L, object o) => Push(KLua.FromIntPtr(L), o);

        internal void Push(KLua l, object o)
        {
            if (o == null) { l.PushNil(); return; }
            if (o is bool b) { l.PushBoolean(b); return; }
            if (o is string s) { l.PushString(s); return; }
            var t = o.GetType();
            if (!t.IsEnum)
                switch (Type.GetTypeCode(t))
                {
                    // A decimal becomes a Lua double here and can lose digits, unlike xLua, which
                    // keeps decimals as userdata.
                    case TypeCode.Single: case TypeCode.Double: case TypeCode.Decimal: l.PushNumber(Convert.ToDouble(o)); return;
                    case >= TypeCode.Char and <= TypeCode.UInt64: l.PushInteger(Convert.ToInt64(o)); return;
                }
            Ensure(l, t);
            bool shared = !t.IsValueType;
            l.RawGetInteger(LuaRegistry.Index, cacheRef);
            if (shared && ids.TryGetValue(o, out int old))
            {
                if (l.RawGetInteger(-1, old) == LuaType.UserData) { l.Remove(-2); return; }
                l.Pop(1);
            }
            int id = ++lastId;
            objects[id] = o;
            if (shared) ids[o] = id;
            Marshal.WriteInt32(l.NewUserData(4), id);
            l.RawGetInteger(LuaRegistry.Index, metas[t]);
            l.SetMetaTable(-2);
            l.PushCopy(-1);
            l.RawSetInteger(-3, id);
            l.Remove(-2);
        }

        void PushClass(KLua l, Type t)
        {
            Ensure(l, t);
            l.RawGetInteger(LuaRegistry.Index, classes[t]);
        }

        public object FastGetCSObj(IntPtr L, int index) => Obj(KLua.FromIntPtr(L), index);

        object Obj(KLua l, int i)
        {
            if (!l.IsUserData(i) || l.GetMetaField(i, "__csobj") == LuaType.Nil) return null;
            l.Pop(1);
            return objects.TryGetValue(Marshal.ReadInt32(l.ToUserData(i)), out var o) ? o : null;
        }

        public object GetObject(IntPtr L, int index, Type type) => GetObject(KLua.FromIntPtr(L), index, type);

        internal object GetObject(KLua l, int i, Type t)
        {
            var v = Conv(l, i, t);
            return v != Fail ? v : throw new InvalidCastException($"{l.TypeName(l.Type(i))} at #{i} is not a {t}");
        }

        /// <summary>
        /// A nil counts as assignable to any value type here and converts to its default, unlike
        /// xLua, which rejects nil for a non-nullable value type such as int.
        /// </summary>
        public bool Assignable<T>(IntPtr L, int index) => Conv(KLua.FromIntPtr(L), index, typeof(T)) != Fail;

        public T GetDelegate<T>(IntPtr L, int index) => Conv(KLua.FromIntPtr(L), index, typeof(T)) is T d ? d : default;

        public T[] GetParams<T>(IntPtr L, int index)
        {
            var l = KLua.FromIntPtr(L);
            return Enumerable.Range(index, Math.Max(0, l.GetTop() - index + 1)).Select(i => (T)GetObject(l, i, typeof(T))).ToArray();
        }

        object Conv(KLua l, int i, Type t)
        {
            i = l.AbsIndex(i);
            var type = l.Type(i);
            if (type <= LuaType.Nil) return t.IsValueType ? Activator.CreateInstance(t) : null;
            t = Nullable.GetUnderlyingType(t) ?? t;
            switch (type)
            {
                case LuaType.Boolean:
                    return t.IsAssignableFrom(typeof(bool)) ? l.ToBoolean(i) : Fail;
                case LuaType.String:
                    return t.IsAssignableFrom(typeof(string)) ? l.ToString(i, false) : Fail;
                case LuaType.Number:
                    object n = l.IsInteger(i) ? l.ToInteger(i) : (object)l.ToNumber(i);
                    if (t.IsEnum) return Enum.ToObject(t, Convert.ToInt64(n));
                    if (t == typeof(object)) return n;
                    return Type.GetTypeCode(t) is >= TypeCode.Char and <= TypeCode.Decimal ? Convert.ChangeType(n, t) : Fail;
                case LuaType.UserData:
                    var o = Obj(l, i);
                    if (o != null && t.IsInstanceOfType(o)) return o;
                    break;
                case LuaType.Function:
                    if (typeof(Delegate).IsAssignableFrom(t) && !t.IsAbstract) return ToDelegate(l, i, t);
                    break;
                case LuaType.Table:
                    // A table converts here only to an array, or to a one-argument generic type
                    // that an array or List of its element fits, unlike xLua, which also fills a
                    // class or struct from the table's fields and maps tables to dictionaries.
                    var e = t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericArguments().Length == 1 ? t.GetGenericArguments()[0] : null;
                    if (e == null || !t.IsAssignableFrom(e.MakeArrayType()) && t != typeof(List<>).MakeGenericType(e)) break;
                    var a = Array.CreateInstance(e, (int)l.RawLen(i));
                    for (int k = 0; k < a.Length; k++)
                    {
                        l.RawGetInteger(i, k + 1);
                        var v = Conv(l, -1, e);
                        l.Pop(1);
                        if (v == Fail) return Fail;
                        a.SetValue(v, k);
                    }
                    return t.IsAssignableFrom(a.GetType()) ? a : Activator.CreateInstance(t, a);
            }
            return t == typeof(object) ? null : Fail;
        }

        Delegate ToDelegate(KLua l, int i, Type t)
        {
            lock (deadRefs)
                if (deadRefs.Count > 0)
                {
                    deadRefs.ForEach(r => l.Unref(LuaRegistry.Index, r));
                    deadRefs.Clear();
                    foreach (var k in delegates.Where(p => !p.Value.TryGetTarget(out _)).Select(p => p.Key).ToList()) delegates.Remove(k);
                }
            var key = (l.ToPointer(i), t);
            if (delegates.TryGetValue(key, out var w) && w.TryGetTarget(out var d)) return d;
            if (!makers.TryGetValue(t, out var maker)) makers[t] = maker = Maker(t);
            l.PushCopy(i);
            d = maker(new LuaFn(this, l.Ref(LuaRegistry.Index)));
            delegates[key] = new WeakReference<Delegate>(d);
            return d;
        }

        static Func<LuaFn, Delegate> Maker(Type t)
        {
            var invoke = t.GetMethod("Invoke");
            var fn = Expression.Parameter(typeof(LuaFn));
            var ps = invoke.GetParameters().Select(p => Expression.Parameter(p.ParameterType)).ToArray();
            Expression body = Expression.Call(fn, typeof(LuaFn).GetMethod("Call"), Expression.Constant(invoke.ReturnType),
                Expression.NewArrayInit(typeof(object), ps.Select(p => Expression.Convert(p, typeof(object)))));
            if (invoke.ReturnType != typeof(void)) body = Expression.Convert(body, invoke.ReturnType);
            return Expression.Lambda<Func<LuaFn, Delegate>>(Expression.Lambda(t, body, ps), fn).Compile();
        }

        internal object Call(int reference, Type ret, object[] args)
        {
            if (disposed) throw new ObjectDisposedException(nameof(LuaEnv));
            var l = main;
            int top = l.GetTop();
            l.CheckStack(args.Length + 2);
            l.RawGetInteger(LuaRegistry.Index, reference);
            foreach (var a in args) Push(l, a);
            try
            {
                if (l.PCall(args.Length, 1, 0) != LuaStatus.OK) throw new LuaException(l.ToString(-1, false));
                return ret == typeof(void) ? null : GetObject(l, -1, ret);
            }
            finally { l.SetTop(top); }
        }

        void Reflect(KLua l, Type t)
        {
            IntPtr L = l.Handle;
            const BindingFlags inst = BindingFlags.Public | BindingFlags.Instance, stat = BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy;
            // Every special-name method is skipped here, and indexed properties are filtered out
            // below, so operators, indexers and events cannot be reached, unlike xLua's
            // reflection, which maps operators to metamethods and exposes indexers and events.
            IEnumerable<MethodBase> methods = t.GetMethods(inst).Where(m => !m.IsSpecialName && !m.ContainsGenericParameters);
            for (var b = t; b != null; b = b.BaseType)
                if (InternalGlobals.extensionMethodMap.TryGetValue(b, out var ext)) methods = methods.Concat(ext);
            Utils.BeginObjectRegister(t, L, this, 1, 0, 0, 0);
            foreach (var g in methods.GroupBy(m => m.Name)) Utils.RegisterFunc(L, Utils.METHOD_IDX, g.Key, Invoker(t, g.ToArray()));
            if (typeof(Delegate).IsAssignableFrom(t)) Utils.RegisterFunc(L, Utils.OBJ_META_IDX, "__call", Invoker(t, t.GetMethod("Invoke")));
            foreach (var p in t.GetProperties(inst).Where(p => p.GetIndexParameters().Length == 0))
            {
                if (p.CanRead) Utils.RegisterFunc(L, Utils.GETTER_IDX, p.Name, x => PushResult(x, p.GetValue(FastGetCSObj(x, 1))));
                if (p.GetSetMethod() != null) Utils.RegisterFunc(L, Utils.SETTER_IDX, p.Name, x => { p.SetValue(FastGetCSObj(x, 1), GetObject(x, 2, p.PropertyType)); return 0; });
            }
            foreach (var f in t.GetFields(inst))
            {
                Utils.RegisterFunc(L, Utils.GETTER_IDX, f.Name, x => PushResult(x, f.GetValue(FastGetCSObj(x, 1))));
                if (!f.IsInitOnly) Utils.RegisterFunc(L, Utils.SETTER_IDX, f.Name, x => { f.SetValue(FastGetCSObj(x, 1), GetObject(x, 2, f.FieldType)); return 0; });
            }
            Utils.EndObjectRegister(t, L, this, null, null, t.BaseType, null, null);
            var ctor = Invoker(t, t.GetConstructors());
            Utils.BeginClassRegister(t, L, t.IsValueType ? x => LuaDLL.Lua.lua_gettop(x) == 1 ? PushResult(x, Activator.CreateInstance(t)) : ctor(x) : ctor, 0, 0, 0);
            foreach (var g in t.GetMethods(stat).Where(m => !m.IsSpecialName && !m.ContainsGenericParameters).GroupBy(m => m.Name))
                Utils.RegisterFunc(L, Utils.CLS_IDX, g.Key, Invoker(t, g.ToArray()));
            foreach (var p in t.GetProperties(stat).Where(p => p.GetIndexParameters().Length == 0))
            {
                if (p.CanRead) Utils.RegisterFunc(L, Utils.CLS_GETTER_IDX, p.Name, x => PushResult(x, p.GetValue(null)));
                if (p.GetSetMethod() != null) Utils.RegisterFunc(L, Utils.CLS_SETTER_IDX, p.Name, x => { p.SetValue(null, GetObject(x, 1, p.PropertyType)); return 0; });
            }
            foreach (var f in t.GetFields(stat))
            {
                Utils.RegisterFunc(L, Utils.CLS_GETTER_IDX, f.Name, x => PushResult(x, f.GetValue(null)));
                if (!f.IsInitOnly && !f.IsLiteral) Utils.RegisterFunc(L, Utils.CLS_SETTER_IDX, f.Name, x => { f.SetValue(null, GetObject(x, 1, f.FieldType)); return 0; });
            }
            Utils.EndClassRegister(t, L, this);
        }

        int PushResult(IntPtr L, object o)
        {
            Push(L, o);
            return 1;
        }

        // Overloads are tried in order; the first whose argument count and types fit is called.
        // Instance methods take the object from slot 1, constructors skip the class table there.
        LuaDLL.lua_CSFunction Invoker(Type type, params MethodBase[] methods) => L =>
        {
            var l = KLua.FromIntPtr(L);
            int top = l.GetTop();
            foreach (var m in methods)
            {
                var ps = m.GetParameters();
                int first = m.IsStatic ? 1 : 2, n = top - first + 1, i = 0;
                // Extra arguments rule an overload out here, even one with a params array, unlike
                // xLua, which gathers trailing arguments into that array.
                if (n > ps.Length || ps.Skip(Math.Max(n, 0)).Any(p => !p.IsOptional)) continue;
                var args = new object[ps.Length];
                for (; i < ps.Length; i++)
                    if (i >= n) args[i] = ps[i].DefaultValue;
                    else if ((args[i] = Conv(l, first + i, ps[i].ParameterType)) == Fail) break;
                if (i < ps.Length) continue;
                object r = null;
                try { r = m is ConstructorInfo c ? c.Invoke(args) : m.Invoke(m.IsStatic ? null : Obj(l, 1), args); }
                catch (TargetInvocationException e) { ExceptionDispatchInfo.Throw(e.InnerException); }
                // Only the return value reaches Lua here, unlike xLua, which also returns each out
                // or ref parameter's value as an extra result.
                if (m is MethodInfo mi && mi.ReturnType == typeof(void)) return 0;
                return PushResult(L, r);
            }
            return LuaDLL.Lua.luaL_error(L, $"invalid arguments to {type}{(methods.FirstOrDefault() is MethodInfo method ? "." + method.Name : " constructor")}!");
        };

        int Write(IntPtr L)
        {
            Console.Out.WriteLine(LuaDLL.Lua.lua_tostring(L, 1));
            return 0;
        }

        int Eq(IntPtr L)
        {
            var l = KLua.FromIntPtr(L);
            l.PushBoolean(Equals(Obj(l, 1), Obj(l, 2)));
            return 1;
        }

        int Gc(IntPtr L)
        {
            int id = Marshal.ReadInt32(KLua.FromIntPtr(L).ToUserData(1));
            if (objects.Remove(id, out var o) && ids.TryGetValue(o, out var current) && current == id) ids.Remove(o);
            return 0;
        }

        int Str(IntPtr L)
        {
            // The result here is the object's ToString() alone, unlike xLua, which appends ': '
            // and the object's hash code.
            LuaDLL.Lua.lua_pushstring(L, FastGetCSObj(L, 1)?.ToString() ?? "");
            return 1;
        }

        // Array elements are reachable only once InternalGlobals' hooks are set.
        int ObjIndex(IntPtr L)
        {
            var l = KLua.FromIntPtr(L);
            var o = Obj(l, 1);
            if (o is Array && l.Type(2) == LuaType.Number && InternalGlobals.genTryArrayGetPtr != null
                && InternalGlobals.genTryArrayGetPtr(o.GetType(), L, this, o, (int)l.ToInteger(2))) return 1;
            l.PushNil();
            return 1;
        }

        int ObjNewIndex(IntPtr L)
        {
            var l = KLua.FromIntPtr(L);
            var o = Obj(l, 1);
            if (o is Array && l.Type(2) == LuaType.Number && InternalGlobals.genTryArraySetPtr != null
                && InternalGlobals.genTryArraySetPtr(o.GetType(), L, this, o, (int)l.ToInteger(2), 3)) return 0;
            return LuaDLL.Lua.luaL_error(L, $"{o?.GetType()} has no member {l.ToString(2, false)}");
        }

        int ClsIndex(IntPtr L)
        {
            var l = KLua.FromIntPtr(L);
            var nested = tableTypes[l.ToPointer(1)].GetNestedType(l.ToString(2, false) ?? "");
            if (nested == null) l.PushNil();
            else PushClass(l, nested);
            return 1;
        }

        // CS.A.B resolves a type by its full name, or else a namespace table; generic types are
        // reached as CS.A['Name`1[Arg.Type]'].
        int NsIndex(IntPtr L)
        {
            var l = KLua.FromIntPtr(L);
            l.GetField(1, ".ns");
            string ns = l.ToString(-1, false), name = (ns.Length > 0 ? ns + "." : "") + l.ToString(2, false);
            l.Pop(1);
            var t = FindType(name);
            if (t != null) PushClass(l, t);
            else if (AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => { try { return a.GetTypes(); } catch (Exception) { return Type.EmptyTypes; } })
                .Any(x => x.Namespace != null && (x.Namespace == name || x.Namespace.StartsWith(name + "."))))
            {
                l.NewTable();
                l.PushString(name);
                l.SetField(-2, ".ns");
                l.GetMetaTable(1);
                l.SetMetaTable(-2);
            }
            else
            {
                l.PushNil();
                return 1;
            }
            l.PushCopy(2);
            l.PushCopy(-2);
            l.RawSet(1);
            return 1;
        }

        static Type FindType(string name)
        {
            int b = name.IndexOf('[');
            if (b < 0) return AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).FirstOrDefault(t => t != null);
            var args = new List<Type>();
            for (int i = b + 1, s = i, depth = 0; i < name.Length; i++)
                if (name[i] == '[') depth++;
                else if (depth > 0 && name[i] == ']') depth--;
                else if (depth == 0 && (name[i] == ',' || name[i] == ']'))
                {
                    args.Add(FindType(name.Substring(s, i - s).Trim()));
                    s = i + 1;
                }
            return FindType(name.Substring(0, b))?.MakeGenericType(args.ToArray());
        }
    }
}
