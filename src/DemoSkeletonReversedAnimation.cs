/*
 * Plays the Spine death_02 animation backwards on track 0 by setting its track time each frame,
 * from the full duration down to zero, then restarting from the end.
 */
using UnityEngine;
using Spine.Unity;
using Spine;

public class DemoSkeletonReversedAnimation : MonoBehaviour {

    SkeletonAnimation anim;
    public float animTime;
    public int trackCount;
    public int trackID;

    Spine.Animation spineAnimation;
    void Start () {

        anim = GetComponent<SkeletonAnimation>();
        spineAnimation = anim.skeleton.data.FindAnimation("death_02");
        animTime = spineAnimation.duration;
        anim.AnimationName = "death_02";
    }
	
    void Update () {
        if (animTime <= 0)
        {
            animTime = spineAnimation.duration;
        }
        // Writing trackTime every frame overrides forward playback. GetCurrent(0) relies on the
        // entry that setting AnimationName in Start put on track 0.
        anim.AnimationState.GetCurrent(0).trackTime = animTime;
        animTime -= Time.deltaTime;
    }
}
