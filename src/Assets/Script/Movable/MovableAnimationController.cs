/*
 * Chooses which tk2d sprite clip a Movable shows. Clips are looked up once in Awake by the names
 * set in the inspector. After that, Movable's landing and falling events, the animator's
 * completion callback and a per-frame velocity check switch between them. The start clip plays on
 * enable, and the start and land clips hand off to run or drop. LateUpdate toggles between run and
 * idle.
 */
using UnityEngine;

public class MovableAnimationController : MonoBehaviour
{
    public string mStart;
    public string mIdle;
    public string mRun;
    public string mDrop;
    public string mLand;

    Movable mMovable;

    tk2dSpriteAnimator mAnimator;

    tk2dSpriteAnimationClip mStartClip;
    tk2dSpriteAnimationClip mIdleClip;
    tk2dSpriteAnimationClip mRunClip;
    tk2dSpriteAnimationClip mDropClip;
    tk2dSpriteAnimationClip mLandClip;

    /// <summary>
    /// Horizontal speed threshold, in either direction, below which running turns into idle; it is
    /// used in LateUpdate.
    /// </summary>
    public float mIdleVelocity = 0.1f;

    // Use this for initialization
    void Awake()
    {
        // The animator may sit on a child object. A name with no matching clip leaves that clip
        // null, and later code treats a null clip as absent.
        mAnimator = GetComponentInChildren<tk2dSpriteAnimator>();
        mStartClip = mAnimator.GetClipByName(mStart);
        mIdleClip = mAnimator.GetClipByName(mIdle);
        mRunClip  = mAnimator.GetClipByName(mRun);
        mDropClip = mAnimator.GetClipByName(mDrop);
        mLandClip = mAnimator.GetClipByName(mLand);

        mAnimator.AnimationCompleted += onAnimationCompleted;

        mMovable = GetComponent<Movable>();

        // The landing handler falls back to the run clip when there is no land clip, so it is
        // hooked up only when a run clip exists. Falling likewise needs a drop clip.
        if (mRunClip != null)
        {
            mMovable.EvtOnLanded += onLanded;
        }

        if (mDropClip != null)
        {
            mMovable.EvtOnFalling += onDrop;
        }
    }

    void OnEnable()
    {
        if (mStartClip != null)
        {
            mAnimator.Play(mStartClip);
        }
        else if(mRunClip != null)
        {
            mAnimator.Play(mRunClip);
        }
    }

    void onDrop()
    {

        mAnimator.Play(mDropClip);
    }

    void onLanded()
    {
        // A landing while the start clip plays is ignored so the intro can finish. Its completion
        // callback then picks run or drop from the grounded state.
        if (mAnimator.IsPlaying(mStartClip))
            return;

        if (mLandClip != null)
        {
            mAnimator.Play(mLandClip);
        }
        else
        {
            mAnimator.Play(mRunClip);
        }
    }

    void onAnimationCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
    {
        if(clip == mStartClip || clip == mLandClip)
        {
            // Example: if the land clip ends while the body is still airborne, drop is played, or
            // run when there is no drop clip.
            if (mMovable.IsRoughlyGrounded)
            {
                mAnimator.Play(mRunClip);
            }
            else
            {
                mAnimator.Play(mDropClip != null ? mDropClip : mRunClip);
            }
        }
    }

    void LateUpdate()
    {
        // The same threshold applies both ways. With mIdleVelocity 0.1, a velocity.x of -0.05
        // switches run to idle, and 0.1 switches back. Other clips, such as drop or land, are left
        // alone.
        if (mAnimator.IsPlaying(mRunClip))
        {
            if (Mathf.Abs(mMovable.Velocity.x) < mIdleVelocity)
            {
                mAnimator.Play(mIdleClip);
            }
        }
        else if (mAnimator.IsPlaying(mIdleClip))
        {
            if (Mathf.Abs(mMovable.Velocity.x) >= mIdleVelocity)
            {
                mAnimator.Play(mRunClip);
            }
        }
    }
}
