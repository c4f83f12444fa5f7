/*
 * Builds two kinds of lookup data in a static constructor. The first is a dictionary from a
 * receiver type to the extension methods written for it, drawn from texture, promise, DOTween UI,
 * audio and light, tween settings and Spine helper classes. The second is a pair of array get and
 * set callbacks. Each MethodInfo comes from a delegate built over a method group, so the compiler
 * chooses the exact overload and a signature change breaks the build instead of a runtime lookup.
 * All three values are stored in static fields that this class reaches through its base
 * InternalGlobals. The constructor runs only when this class itself is first used, so reading
 * those fields through the base type alone does not fill them.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace XLua
{
    /// <summary>
    /// Declares no members besides its static constructor, and all of its work is assigning static
    /// fields visible through InternalGlobals. With no access modifier, it is internal to its
    /// assembly.
    /// </summary>
    class InternalGlobalsExtensions : InternalGlobals
    {
        /// <summary>
        /// The CLR runs this at most once per application domain, before any instance is created or
        /// any static member of this class is used. If anything inside throws, for example a
        /// duplicate dictionary key, the type stays unusable and every later use raises
        /// TypeInitializationException.
        /// </summary>
        static InternalGlobalsExtensions()
        {
            // Keys are the type of each listed method's first parameter, the receiver it extends.
            // Every closed TweenerCore<...> instantiation is a separate Type, and so are Texture
            // and Texture2D, so each gets its own key. Wrapping a method group in a Func, or an
            // Action when it returns void, and reading .Method makes the compiler pick one
            // overload by signature. DOFade resolves to the CanvasGroup, Outline or AudioSource
            // version, and the two Vector2 SetOptions entries differ only by an AxisConstraint
            // parameter. The initializer calls Add, so repeating a key throws; append to the
            // existing list instead.
            extensionMethodMap = new Dictionary<Type, IEnumerable<MethodInfo>>()
            {
                {typeof(System.Collections.Generic.List<UnityEngine.Object>),new List<MethodInfo>(){
                        new Func<System.Collections.Generic.List<UnityEngine.Object>, UnityEngine.Texture2D[]>(BravaVanUnityContainerCore.ContainerCoreXLua.LuaBehaviour.LuaExtensions.ToTextureArray).Method,
                        new Func<System.Collections.Generic.List<UnityEngine.Object>, UnityEngine.Texture2D[]>(ContainerCoreMain.Extensions.ToTextureArray).Method,
                        new Func<System.Collections.Generic.List<UnityEngine.Object>, UnityEngine.Texture2D[]>(BravaVanUnityContainerCore.ContainerCoreXLua.LuaBehaviour.LuaExtensions.ToTextureArray).Method,
                            }
                        },
                {typeof(RSG.PromiseUnity),new List<MethodInfo>(){
                        new Func<RSG.PromiseUnity, System.Action<UnityEngine.Texture2D>, RSG.PromiseUnity>(RSG.PromiseExtensions.ToTexture2D).Method,
                        new Func<RSG.PromiseUnity, System.Action<UnityEngine.GameObject>, RSG.PromiseUnity>(RSG.PromiseExtensions.ToGameObject).Method,
                        new Func<RSG.PromiseUnity, System.Action<UnityEngine.GameObject>, UnityEngine.Transform, RSG.PromiseUnity>(RSG.PromiseExtensions.ToGameObjectInstantiate).Method,
                        new Func<RSG.PromiseUnity, System.Action<UnityEngine.Transform>, RSG.PromiseUnity>(RSG.PromiseExtensions.ToTransform).Method,
                        new Func<RSG.PromiseUnity, System.Action<global::LuaBehaviour>, RSG.PromiseUnity>(RSG.PromiseExtensions.ToLuaBehaviour).Method,
                            }
                        },
                {typeof(System.String),new List<MethodInfo>(){
                        new Func<string, UnityEngine.Transform>(ContainerCoreMain.Extensions.FindByHierarchyPath).Method,
                            }
                        },
                {typeof(UnityEngine.Texture2D),new List<MethodInfo>(){
                        new Func<UnityEngine.Texture2D, UnityEngine.Rect, int, int, UnityEngine.Texture2D>(ContainerCoreMain.Extensions.CreateTextureFromAtlas).Method,
                        new Func<UnityEngine.Texture2D,UnityEngine.Texture2D>(Texture2DIO.FixTransparency).Method,
                            }
                        },
                {typeof(UnityEngine.Texture),new List<MethodInfo>(){
                        new Func<UnityEngine.Texture, float, float, float, bool, UnityEngine.Rect>(ContainerCoreMain.Extensions.BestFit).Method,
                            }
                        },
				{typeof(UnityEngine.CanvasGroup),new List<MethodInfo>(){
                        new Func<UnityEngine.CanvasGroup, float, float, DG.Tweening.Core.TweenerCore<float, float, DG.Tweening.Plugins.Options.FloatOptions>>(DG.Tweening.DOTweenModuleUI.DOFade).Method,
                            }
                        },
                {typeof(UnityEngine.UI.LayoutElement),new List<MethodInfo>(){
                        new Func<UnityEngine.UI.LayoutElement, UnityEngine.Vector2, float, bool, DG.Tweening.Core.TweenerCore<UnityEngine.Vector2, UnityEngine.Vector2, DG.Tweening.Plugins.Options.VectorOptions>>(DG.Tweening.DOTweenModuleUI.DOFlexibleSize).Method,
                        new Func<UnityEngine.UI.LayoutElement, UnityEngine.Vector2, float, bool, DG.Tweening.Core.TweenerCore<UnityEngine.Vector2, UnityEngine.Vector2, DG.Tweening.Plugins.Options.VectorOptions>>(DG.Tweening.DOTweenModuleUI.DOMinSize).Method,
                        new Func<UnityEngine.UI.LayoutElement, UnityEngine.Vector2, float, bool, DG.Tweening.Core.TweenerCore<UnityEngine.Vector2, UnityEngine.Vector2, DG.Tweening.Plugins.Options.VectorOptions>>(DG.Tweening.DOTweenModuleUI.DOPreferredSize).Method,
                            }
                        },
                {typeof(UnityEngine.UI.Outline),new List<MethodInfo>(){
                        new Func<UnityEngine.UI.Outline, UnityEngine.Color, float, DG.Tweening.Core.TweenerCore<UnityEngine.Color, UnityEngine.Color, DG.Tweening.Plugins.Options.ColorOptions>>(DG.Tweening.DOTweenModuleUI.DOColor).Method,
                        new Func<UnityEngine.UI.Outline, float, float, DG.Tweening.Core.TweenerCore<UnityEngine.Color, UnityEngine.Color, DG.Tweening.Plugins.Options.ColorOptions>>(DG.Tweening.DOTweenModuleUI.DOFade).Method,
                        new Func<UnityEngine.UI.Outline, UnityEngine.Vector2, float, DG.Tweening.Core.TweenerCore<UnityEngine.Vector2, UnityEngine.Vector2, DG.Tweening.Plugins.Options.VectorOptions>>(DG.Tweening.DOTweenModuleUI.DOScale).Method,
                            }
                        },
                {typeof(UnityEngine.AudioSource),new List<MethodInfo>(){
                        new Func<UnityEngine.AudioSource, float, float, DG.Tweening.Core.TweenerCore<float, float, DG.Tweening.Plugins.Options.FloatOptions>>(DG.Tweening.DOTweenModuleAudio.DOFade).Method,
                        new Func<UnityEngine.AudioSource, float, float, DG.Tweening.Core.TweenerCore<float, float, DG.Tweening.Plugins.Options.FloatOptions>>(DG.Tweening.DOTweenModuleAudio.DOPitch).Method,
                            }
                        },
                {typeof(UnityEngine.Audio.AudioMixer),new List<MethodInfo>(){
                        new Func<UnityEngine.Audio.AudioMixer, string, float, float, DG.Tweening.Core.TweenerCore<float, float, DG.Tweening.Plugins.Options.FloatOptions>>(DG.Tweening.DOTweenModuleAudio.DOSetFloat).Method,
                        new Func<UnityEngine.Audio.AudioMixer, bool, int>(DG.Tweening.DOTweenModuleAudio.DOComplete).Method,
                        new Func<UnityEngine.Audio.AudioMixer, bool, int>(DG.Tweening.DOTweenModuleAudio.DOKill).Method,
                        new Func<UnityEngine.Audio.AudioMixer, int>(DG.Tweening.DOTweenModuleAudio.DOFlip).Method,
                        new Func<UnityEngine.Audio.AudioMixer, float, bool, int>(DG.Tweening.DOTweenModuleAudio.DOGoto).Method,
                        new Func<UnityEngine.Audio.AudioMixer, int>(DG.Tweening.DOTweenModuleAudio.DOPause).Method,
                        new Func<UnityEngine.Audio.AudioMixer, int>(DG.Tweening.DOTweenModuleAudio.DOPlay).Method,
                        new Func<UnityEngine.Audio.AudioMixer, int>(DG.Tweening.DOTweenModuleAudio.DOPlayBackwards).Method,
                        new Func<UnityEngine.Audio.AudioMixer, int>(DG.Tweening.DOTweenModuleAudio.DOPlayForward).Method,
                        new Func<UnityEngine.Audio.AudioMixer, int>(DG.Tweening.DOTweenModuleAudio.DORestart).Method,
                        new Func<UnityEngine.Audio.AudioMixer, int>(DG.Tweening.DOTweenModuleAudio.DORewind).Method,
                        new Func<UnityEngine.Audio.AudioMixer, int>(DG.Tweening.DOTweenModuleAudio.DOSmoothRewind).Method,
                        new Func<UnityEngine.Audio.AudioMixer, int>(DG.Tweening.DOTweenModuleAudio.DOTogglePause).Method,
                            }
                        },
                {typeof(UnityEngine.Light),new List<MethodInfo>(){
                        new Func<UnityEngine.Light, UnityEngine.Color, float, DG.Tweening.Core.TweenerCore<UnityEngine.Color, UnityEngine.Color, DG.Tweening.Plugins.Options.ColorOptions>>(DG.Tweening.ShortcutExtensions.DOColor).Method,
                        new Func<UnityEngine.Light, float, float, DG.Tweening.Core.TweenerCore<float, float, DG.Tweening.Plugins.Options.FloatOptions>>(DG.Tweening.ShortcutExtensions.DOIntensity).Method,
                        new Func<UnityEngine.Light, float, float, DG.Tweening.Core.TweenerCore<float, float, DG.Tweening.Plugins.Options.FloatOptions>>(DG.Tweening.ShortcutExtensions.DOShadowStrength).Method,
                        new Func<UnityEngine.Light, UnityEngine.Color, float, DG.Tweening.Tweener>(DG.Tweening.ShortcutExtensions.DOBlendableColor).Method,
                            }
                        },
                 {typeof(UnityEngine.LineRenderer),new List<MethodInfo>(){
                        new Func<UnityEngine.LineRenderer, DG.Tweening.Color2, DG.Tweening.Color2, float, DG.Tweening.Tweener>(DG.Tweening.ShortcutExtensions.DOColor).Method,
                            }
                        },
                {typeof(DG.Tweening.Core.TweenerCore<UnityEngine.Color, UnityEngine.Color, DG.Tweening.Plugins.Options.ColorOptions>),new List<MethodInfo>(){
                        new Func<DG.Tweening.Core.TweenerCore<UnityEngine.Color, UnityEngine.Color, DG.Tweening.Plugins.Options.ColorOptions>, float, bool, bool, DG.Tweening.Core.TweenerCore<UnityEngine.Color, UnityEngine.Color, DG.Tweening.Plugins.Options.ColorOptions>>(DG.Tweening.TweenSettingsExtensions.From).Method,
						new Func<DG.Tweening.Core.TweenerCore<UnityEngine.Color, UnityEngine.Color, DG.Tweening.Plugins.Options.ColorOptions>, bool, DG.Tweening.Tweener>(DG.Tweening.TweenSettingsExtensions.SetOptions).Method,
                            }
                        },
                {typeof(DG.Tweening.Core.TweenerCore<UnityEngine.Vector2, UnityEngine.Vector2, DG.Tweening.Plugins.Options.VectorOptions>),new List<MethodInfo>(){
                        new Func<DG.Tweening.Core.TweenerCore<UnityEngine.Vector2, UnityEngine.Vector2, DG.Tweening.Plugins.Options.VectorOptions>, bool, DG.Tweening.Tweener>(DG.Tweening.TweenSettingsExtensions.SetOptions).Method,
						new Func<DG.Tweening.Core.TweenerCore<UnityEngine.Vector2, UnityEngine.Vector2, DG.Tweening.Plugins.Options.VectorOptions>, DG.Tweening.AxisConstraint, bool, DG.Tweening.Tweener>(DG.Tweening.TweenSettingsExtensions.SetOptions).Method,
                            }
                        },
                {typeof(DG.Tweening.Core.TweenerCore<UnityEngine.Vector4, UnityEngine.Vector4, DG.Tweening.Plugins.Options.VectorOptions>),new List<MethodInfo>(){
                        new Func<DG.Tweening.Core.TweenerCore<UnityEngine.Vector4, UnityEngine.Vector4, DG.Tweening.Plugins.Options.VectorOptions>, bool, DG.Tweening.Tweener>(DG.Tweening.TweenSettingsExtensions.SetOptions).Method,
						new Func<DG.Tweening.Core.TweenerCore<UnityEngine.Vector4, UnityEngine.Vector4, DG.Tweening.Plugins.Options.VectorOptions>, DG.Tweening.AxisConstraint, bool, DG.Tweening.Tweener>(DG.Tweening.TweenSettingsExtensions.SetOptions).Method,
                            }
                        },
                {typeof(DG.Tweening.Core.TweenerCore<UnityEngine.Quaternion, UnityEngine.Vector3, DG.Tweening.Plugins.Options.QuaternionOptions>),new List<MethodInfo>(){
						new Func<DG.Tweening.Core.TweenerCore<UnityEngine.Quaternion, UnityEngine.Vector3, DG.Tweening.Plugins.Options.QuaternionOptions>, bool, DG.Tweening.Tweener>(DG.Tweening.TweenSettingsExtensions.SetOptions).Method,
                            }
                        },
                {typeof(DG.Tweening.Core.TweenerCore<UnityEngine.Rect, UnityEngine.Rect, DG.Tweening.Plugins.Options.RectOptions>),new List<MethodInfo>(){
						new Func<DG.Tweening.Core.TweenerCore<UnityEngine.Rect, UnityEngine.Rect, DG.Tweening.Plugins.Options.RectOptions>, bool, DG.Tweening.Tweener>(DG.Tweening.TweenSettingsExtensions.SetOptions).Method,
                            }
                        },
                {typeof(DG.Tweening.Core.TweenerCore<System.String, System.String, DG.Tweening.Plugins.Options.StringOptions>),new List<MethodInfo>(){
						new Func<DG.Tweening.Core.TweenerCore<System.String, System.String, DG.Tweening.Plugins.Options.StringOptions>, bool, DG.Tweening.ScrambleMode, string, DG.Tweening.Tweener>(DG.Tweening.TweenSettingsExtensions.SetOptions).Method,
                            }
                        },
                {typeof(DG.Tweening.Core.TweenerCore<UnityEngine.Vector3, UnityEngine.Vector3[], DG.Tweening.Plugins.Options.Vector3ArrayOptions>),new List<MethodInfo>(){
						new Func<DG.Tweening.Core.TweenerCore<UnityEngine.Vector3, UnityEngine.Vector3[], DG.Tweening.Plugins.Options.Vector3ArrayOptions>, bool, DG.Tweening.Tweener>(DG.Tweening.TweenSettingsExtensions.SetOptions).Method,
						new Func<DG.Tweening.Core.TweenerCore<UnityEngine.Vector3, UnityEngine.Vector3[], DG.Tweening.Plugins.Options.Vector3ArrayOptions>, DG.Tweening.AxisConstraint, bool, DG.Tweening.Tweener>(DG.Tweening.TweenSettingsExtensions.SetOptions).Method,
                            }
                        },
				{typeof(Spine.VertexAttachment),new List<MethodInfo>(){
                        new Func<Spine.VertexAttachment, bool>(Spine.SkeletonExtensions.IsWeighted).Method,
                            }
                        },
                {typeof(Spine.Attachment),new List<MethodInfo>(){
                        new Func<Spine.Attachment, bool>(Spine.SkeletonExtensions.IsRenderable).Method,
                            }
                        },
				{typeof(Spine.TransformMode),new List<MethodInfo>(){
						new Func<Spine.TransformMode, bool>(Spine.SkeletonExtensions.InheritsRotation).Method,
						new Func<Spine.TransformMode, bool>(Spine.SkeletonExtensions.InheritsScale).Method,
                            }
                        },
                {typeof(Spine.Animation),new List<MethodInfo>(){
						new Action<Spine.Animation, Spine.Skeleton, float, bool>(Spine.SkeletonExtensions.PoseSkeleton).Method,
						new Action<Spine.Animation, Spine.Skeleton>(Spine.SkeletonExtensions.SetKeyedItemsToSetupPose).Method,
                            }
                        },
				{typeof(Spine.TrackEntry),new List<MethodInfo>(){
						new Action<Spine.TrackEntry>(Spine.SkeletonExtensions.AllowImmediateQueue).Method,
                            }
                        },
                {typeof(Spine.Skin),new List<MethodInfo>(){
						new Action<Spine.Skin, string, Spine.SkeletonData, System.Collections.Generic.List<string>>(Spine.SkeletonExtensions.FindNamesForSlot).Method,
						new Action<Spine.Skin, string, Spine.SkeletonData, System.Collections.Generic.List<Spine.Attachment>>(Spine.SkeletonExtensions.FindAttachmentsForSlot).Method,
                            }
                        },
            };

            // Converts the method group StaticLuaCallbacks.__tryArrayGet to the field's type,
            // which the compiler checks. A mismatch between the callback and the field stops the
            // build rather than failing when Lua code runs.
            genTryArrayGetPtr = StaticLuaCallbacks.__tryArrayGet;
            // This is the set side of the pair above and gets the same compile-time signature
            // check. Neither assignment reads the dictionary built before it, so their order
            // relative to it changes nothing here.
            genTryArraySetPtr = StaticLuaCallbacks.__tryArraySet;
        }
    }
}
