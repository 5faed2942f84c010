/*
 * Defines a Timeline clip whose playable is created from a serialized template behaviour holding X
 * and Y flip flags.
 */
using System;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

[Serializable]
public class SpineSkeletonFlipClip : PlayableAsset, ITimelineClipAsset
{
	public SpineSkeletonFlipBehaviour template = new SpineSkeletonFlipBehaviour ();

	/// <summary>
	/// ClipCaps.None tells Timeline the clip supports no blending, looping, speed change or
	/// extrapolation.
	/// </summary>
	public ClipCaps clipCaps { get { return ClipCaps.None; } }

	public override Playable CreatePlayable(PlayableGraph graph, GameObject owner)
	{
		return ScriptPlayable<SpineSkeletonFlipBehaviour>.Create(graph, template);
	}
}

[Serializable]
public class SpineSkeletonFlipBehaviour : PlayableBehaviour
{
	public bool flipX;
	public bool flipY;
}
