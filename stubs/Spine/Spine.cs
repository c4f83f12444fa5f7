// Plain stand-in for the Spine runtime: the types and SkeletonExtensions members that the xLua extension map names.
using System;
using System.Collections.Generic;

namespace Spine
{
    public class Attachment
    {
    }

    public class VertexAttachment : Attachment
    {
        public int[] Bones;
    }

    public enum TransformMode
    {
        Normal,
        OnlyTranslation,
        NoRotation,
        NoScale
    }

    public class Animation
    {
        public float Duration;
    }

    public class SkeletonData
    {
        public List<string> Slots = new List<string>();
    }

    public class Skeleton
    {
        public SkeletonData Data;
        public Animation Pose;
        public float Time;
    }

    public class TrackEntry
    {
        public bool ImmediateQueue;
    }

    public class Skin
    {
        public Dictionary<(int Slot, string Name), Attachment> Attachments = new Dictionary<(int Slot, string Name), Attachment>();
    }

    public static class SkeletonExtensions
    {
        public static bool IsWeighted(this VertexAttachment attachment) => attachment.Bones != null && attachment.Bones.Length > 0;

        /// <summary>
        /// Every VertexAttachment counts as renderable here, unlike Spine, where only region and
        /// mesh attachments do.
        /// </summary>
        public static bool IsRenderable(this Attachment attachment) => attachment is VertexAttachment;

        public static bool InheritsRotation(this TransformMode mode) => mode == TransformMode.Normal || mode == TransformMode.NoScale;

        public static bool InheritsScale(this TransformMode mode) => mode == TransformMode.Normal || mode == TransformMode.NoRotation;

        /// <summary>
        /// This stub only stores the animation and the time, unlike Spine, which applies the
        /// animation's timelines to the skeleton.
        /// </summary>
        public static void PoseSkeleton(this Animation animation, Skeleton skeleton, float time, bool loop)
        {
            skeleton.Pose = animation;
            skeleton.Time = loop && animation.Duration > 0 ? time % animation.Duration : Math.Min(time, animation.Duration);
        }

        public static void SetKeyedItemsToSetupPose(this Animation animation, Skeleton skeleton)
        {
            if (skeleton.Pose == animation)
                skeleton.Pose = null;
        }

        public static void AllowImmediateQueue(this TrackEntry trackEntry) => trackEntry.ImmediateQueue = true;

        public static void FindNamesForSlot(this Skin skin, string slotName, SkeletonData skeletonData, List<string> results)
        {
            int slot = skeletonData.Slots.IndexOf(slotName);
            foreach (var entry in skin.Attachments.Keys)
                if (entry.Slot == slot)
                    results.Add(entry.Name);
        }

        public static void FindAttachmentsForSlot(this Skin skin, string slotName, SkeletonData skeletonData, List<Attachment> results)
        {
            int slot = skeletonData.Slots.IndexOf(slotName);
            foreach (var entry in skin.Attachments)
                if (entry.Key.Slot == slot)
                    results.Add(entry.Value);
        }
    }
}
