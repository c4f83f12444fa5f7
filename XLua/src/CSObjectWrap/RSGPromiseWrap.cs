/*
 * Exposes RSG.Promise to Lua scripts running under xLua. __Register fills two sets of tables for
 * one Lua state: the instance tables get 13 methods and 3 property getters, and the class table
 * gets the constructor, 6 static methods, the UnhandledException event and the
 * EnablePromiseTracking static property. Each callback does the same steps: find the
 * ObjectTranslator for the state, read arguments off the Lua stack, convert them to C# values or
 * delegates, call the promise API, push any result and return the count of values pushed. Instance
 * callbacks find the promise at stack index 1 and their arguments from index 2, while static
 * callbacks read their arguments from index 1. Overloaded members take the first branch whose
 * argument count and Assignable checks pass, and each callback turns a caught C# exception into a
 * Lua error.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using XLua;
using System.Collections;
using RSG;
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;


namespace XLua.CSObjectWrap
{
    /// <summary>
    /// Every member is static. __Register is the only public member, and it hooks the private
    /// callbacks into a Lua state, so Lua can reach them only through the tables it fills.
    /// </summary>
    public class RSGPromiseWrap
    {
        /// <summary>
        /// Registrations are grouped between their Begin and End calls. Each RegisterFunc with
        /// METHOD_IDX or GETTER_IDX adds to the instance tables opened by BeginObjectRegister, and
        /// each with a CLS_* index adds to the class table opened by BeginClassRegister, so a new
        /// member belongs in the matching group and before the matching End call.
        /// </summary>
        public static void __Register(IntPtr L)
        {
            // The as-cast yields null if the translator pooled for this state is not an
            // ObjectTranslatorExtensions; the same lookup is repeated inside every callback.
            ObjectTranslatorExtensions translator = ObjectTranslatorPool.Instance.Find(L) as ObjectTranslatorExtensions;
            System.Type type = typeof(RSG.Promise);
            // The 13 and the 3 passed here equal the number of METHOD_IDX and GETTER_IDX
            // registrations below, and the 0 after them matches the absence of instance setters.
            // Keep these numbers in step when a member is added or removed.
            Utils.BeginObjectRegister(type, L, translator, 0, 13, 3, 0, -1);
            
			
			// Each name is the key Lua looks up on a promise. For example, p:Then(f) finds "Then"
			// and calls _m_Then with p at stack index 1 and f at index 2.
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "Reject", _m_Reject);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "Resolve", _m_Resolve);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "ReportProgress", _m_ReportProgress);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "Done", _m_Done);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "WithName", _m_WithName);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "Catch", _m_Catch);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "Then", _m_Then);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "ThenAll", _m_ThenAll);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "ThenSequence", _m_ThenSequence);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "ThenRace", _m_ThenRace);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "Finally", _m_Finally);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "ContinueWith", _m_ContinueWith);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "Progress", _m_Progress);
			
			
			// Only getters are registered for Id, Name and CurState, so Lua can read p.Id, p.Name
			// and p.CurState but has no registered way to assign them.
			Utils.RegisterFunc(L, Utils.GETTER_IDX, "Id", _g_get_Id);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "Name", _g_get_Name);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "CurState", _g_get_CurState);
			
			
			Utils.EndObjectRegister(type, L, translator, null, null,
			    null, null, null);

		    // __CreateInstance becomes the constructor, so calling RSG.Promise(...) from Lua ends
		    // up there. The trailing 1, 1 match the single static getter and single static setter
		    // registered for EnablePromiseTracking.
		    Utils.BeginClassRegister(type, L, __CreateInstance, 8, 1, 1);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "GetPendingPromises", _m_GetPendingPromises_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "All", _m_All_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "Sequence", _m_Sequence_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "Race", _m_Race_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "Resolved", _m_Resolved_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "Rejected", _m_Rejected_xlua_st_);
            // The event is exposed as a function rather than a field. Lua calls it with "+" or "-"
            // and a handler, and _e_UnhandledException adds or removes that handler on the C#
            // event.
            Utils.RegisterFunc(L, Utils.CLS_IDX, "UnhandledException", _e_UnhandledException);
            
			// EnablePromiseTracking is the only static property, and it is the only member
			// registered with both a getter and a setter.
			Utils.RegisterFunc(L, Utils.CLS_GETTER_IDX, "EnablePromiseTracking", _g_get_EnablePromiseTracking);
            Utils.RegisterFunc(L, Utils.CLS_SETTER_IDX, "EnablePromiseTracking", _s_set_EnablePromiseTracking);
            
			Utils.EndClassRegister(type, L, translator);
        }
		
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int __CreateInstance(RealStatePtr L)
        {
            
			try {
				ObjectTranslatorExtensions translator = ObjectTranslatorPool.Instance.Find(L) as ObjectTranslatorExtensions;
			    int LuaAPI_lua_gettop = LuaDLL.Lua.lua_gettop(L);
				
				if(LuaAPI_lua_gettop == 1)
				{
					
					// Push is used here rather than PushAny because the static type is the
					// concrete Promise, not an interface.
					RSG.Promise gen_ret = new RSG.Promise();
					if(translator != null)
					{
					    translator.Push(L, gen_ret);
					}
					else
					{
					    translator.Push(L, gen_ret);
					}
					
					
					
					// Returning 1 tells Lua that one value, the new promise, is on the stack as
					// the result of the call.
					return 1;
				}
				// The Assignable check guards GetDelegate. A second argument that cannot become an
				// Action<Action, Action<Exception>> skips this branch and ends in the "invalid
				// arguments" error rather than failing during conversion.
				if(LuaAPI_lua_gettop == 2 && (translator.Assignable<System.Action<System.Action,System.Action<System.Exception>>>(L, 2)))
				{
				    System.Action<System.Action,System.Action<System.Exception>> resolver = translator.GetDelegate<System.Action<System.Action,System.Action<System.Exception>>>(L, 2);
					
					RSG.Promise gen_ret = new RSG.Promise(resolver);
					if(translator != null)
					{
					    translator.Push(L, gen_ret);
					}
					else
					{
					    translator.Push(L, gen_ret);
					}
					
					
					
					return 1;
				}
				
			}
			catch(System.Exception gen_e) {
				// luaL_error raises a Lua error and does not return normally; the return statement
				// only satisfies the C# signature. Concatenating the exception puts its type,
				// message and stack trace into the Lua error text.
				return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
			}
			// Reached only when neither branch matched. For example, RSG.Promise(1, 2) has a top
			// of 3.
			return LuaDLL.Lua.luaL_error(L, "invalid arguments to RSG.Promise constructor!");
			
        }
		[MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
		static int _m_GetPendingPromises_xlua_st_(RealStatePtr L)
        {
            
            try {
                
                
                
                    ObjectTranslatorExtensions translator = ObjectTranslatorPool.Instance.Find(L) as ObjectTranslatorExtensions;
                    
                    // The result is pushed with PushAny because its declared type is an interface.
                    System.Collections.Generic.IEnumerable<RSG.IPromiseInfo> gen_ret = RSG.Promise.GetPendingPromises(  );
                    if(translator != null)
                    {
                        translator.PushAny(L, gen_ret);
                    }
                    else
                    {
                        translator.PushAny(L, gen_ret);
                    }
                    
                    
                    
                return 1;
            } catch (System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_Reject(RealStatePtr L)
        {
		    try {
            
            
            
			    
                ObjectTranslatorExtensions translator = ObjectTranslatorPool.Instance.Find(L) as ObjectTranslatorExtensions;
			    
                // The value at index 1 must be a Promise. If it is any other object, as happens
                // when Lua writes p.Reject(ex) with a dot, the cast throws InvalidCastException
                // and the catch reports it as a Lua error.
                RSG.Promise gen_to_be_invoked = (RSG.Promise)translator.FastGetCSObj(L, 1);
                
            
                System.Exception ex = (System.Exception)translator.GetObject(L, 2, typeof(System.Exception));
            
                    gen_to_be_invoked.Reject( ex );
                    
                    
                    
                return 0;
            } catch (System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_Resolve(RealStatePtr L)
        {
		    try {
            
            
            
			    
                ObjectTranslatorExtensions translator = ObjectTranslatorPool.Instance.Find(L) as ObjectTranslatorExtensions;
			    
                RSG.Promise gen_to_be_invoked = (RSG.Promise)translator.FastGetCSObj(L, 1);
            
            
                    gen_to_be_invoked.Resolve(  );
                    
                    
                    
                return 0;
            } catch (System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_ReportProgress(RealStatePtr L)
        {
		    try {
            
            
            
			    
                ObjectTranslatorExtensions translator = ObjectTranslatorPool.Instance.Find(L) as ObjectTranslatorExtensions;
			    
                RSG.Promise gen_to_be_invoked = (RSG.Promise)translator.FastGetCSObj(L, 1);
                
                    float progress = (float)LuaAPI.lua_tonumber(L, 2);
                    
                    gen_to_be_invoked.ReportProgress( progress );
                    
                    
                    
                return 0;
            } catch (System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_Done(RealStatePtr L)
        {
		    try {
            
            
            
			    
                ObjectTranslatorExtensions translator = ObjectTranslatorPool.Instance.Find(L) as ObjectTranslatorExtensions;
			    
                RSG.Promise gen_to_be_invoked = (RSG.Promise)translator.FastGetCSObj(L, 1);
            
            
                
                // lua_gettop counts the promise itself, so a top of 1 means the Lua call passed no
                // arguments.
                if(LuaAPI.lua_gettop(L) == 1)
                {
                    
                    gen_to_be_invoked.Done(  );
                    
                    
                    
                    return 0;
                }
                if(LuaAPI.lua_gettop(L) == 2 && (translator.Assignable<System.Action>(L, 2)))
                {
                    System.Action onSuccess = translator.GetDelegate<System.Action>(L, 2);
                    
                    gen_to_be_invoked.Done( onSuccess );
                    
                    
                    
                    return 0;
                }
                if(LuaAPI.lua_gettop(L) == 3 && (translator.Assignable<System.Action>(L, 2)) && (translator.Assignable<System.Action<System.Exception>>(L, 3)))
                {
                    System.Action onSuccess = translator.GetDelegate<System.Action>(L, 2);
                    System.Action<System.Exception> onError = translator.GetDelegate<System.Action<System.Exception>>(L, 3);
                    
                    gen_to_be_invoked.Done( onSuccess, onError );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            // Reached when the top is above 3 or a callback fails its Assignable check.
            return LuaDLL.Lua.luaL_error(L, "invalid arguments to RSG.Promise.Done!");
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_WithName(RealStatePtr L)
        {
		    try {
            
            
            
			    
                ObjectTranslatorExtensions translator = ObjectTranslatorPool.Instance.Find(L) as ObjectTranslatorExtensions;
			    
                RSG.Promise gen_to_be_invoked = (RSG.Promise)translator.FastGetCSObj(L, 1);
                
                    string name = LuaAPI.lua_tostring(L, 2);
                    
                    RSG.IPromise gen_ret = gen_to_be_invoked.WithName( name );
                    if(translator != null)
                    {
                        translator.PushAny(L, gen_ret);
                    }
                    else
                    {
                        translator.PushAny(L, gen_ret);
                    }
                    
                    
                    
                return 1;
            } catch (System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_Catch(RealStatePtr L)
        {
		    try {
            
            
            
			    
                ObjectTranslatorExtensions translator = ObjectTranslatorPool.Instance.Find(L) as ObjectTranslatorExtensions;
			    
                RSG.Promise gen_to_be_invoked = (RSG.Promise)translator.FastGetCSObj(L, 1);
                
                    System.Action<System.Exception> onRejected = translator.GetDelegate<System.Action<System.Exception>>(L, 2);
                    
                    RSG.IPromise gen_ret = gen_to_be_invoked.Catch( onRejected );
                    if(translator != null)
                    {
                        translator.PushAny(L, gen_ret);
                    }
                    else
                    {
                        translator.PushAny(L, gen_ret);
                    }
                    
                    
                    
                return 1;
            } catch (System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_Then(RealStatePtr L)
        {
		    try {
            
            
            
			    
                ObjectTranslatorExtensions translator = ObjectTranslatorPool.Instance.Find(L) as ObjectTranslatorExtensions;
			    
                RSG.Promise gen_to_be_invoked = (RSG.Promise)translator.FastGetCSObj(L, 1);
            
            
                
                // With a top of 2 the only argument is the success callback.
                if(LuaAPI.lua_gettop(L) == 2 && (translator.Assignable<System.Func<RSG.IPromise>>(L, 2)))
                {
                    System.Func<RSG.IPromise> onResolved = translator.GetDelegate<System.Func<RSG.IPromise>>(L, 2);
                    
                    RSG.IPromise gen_ret = gen_to_be_invoked.Then( onResolved );
                    if(translator != null)
                    {
                        translator.PushAny(L, gen_ret);
                    }
                    else
                    {
                        translator.PushAny(L, gen_ret);
                    }
                    
                    
                    
                    return 1;
                }
                // Reached only when the argument failed the Func<IPromise> check above.
                if(LuaAPI.lua_gettop(L) == 2 && (translator.Assignable<System.Action>(L, 2)))
                {
                    System.Action onResolved = translator.GetDelegate<System.Action>(L, 2);
                    
                    RSG.IPromise gen_ret = gen_to_be_invoked.Then( onResolved );
                    if(translator != null)
                    {
                        translator.PushAny(L, gen_ret);
                    }
                    else
                    {
                        translator.PushAny(L, gen_ret);
                    }
                    
                    
                    
                    return 1;
                }
                // With a top of 3 the rejection handler at index 3 must also convert to
                // Action<Exception>, or the next branch is tried.
                if(LuaAPI.lua_gettop(L) == 3 && (translator.Assignable<System.Func<RSG.IPromise>>(L, 2)) && (translator.Assignable<System.Action<System.Exception>>(L, 3)))
                {
                    System.Func<RSG.IPromise> onResolved = translator.GetDelegate<System.Func<RSG.IPromise>>(L, 2);
                    System.Action<System.Exception> onRejected = translator.GetDelegate<System.Action<System.Exception>>(L, 3);
                    
                    RSG.IPromise gen_ret = gen_to_be_invoked.Then( onResolved, onRejected );
                    if(translator != null)
                    {
                        translator.PushAny(L, gen_ret);
                    }
                    else
                    {
                        translator.PushAny(L, gen_ret);
                    }
                    
                    
                    
                    return 1;
                }
                if(LuaAPI.lua_gettop(L) == 3 && (translator.Assignable<System.Action>(L, 2)) && (translator.Assignable<System.Action<System.Exception>>(L, 3)))
                {
                    System.Action onResolved = translator.GetDelegate<System.Action>(L, 2);
                    System.Action<System.Exception> onRejected = translator.GetDelegate<System.Action<System.Exception>>(L, 3);
                    
                    RSG.IPromise gen_ret = gen_to_be_invoked.Then( onResolved, onRejected );
                    if(translator != null)
                    {
                        translator.PushAny(L, gen_ret);
                    }
                    else
                    {
                        translator.PushAny(L, gen_ret);
                    }
                    
                    
                    
                    return 1;
                }
                // With a top of 4 the callback at index 4 must convert to Action<float> in
                // addition to the two checks above.
                if(LuaAPI.lua_gettop(L) == 4 && (translator.Assignable<System.Func<RSG.IPromise>>(L, 2)) && (translator.Assignable<System.Action<System.Exception>>(L, 3)) && (translator.Assignable<System.Action<float>>(L, 4)))
                {
                    System.Func<RSG.IPromise> onResolved = translator.GetDelegate<System.Func<RSG.IPromise>>(L, 2);
                    System.Action<System.Exception> onRejected = translator.GetDelegate<System.Action<System.Exception>>(L, 3);
                    System.Action<float> onProgress = translator.GetDelegate<System.Action<float>>(L, 4);
                    
                    RSG.IPromise gen_ret = gen_to_be_invoked.Then( onResolved, onRejected, onProgress );
                    if(translator != null)
                    {
                        translator.PushAny(L, gen_ret);
                    }
                    else
                    {
                        translator.PushAny(L, gen_ret);
                    }
                    
                    
                    
                    return 1;
                }
                if(LuaAPI.lua_gettop(L) == 4 && (translator.Assignable<System.Action>(L, 2)) && (translator.Assignable<System.Action<System.Exception>>(L, 3)) && (translator.Assignable<System.Action<float>>(L, 4)))
                {
                    System.Action onResolved = translator.GetDelegate<System.Action>(L, 2);
                    System.Action<System.Exception> onRejected = translator.GetDelegate<System.Action<System.Exception>>(L, 3);
                    System.Action<float> onProgress = translator.GetDelegate<System.Action<float>>(L, 4);
                    
                    RSG.IPromise gen_ret = gen_to_be_invoked.Then( onResolved, onRejected, onProgress );
                    if(translator != null)
                    {
                        translator.PushAny(L, gen_ret);
                    }
                    else
                    {
                        translator.PushAny(L, gen_ret);
                    }
                    
                    
                    
                    return 1;
                }
                
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            // Reached for a top of 1 (p:Then() with no callback), for a top above 4, and for
            // callbacks that fit none of the checked delegate types.
            return LuaDLL.Lua.luaL_error(L, "invalid arguments to RSG.Promise.Then!");
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_ThenAll(RealStatePtr L)
        {
		    try {
            
            
            
			    
                ObjectTranslatorExtensions translator = ObjectTranslatorPool.Instance.Find(L) as ObjectTranslatorExtensions;
			    
                RSG.Promise gen_to_be_invoked = (RSG.Promise)translator.FastGetCSObj(L, 1);
                
                    System.Func<System.Collections.Generic.IEnumerable<RSG.IPromise>> chain = translator.GetDelegate<System.Func<System.Collections.Generic.IEnumerable<RSG.IPromise>>>(L, 2);
                    
                    RSG.IPromise gen_ret = gen_to_be_invoked.ThenAll( chain );
                    if(translator != null)
                    {
                        translator.PushAny(L, gen_ret);
                    }
                    else
                    {
                        translator.PushAny(L, gen_ret);
                    }
                    
                    
                    
                return 1;
            } catch (System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_All_xlua_st_(RealStatePtr L)
        {
            try {
                ObjectTranslatorExtensions translator = ObjectTranslatorPool.Instance.Find(L) as ObjectTranslatorExtensions;
                
            
            
                int gen_param_count = LuaAPI.lua_gettop(L);
            
                if(gen_param_count == 1&& (translator.Assignable<System.Collections.Generic.IEnumerable<RSG.IPromise>>(L, 1)))
                {
                    System.Collections.Generic.IEnumerable<RSG.IPromise> promises = (System.Collections.Generic.IEnumerable<RSG.IPromise>)translator.GetObject(L, 1, typeof(System.Collections.Generic.IEnumerable<RSG.IPromise>));
                    
                        RSG.IPromise gen_ret = RSG.Promise.All( promises );
                        if(translator != null)
                        {
                            translator.PushAny(L, gen_ret);
                        }
                        else
                        {
                            translator.PushAny(L, gen_ret);
                        }
                        
                        
                        
                    return 1;
                }
                // Only index 2 is type-checked before GetParams reads from index 2 up to the top
                // of the stack.
                if(gen_param_count >= 1&& (translator.Assignable<RSG.IPromise<float>[]>(L, 1)) && (LuaAPI.lua_type(L, 2) == LuaTypes.LUA_TNONE || translator.Assignable<RSG.IPromise>(L, 2)))
                {
                    RSG.IPromise<float>[] promises = (RSG.IPromise<float>[])translator.GetObject(L, 1, typeof(RSG.IPromise<float>[]));
                    RSG.IPromise[] rest = translator.GetParams<RSG.IPromise>(L, 2);
                    
                        RSG.IPromise gen_ret = RSG.Promise.All( promises, rest );
                        if(translator != null)
                        {
                            translator.PushAny(L, gen_ret);
                        }
                        else
                        {
                            translator.PushAny(L, gen_ret);
                        }
                        
                        
                        
                    return 1;
                }
                
            } catch (System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return LuaDLL.Lua.luaL_error(L, "invalid arguments to RSG.Promise.All!");
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_ThenSequence(RealStatePtr L)
        {
		    try {
            
            
            
			    
                ObjectTranslatorExtensions translator = ObjectTranslatorPool.Instance.Find(L) as ObjectTranslatorExtensions;
			    
                RSG.Promise gen_to_be_invoked = (RSG.Promise)translator.FastGetCSObj(L, 1);
                
                    System.Func<System.Collections.Generic.IEnumerable<System.Func<RSG.IPromise>>> chain = translator.GetDelegate<System.Func<System.Collections.Generic.IEnumerable<System.Func<RSG.IPromise>>>>(L, 2);
                    
                    RSG.IPromise gen_ret = gen_to_be_invoked.ThenSequence( chain );
                    if(translator != null)
                    {
                        translator.PushAny(L, gen_ret);
                    }
                    else
                    {
                        translator.PushAny(L, gen_ret);
                    }
                    
                    
                    
                return 1;
            } catch (System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_Sequence_xlua_st_(RealStatePtr L)
        {
            try {
                ObjectTranslatorExtensions translator = ObjectTranslatorPool.Instance.Find(L) as ObjectTranslatorExtensions;
                
            
            
                int gen_param_count = LuaAPI.lua_gettop(L);
            
                // Only index 1 is checked here, even though GetParams converts every argument
                // after it.
                if(gen_param_count >= 0&& (LuaAPI.lua_type(L, 1) == LuaTypes.LUA_TNONE || (translator.Assignable<System.Func<RSG.IPromise>>(L, 1))))
                {
                    System.Func<RSG.IPromise>[] chain = translator.GetParams<System.Func<RSG.IPromise>>(L, 1);
                    
                        RSG.IPromise gen_ret = RSG.Promise.Sequence( chain );
                        if(translator != null)
                        {
                            translator.PushAny(L, gen_ret);
                        }
                        else
                        {
                            translator.PushAny(L, gen_ret);
                        }
                        
                        
                        
                    return 1;
                }
                if(gen_param_count == 1&& (translator.Assignable<System.Collections.Generic.IEnumerable<System.Func<RSG.IPromise>>>(L, 1)))
                {
                    System.Collections.Generic.IEnumerable<System.Func<RSG.IPromise>> chain = (System.Collections.Generic.IEnumerable<System.Func<RSG.IPromise>>)translator.GetObject(L, 1, typeof(System.Collections.Generic.IEnumerable<System.Func<RSG.IPromise>>));
                    
                        RSG.IPromise gen_ret = RSG.Promise.Sequence( chain );
                        if(translator != null)
                        {
                            translator.PushAny(L, gen_ret);
                        }
                        else
                        {
                            translator.PushAny(L, gen_ret);
                        }
                        
                        
                        
                    return 1;
                }
                
            } catch (System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return LuaDLL.Lua.luaL_error(L, "invalid arguments to RSG.Promise.Sequence!");
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_ThenRace(RealStatePtr L)
        {
		    try {
            
            
            
			    
                ObjectTranslatorExtensions translator = ObjectTranslatorPool.Instance.Find(L) as ObjectTranslatorExtensions;
			    
                RSG.Promise gen_to_be_invoked = (RSG.Promise)translator.FastGetCSObj(L, 1);
                
                    System.Func<System.Collections.Generic.IEnumerable<RSG.IPromise>> chain = translator.GetDelegate<System.Func<System.Collections.Generic.IEnumerable<RSG.IPromise>>>(L, 2);
                    
                    RSG.IPromise gen_ret = gen_to_be_invoked.ThenRace( chain );
                    if(translator != null)
                    {
                        translator.PushAny(L, gen_ret);
                    }
                    else
                    {
                        translator.PushAny(L, gen_ret);
                    }
                    
                    
                    
                return 1;
            } catch (System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_Race_xlua_st_(RealStatePtr L)
        {
            try {
                ObjectTranslatorExtensions translator = ObjectTranslatorPool.Instance.Find(L) as ObjectTranslatorExtensions;
                
            
            
                int gen_param_count = LuaAPI.lua_gettop(L);
            
                if(gen_param_count >= 0&& (LuaAPI.lua_type(L, 1) == LuaTypes.LUA_TNONE || (translator.Assignable<RSG.IPromise>(L, 1))))
                {
                    RSG.IPromise[] promises = translator.GetParams<RSG.IPromise>(L, 1);
                    
                        RSG.IPromise gen_ret = RSG.Promise.Race( promises );
                        if(translator != null)
                        {
                            translator.PushAny(L, gen_ret);
                        }
                        else
                        {
                            translator.PushAny(L, gen_ret);
                        }
                        
                        
                        
                    return 1;
                }
                if(gen_param_count == 1&& (translator.Assignable<System.Collections.Generic.IEnumerable<RSG.IPromise>>(L, 1)))
                {
                    System.Collections.Generic.IEnumerable<RSG.IPromise> promises = (System.Collections.Generic.IEnumerable<RSG.IPromise>)translator.GetObject(L, 1, typeof(System.Collections.Generic.IEnumerable<RSG.IPromise>));
                    
                        RSG.IPromise gen_ret = RSG.Promise.Race( promises );
                        if(translator != null)
                        {
                            translator.PushAny(L, gen_ret);
                        }
                        else
                        {
                            translator.PushAny(L, gen_ret);
                        }
                        
                        
                        
                    return 1;
                }
                
            } catch (System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return LuaDLL.Lua.luaL_error(L, "invalid arguments to RSG.Promise.Race!");
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_Resolved_xlua_st_(RealStatePtr L)
        {
            try {
                ObjectTranslatorExtensions translator = ObjectTranslatorPool.Instance.Find(L) as ObjectTranslatorExtensions;
                
            
            
                
                {
                    
                        RSG.IPromise gen_ret = RSG.Promise.Resolved(  );
                        if(translator != null)
                        {
                            translator.PushAny(L, gen_ret);
                        }
                        else
                        {
                            translator.PushAny(L, gen_ret);
                        }
                        
                        
                        
                    return 1;
                }
                
                
            } catch (System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_Rejected_xlua_st_(RealStatePtr L)
        {
            try {
                ObjectTranslatorExtensions translator = ObjectTranslatorPool.Instance.Find(L) as ObjectTranslatorExtensions;
                
            
            
                
                {
                    System.Exception ex = (System.Exception)translator.GetObject(L, 1, typeof(System.Exception));
                    
                        RSG.IPromise gen_ret = RSG.Promise.Rejected( ex );
                        if(translator != null)
                        {
                            translator.PushAny(L, gen_ret);
                        }
                        else
                        {
                            translator.PushAny(L, gen_ret);
                        }
                        
                        
                        
                    return 1;
                }
                
                
            } catch (System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_Finally(RealStatePtr L)
        {
		    try {
            
            
            
			    
                ObjectTranslatorExtensions translator = ObjectTranslatorPool.Instance.Find(L) as ObjectTranslatorExtensions;
			    
                RSG.Promise gen_to_be_invoked = (RSG.Promise)translator.FastGetCSObj(L, 1);
                
                    System.Action onComplete = translator.GetDelegate<System.Action>(L, 2);
                    
                    RSG.IPromise gen_ret = gen_to_be_invoked.Finally( onComplete );
                    if(translator != null)
                    {
                        translator.PushAny(L, gen_ret);
                    }
                    else
                    {
                        translator.PushAny(L, gen_ret);
                    }
                    
                    
                    
                return 1;
            } catch (System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_ContinueWith(RealStatePtr L)
        {
		    try {
            
            
            
			    
                ObjectTranslatorExtensions translator = ObjectTranslatorPool.Instance.Find(L) as ObjectTranslatorExtensions;
			    
                RSG.Promise gen_to_be_invoked = (RSG.Promise)translator.FastGetCSObj(L, 1);
                
                    System.Func<RSG.IPromise> onComplete = translator.GetDelegate<System.Func<RSG.IPromise>>(L, 2);
                    
                    RSG.IPromise gen_ret = gen_to_be_invoked.ContinueWith( onComplete );
                    if(translator != null)
                    {
                        translator.PushAny(L, gen_ret);
                    }
                    else
                    {
                        translator.PushAny(L, gen_ret);
                    }
                    
                    
                    
                return 1;
            } catch (System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_Progress(RealStatePtr L)
        {
		    try {
            
            
            
			    
                ObjectTranslatorExtensions translator = ObjectTranslatorPool.Instance.Find(L) as ObjectTranslatorExtensions;
			    
                RSG.Promise gen_to_be_invoked = (RSG.Promise)translator.FastGetCSObj(L, 1);
                
                    System.Action<float> onProgress = translator.GetDelegate<System.Action<float>>(L, 2);
                    
                    RSG.IPromise gen_ret = gen_to_be_invoked.Progress( onProgress );
                    if(translator != null)
                    {
                        translator.PushAny(L, gen_ret);
                    }
                    else
                    {
                        translator.PushAny(L, gen_ret);
                    }
                    
                    
                    
                return 1;
            } catch (System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_Id(RealStatePtr L)
        {
            try {
                ObjectTranslatorExtensions translator = ObjectTranslatorPool.Instance.Find(L) as ObjectTranslatorExtensions;
			    
                RSG.Promise gen_to_be_invoked = (RSG.Promise)translator.FastGetCSObj(L, 1);
                    LuaAPI.xlua_pushinteger(L, gen_to_be_invoked.Id);
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_Name(RealStatePtr L)
        {
            try {
                ObjectTranslatorExtensions translator = ObjectTranslatorPool.Instance.Find(L) as ObjectTranslatorExtensions;
			    
                RSG.Promise gen_to_be_invoked = (RSG.Promise)translator.FastGetCSObj(L, 1);
                    LuaAPI.lua_pushstring(L, gen_to_be_invoked.Name);
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_CurState(RealStatePtr L)
        {
            try {
                ObjectTranslatorExtensions translator = ObjectTranslatorPool.Instance.Find(L) as ObjectTranslatorExtensions;
			    RSG.Promise gen_to_be_invoked = (RSG.Promise)translator.FastGetCSObj(L, 1);
                translator.Push(L, gen_to_be_invoked.CurState);
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_EnablePromiseTracking(RealStatePtr L)
        {
            try {
			    LuaAPI.lua_pushboolean(L, RSG.Promise.EnablePromiseTracking);
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_EnablePromiseTracking(RealStatePtr L)
        {
            try {
			    RSG.Promise.EnablePromiseTracking = LuaAPI.lua_toboolean(L, 1);
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }

        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _e_UnhandledException(RealStatePtr L)
        {
		    try {
                ObjectTranslatorExtensions translator = ObjectTranslatorPool.Instance.Find(L) as ObjectTranslatorExtensions;
                int gen_param_count = LuaAPI.lua_gettop(L);
                var gen_to_be_invoked = translator.GetDelegate<System.EventHandler<RSG.ExceptionEventArgs>>(L, 2);
                if (gen_to_be_invoked == null) {
                    return LuaDLL.Lua.luaL_error(L, "#2 need System.EventHandler<RSG.ExceptionEventArgs>!" );
                }
            
                // xlua_is_eq_str compares the string at index 1 with "+"; both branches also
                // require exactly two arguments.
                if(gen_param_count == 2&& LuaAPI.xlua_is_eq_str(L, 1, "+"))
                {
                    
                    RSG.Promise.UnhandledException += gen_to_be_invoked;
                    
                    
                    
                    return 0;
                }
                if(gen_param_count == 2&& LuaAPI.xlua_is_eq_str(L, 1, "-"))
                {
                    
                    // Removal detaches a handler only if the delegate GetDelegate returns for f is
                    // equal to the one added earlier with "+", as with any C# event.
                    RSG.Promise.UnhandledException -= gen_to_be_invoked;
                    
                    
                    
                    return 0;
                }
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return LuaDLL.Lua.luaL_error(L, "invalid arguments to RSG.Promise.UnhandledException!");
        }
        
		
		
		
		
    }
}
