#if USE_UNI_LUA
using LuaAPI = UniLua.Lua;
using RealStatePtr = UniLua.ILuaState;
using LuaCSFunction = UniLua.CSharpFunctionDelegate;
#else
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;
using LuaCSFunction = XLua.LuaDLL.lua_CSFunction;
#endif

#pragma warning disable 414

namespace XLua.CSObjectWrap
{
    using System;
    using XLua;
	using System.Collections.Generic;
	
    public class RSGPromise_1_UnityEngineAssetBundle_Wrap
    {
		public static void __Register(RealStatePtr L)
        {
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			System.Type type = typeof(RSG.Promise<UnityEngine.AssetBundle>);
			Utils.BeginObjectRegister(type, L, translator, 0, 12, 3, 0);
			
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "Reject", _m_Reject);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "Resolve", _m_Resolve);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "ReportProgress", _m_ReportProgress);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "Done", _m_Done);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "WithName", _m_WithName);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "Catch", _m_Catch);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "Then", _m_Then);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "ThenAll", _m_ThenAll);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "ThenRace", _m_ThenRace);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "Finally", _m_Finally);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "ContinueWith", _m_ContinueWith);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "Progress", _m_Progress);
			
			
			Utils.RegisterFunc(L, Utils.GETTER_IDX, "Id", _g_get_Id);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "Name", _g_get_Name);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "CurState", _g_get_CurState);
			
			
			Utils.EndObjectRegister(type, L, translator, null, null,
			    null, null, null);

		    Utils.BeginClassRegister(type, L, __CreateInstance, 5, 0, 0);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "All", _m_All_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "Race", _m_Race_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "Resolved", _m_Resolved_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "Rejected", _m_Rejected_xlua_st_);
            
			
			
			
			Utils.EndClassRegister(type, L, translator);
        }
		
		
		
		
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int __CreateInstance(RealStatePtr L)
        {
            
            try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    if(LuaAPI.lua_gettop(L) == 1)
                {
                    RSG.Promise<UnityEngine.AssetBundle> gen_ret = new RSG.Promise<UnityEngine.AssetBundle>();
                    translator.Push(L, gen_ret);
                    return 1;
                }
                if(LuaAPI.lua_gettop(L) == 2 && translator.Assignable<System.Action<System.Action<UnityEngine.AssetBundle>, System.Action<System.Exception>>>(L, 2))
                {
                    System.Action<System.Action<UnityEngine.AssetBundle>, System.Action<System.Exception>> executor = translator.GetDelegate<System.Action<System.Action<UnityEngine.AssetBundle>, System.Action<System.Exception>>>(L, 2);
                    RSG.Promise<UnityEngine.AssetBundle> gen_ret = new RSG.Promise<UnityEngine.AssetBundle>(executor);
                    translator.Push(L, gen_ret);
                    return 1;
                }
                
			}
			catch(System.Exception gen_e) {
				return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
			}
            return LuaAPI.luaL_error(L, "invalid arguments to RSG.Promise<UnityEngine.AssetBundle> constructor!");
            
        }
		
		
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_Reject(RealStatePtr L)
        {
		    try {
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                RSG.Promise<UnityEngine.AssetBundle> gen_to_be_invoked = (RSG.Promise<UnityEngine.AssetBundle>)translator.FastGetCSObj(L, 1);
            
            
                
                    System.Exception ex = (System.Exception)translator.GetObject(L, 2, typeof(System.Exception));
                    
                    gen_to_be_invoked.Reject( ex );
                    
                    
                    
                    return 0;
            
        } catch(System.Exception gen_e) {
            return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
        }
        }
        
		
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_Resolve(RealStatePtr L)
        {
		    try {
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                RSG.Promise<UnityEngine.AssetBundle> gen_to_be_invoked = (RSG.Promise<UnityEngine.AssetBundle>)translator.FastGetCSObj(L, 1);
            
            
                
                    UnityEngine.AssetBundle args0 = (UnityEngine.AssetBundle)translator.GetObject(L, 2, typeof(UnityEngine.AssetBundle));
                    
                    gen_to_be_invoked.Resolve( args0 );
                    
                    
                    
                    return 0;
            
        } catch(System.Exception gen_e) {
            return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
        }
        }
        
		
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_ReportProgress(RealStatePtr L)
        {
		    try {
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                RSG.Promise<UnityEngine.AssetBundle> gen_to_be_invoked = (RSG.Promise<UnityEngine.AssetBundle>)translator.FastGetCSObj(L, 1);
            
            
                
                    float progress = (float)LuaAPI.lua_tonumber(L, 2);
                    
                    gen_to_be_invoked.ReportProgress( progress );
                    
                    
                    
                    return 0;
            
        } catch(System.Exception gen_e) {
            return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
        }
        }
        
		
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_Done(RealStatePtr L)
        {
		    try {
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                RSG.Promise<UnityEngine.AssetBundle> gen_to_be_invoked = (RSG.Promise<UnityEngine.AssetBundle>)translator.FastGetCSObj(L, 1);
            
            
            	int gen_param_count = LuaAPI.lua_gettop(L);
            
                if(gen_param_count == 1) 
                {
                    gen_to_be_invoked.Done(  );
                    
                    
                    
                    return 0;
                }
                if(gen_param_count == 2 && translator.Assignable<System.Action<UnityEngine.AssetBundle>>(L, 2)) 
                {
                    System.Action<UnityEngine.AssetBundle> onResolved = translator.GetDelegate<System.Action<UnityEngine.AssetBundle>>(L, 2);
                    
                    gen_to_be_invoked.Done( onResolved );
                    
                    
                    
                    return 0;
                }
                if(gen_param_count == 3 && translator.Assignable<System.Action<UnityEngine.AssetBundle>>(L, 2) && translator.Assignable<System.Action<System.Exception>>(L, 3)) 
                {
                    System.Action<UnityEngine.AssetBundle> onResolved = translator.GetDelegate<System.Action<UnityEngine.AssetBundle>>(L, 2);
                    System.Action<System.Exception> onRejected = translator.GetDelegate<System.Action<System.Exception>>(L, 3);
                    
                    gen_to_be_invoked.Done( onResolved, onRejected );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return LuaAPI.luaL_error(L, "invalid arguments to RSG.Promise<UnityEngine.AssetBundle>.Done!");
        }
        
		
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_WithName(RealStatePtr L)
        {
		    try {
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                RSG.Promise<UnityEngine.AssetBundle> gen_to_be_invoked = (RSG.Promise<UnityEngine.AssetBundle>)translator.FastGetCSObj(L, 1);
            
            
                
                    string name = LuaAPI.lua_tostring(L, 2);
                    
                        RSG.IPromise<UnityEngine.AssetBundle> gen_ret = gen_to_be_invoked.WithName( name );
                        translator.PushAny(L, gen_ret);
                    
                    
                    
                    return 1;
            
        } catch(System.Exception gen_e) {
            return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
        }
        }
        
		
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_Catch(RealStatePtr L)
        {
		    try {
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                RSG.Promise<UnityEngine.AssetBundle> gen_to_be_invoked = (RSG.Promise<UnityEngine.AssetBundle>)translator.FastGetCSObj(L, 1);
            
            
            	int gen_param_count = LuaAPI.lua_gettop(L);
            
                if(gen_param_count == 2&& translator.Assignable<System.Action<System.Exception>>(L, 2)) 
                {
                    System.Action<System.Exception> rejectHandler = translator.GetDelegate<System.Action<System.Exception>>(L, 2);
                    
                        RSG.IPromise gen_ret = gen_to_be_invoked.Catch( rejectHandler );
                        translator.PushAny(L, gen_ret);
                    
                    
                    
                    return 1;
                }
                if(gen_param_count == 2&& translator.Assignable<System.Func<System.Exception, UnityEngine.AssetBundle>>(L, 2)) 
                {
                    System.Func<System.Exception, UnityEngine.AssetBundle> rejectHandler = translator.GetDelegate<System.Func<System.Exception, UnityEngine.AssetBundle>>(L, 2);
                    
                        RSG.IPromise<UnityEngine.AssetBundle> gen_ret = gen_to_be_invoked.Catch( rejectHandler );
                        translator.PushAny(L, gen_ret);
                    
                    
                    
                    return 1;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return LuaAPI.luaL_error(L, "invalid arguments to RSG.Promise<UnityEngine.AssetBundle>.Catch!");
        }
        
		
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_Then(RealStatePtr L)
        {
		    try {
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                RSG.Promise<UnityEngine.AssetBundle> gen_to_be_invoked = (RSG.Promise<UnityEngine.AssetBundle>)translator.FastGetCSObj(L, 1);
            
            
            	int gen_param_count = LuaAPI.lua_gettop(L);
            
                if(gen_param_count == 2&& translator.Assignable<System.Func<UnityEngine.AssetBundle, RSG.IPromise>>(L, 2)) 
                {
                    System.Func<UnityEngine.AssetBundle, RSG.IPromise> onResolved = translator.GetDelegate<System.Func<UnityEngine.AssetBundle, RSG.IPromise>>(L, 2);
                    
                        RSG.IPromise gen_ret = gen_to_be_invoked.Then( onResolved );
                        translator.PushAny(L, gen_ret);
                    
                    
                    
                    return 1;
                }
                if(gen_param_count == 2&& translator.Assignable<System.Action<UnityEngine.AssetBundle>>(L, 2)) 
                {
                    System.Action<UnityEngine.AssetBundle> onResolved = translator.GetDelegate<System.Action<UnityEngine.AssetBundle>>(L, 2);
                    
                        RSG.IPromise gen_ret = gen_to_be_invoked.Then( onResolved );
                        translator.PushAny(L, gen_ret);
                    
                    
                    
                    return 1;
                }
                if(gen_param_count == 3&& translator.Assignable<System.Func<UnityEngine.AssetBundle, RSG.IPromise>>(L, 2)&& translator.Assignable<System.Action<System.Exception>>(L, 3)) 
                {
                    System.Func<UnityEngine.AssetBundle, RSG.IPromise> onResolved = translator.GetDelegate<System.Func<UnityEngine.AssetBundle, RSG.IPromise>>(L, 2);
                    System.Action<System.Exception> onRejected = translator.GetDelegate<System.Action<System.Exception>>(L, 3);
                    
                        RSG.IPromise gen_ret = gen_to_be_invoked.Then( onResolved, onRejected );
                        translator.PushAny(L, gen_ret);
                    
                    
                    
                    return 1;
                }
                if(gen_param_count == 3&& translator.Assignable<System.Action<UnityEngine.AssetBundle>>(L, 2)&& translator.Assignable<System.Action<System.Exception>>(L, 3)) 
                {
                    System.Action<UnityEngine.AssetBundle> onResolved = translator.GetDelegate<System.Action<UnityEngine.AssetBundle>>(L, 2);
                    System.Action<System.Exception> onRejected = translator.GetDelegate<System.Action<System.Exception>>(L, 3);
                    
                        RSG.IPromise gen_ret = gen_to_be_invoked.Then( onResolved, onRejected );
                        translator.PushAny(L, gen_ret);
                    
                    
                    
                    return 1;
                }
                if(gen_param_count == 4&& translator.Assignable<System.Func<UnityEngine.AssetBundle, RSG.IPromise>>(L, 2)&& translator.Assignable<System.Action<System.Exception>>(L, 3)&& translator.Assignable<System.Action<float>>(L, 4)) 
                {
                    System.Func<UnityEngine.AssetBundle, RSG.IPromise> onResolved = translator.GetDelegate<System.Func<UnityEngine.AssetBundle, RSG.IPromise>>(L, 2);
                    System.Action<System.Exception> onRejected = translator.GetDelegate<System.Action<System.Exception>>(L, 3);
                    System.Action<float> onProgress = translator.GetDelegate<System.Action<float>>(L, 4);
                    
                        RSG.IPromise gen_ret = gen_to_be_invoked.Then( onResolved, onRejected, onProgress );
                        translator.PushAny(L, gen_ret);
                    
                    
                    
                    return 1;
                }
                if(gen_param_count == 4&& translator.Assignable<System.Action<UnityEngine.AssetBundle>>(L, 2)&& translator.Assignable<System.Action<System.Exception>>(L, 3)&& translator.Assignable<System.Action<float>>(L, 4)) 
                {
                    System.Action<UnityEngine.AssetBundle> onResolved = translator.GetDelegate<System.Action<UnityEngine.AssetBundle>>(L, 2);
                    System.Action<System.Exception> onRejected = translator.GetDelegate<System.Action<System.Exception>>(L, 3);
                    System.Action<float> onProgress = translator.GetDelegate<System.Action<float>>(L, 4);
                    
                        RSG.IPromise gen_ret = gen_to_be_invoked.Then( onResolved, onRejected, onProgress );
                        translator.PushAny(L, gen_ret);
                    
                    
                    
                    return 1;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return LuaAPI.luaL_error(L, "invalid arguments to RSG.Promise<UnityEngine.AssetBundle>.Then!");
        }
        
		
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_ThenAll(RealStatePtr L)
        {
		    try {
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                RSG.Promise<UnityEngine.AssetBundle> gen_to_be_invoked = (RSG.Promise<UnityEngine.AssetBundle>)translator.FastGetCSObj(L, 1);
            
            
                
                    System.Func<UnityEngine.AssetBundle, System.Collections.Generic.IEnumerable<RSG.IPromise>> onResolved = translator.GetDelegate<System.Func<UnityEngine.AssetBundle, System.Collections.Generic.IEnumerable<RSG.IPromise>>>(L, 2);
                    
                        RSG.IPromise gen_ret = gen_to_be_invoked.ThenAll( onResolved );
                        translator.PushAny(L, gen_ret);
                    
                    
                    
                    return 1;
            
        } catch(System.Exception gen_e) {
            return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
        }
        }
        
		
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_All_xlua_st_(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                
            
            
                
                	int gen_param_count = LuaAPI.lua_gettop(L);
                
                    if(gen_param_count >= 0 && (LuaAPI.lua_type(L, 1) == LuaTypes.LUA_TNONE || translator.Assignable<RSG.IPromise<UnityEngine.AssetBundle>>(L, 1))) 
                    {
                        RSG.IPromise<UnityEngine.AssetBundle>[] promises = translator.GetParams<RSG.IPromise<UnityEngine.AssetBundle>>(L, 1);
                        
                            RSG.IPromise<System.Collections.Generic.IEnumerable<UnityEngine.AssetBundle>> gen_ret = RSG.Promise<UnityEngine.AssetBundle>.All( promises );
                            translator.PushAny(L, gen_ret);
                        
                        
                        
                        return 1;
                    }
                    if(gen_param_count == 1&& translator.Assignable<System.Collections.Generic.IEnumerable<RSG.IPromise<UnityEngine.AssetBundle>>>(L, 1)) 
                    {
                        System.Collections.Generic.IEnumerable<RSG.IPromise<UnityEngine.AssetBundle>> promises = (System.Collections.Generic.IEnumerable<RSG.IPromise<UnityEngine.AssetBundle>>)translator.GetObject(L, 1, typeof(System.Collections.Generic.IEnumerable<RSG.IPromise<UnityEngine.AssetBundle>>));
                        
                            RSG.IPromise<System.Collections.Generic.IEnumerable<UnityEngine.AssetBundle>> gen_ret = RSG.Promise<UnityEngine.AssetBundle>.All( promises );
                            translator.PushAny(L, gen_ret);
                        
                        
                        
                        return 1;
                    }
                    
                    
                
            
            
        } catch(System.Exception gen_e) {
            return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
        }
            return LuaAPI.luaL_error(L, "invalid arguments to RSG.Promise<UnityEngine.AssetBundle>.All!");
        }
		
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_ThenRace(RealStatePtr L)
        {
		    try {
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                RSG.Promise<UnityEngine.AssetBundle> gen_to_be_invoked = (RSG.Promise<UnityEngine.AssetBundle>)translator.FastGetCSObj(L, 1);
            
            
                
                    System.Func<UnityEngine.AssetBundle, System.Collections.Generic.IEnumerable<RSG.IPromise>> onResolved = translator.GetDelegate<System.Func<UnityEngine.AssetBundle, System.Collections.Generic.IEnumerable<RSG.IPromise>>>(L, 2);
                    
                        RSG.IPromise gen_ret = gen_to_be_invoked.ThenRace( onResolved );
                        translator.PushAny(L, gen_ret);
                    
                    
                    
                    return 1;
            
        } catch(System.Exception gen_e) {
            return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
        }
        }
        
		
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_Race_xlua_st_(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                
            
            
                
                	int gen_param_count = LuaAPI.lua_gettop(L);
                
                    if(gen_param_count >= 0 && (LuaAPI.lua_type(L, 1) == LuaTypes.LUA_TNONE || translator.Assignable<RSG.IPromise<UnityEngine.AssetBundle>>(L, 1))) 
                    {
                        RSG.IPromise<UnityEngine.AssetBundle>[] promises = translator.GetParams<RSG.IPromise<UnityEngine.AssetBundle>>(L, 1);
                        
                            RSG.IPromise<UnityEngine.AssetBundle> gen_ret = RSG.Promise<UnityEngine.AssetBundle>.Race( promises );
                            translator.PushAny(L, gen_ret);
                        
                        
                        
                        return 1;
                    }
                    if(gen_param_count == 1&& translator.Assignable<System.Collections.Generic.IEnumerable<RSG.IPromise<UnityEngine.AssetBundle>>>(L, 1)) 
                    {
                        System.Collections.Generic.IEnumerable<RSG.IPromise<UnityEngine.AssetBundle>> promises = (System.Collections.Generic.IEnumerable<RSG.IPromise<UnityEngine.AssetBundle>>)translator.GetObject(L, 1, typeof(System.Collections.Generic.IEnumerable<RSG.IPromise<UnityEngine.AssetBundle>>));
                        
                            RSG.IPromise<UnityEngine.AssetBundle> gen_ret = RSG.Promise<UnityEngine.AssetBundle>.Race( promises );
                            translator.PushAny(L, gen_ret);
                        
                        
                        
                        return 1;
                    }
                    
                    
                
            
            
        } catch(System.Exception gen_e) {
            return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
        }
            return LuaAPI.luaL_error(L, "invalid arguments to RSG.Promise<UnityEngine.AssetBundle>.Race!");
        }
		
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_Resolved_xlua_st_(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                
            
            
                
                    UnityEngine.AssetBundle value = (UnityEngine.AssetBundle)translator.GetObject(L, 1, typeof(UnityEngine.AssetBundle));
                    
                        RSG.IPromise<UnityEngine.AssetBundle> gen_ret = RSG.Promise<UnityEngine.AssetBundle>.Resolved( value );
                        translator.PushAny(L, gen_ret);
                    
                    
                    
                    return 1;
            
            
        } catch(System.Exception gen_e) {
            return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
        }
        }
        
		
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_Rejected_xlua_st_(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                
            
            
                
                    System.Exception ex = (System.Exception)translator.GetObject(L, 1, typeof(System.Exception));
                    
                        RSG.IPromise<UnityEngine.AssetBundle> gen_ret = RSG.Promise<UnityEngine.AssetBundle>.Rejected( ex );
                        translator.PushAny(L, gen_ret);
                    
                    
                    
                    return 1;
            
            
        } catch(System.Exception gen_e) {
            return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
        }
        }
        
		
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_Finally(RealStatePtr L)
        {
		    try {
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                RSG.Promise<UnityEngine.AssetBundle> gen_to_be_invoked = (RSG.Promise<UnityEngine.AssetBundle>)translator.FastGetCSObj(L, 1);
            
            
                
                    System.Action onComplete = translator.GetDelegate<System.Action>(L, 2);
                    
                        RSG.IPromise<UnityEngine.AssetBundle> gen_ret = gen_to_be_invoked.Finally( onComplete );
                        translator.PushAny(L, gen_ret);
                    
                    
                    
                    return 1;
            
        } catch(System.Exception gen_e) {
            return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
        }
        }
        
		
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_ContinueWith(RealStatePtr L)
        {
		    try {
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                RSG.Promise<UnityEngine.AssetBundle> gen_to_be_invoked = (RSG.Promise<UnityEngine.AssetBundle>)translator.FastGetCSObj(L, 1);
            
            
                
                    System.Func<RSG.IPromise> next = translator.GetDelegate<System.Func<RSG.IPromise>>(L, 2);
                    
                        RSG.IPromise gen_ret = gen_to_be_invoked.ContinueWith( next );
                        translator.PushAny(L, gen_ret);
                    
                    
                    
                    return 1;
            
        } catch(System.Exception gen_e) {
            return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
        }
        }
        
		
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_Progress(RealStatePtr L)
        {
		    try {
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                RSG.Promise<UnityEngine.AssetBundle> gen_to_be_invoked = (RSG.Promise<UnityEngine.AssetBundle>)translator.FastGetCSObj(L, 1);
            
            
                
                    System.Action<float> onProgress = translator.GetDelegate<System.Action<float>>(L, 2);
                    
                        RSG.IPromise<UnityEngine.AssetBundle> gen_ret = gen_to_be_invoked.Progress( onProgress );
                        translator.PushAny(L, gen_ret);
                    
                    
                    
                    return 1;
            
        } catch(System.Exception gen_e) {
            return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
        }
        }
        
        
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_Id(RealStatePtr L)
        {
		    try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                RSG.Promise<UnityEngine.AssetBundle> gen_to_be_invoked = (RSG.Promise<UnityEngine.AssetBundle>)translator.FastGetCSObj(L, 1);
                LuaAPI.xlua_pushinteger(L, gen_to_be_invoked.Id);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_Name(RealStatePtr L)
        {
		    try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                RSG.Promise<UnityEngine.AssetBundle> gen_to_be_invoked = (RSG.Promise<UnityEngine.AssetBundle>)translator.FastGetCSObj(L, 1);
                LuaAPI.lua_pushstring(L, gen_to_be_invoked.Name);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_CurState(RealStatePtr L)
        {
		    try {
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                RSG.Promise<UnityEngine.AssetBundle> gen_to_be_invoked = (RSG.Promise<UnityEngine.AssetBundle>)translator.FastGetCSObj(L, 1);
                translator.Push(L, gen_to_be_invoked.CurState);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
		
		
		
		
		
    }
}
