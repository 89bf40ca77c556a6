using UnityEngine;
using System.Collections.Generic;

public class Parallax : MonoBehaviour
{
    [System.Serializable]
    public class ScrollEffect
    {
        //! The base sprite. Will be duplicated to fill up the viewport
    	public Transform mSpriteTransform;

        //! Extra padding between sprites.
    	public float mGap;

        //! The speed of the scroll, independent of related to the camera movement
    	public float mSpeed;

        //! Speed multiplier to match the camera movement
        public float mSpeedRatio;
        
        //! Width of sprites. Copied from mSpriteTransform
        [System.NonSerialized]
        public float mSpriteWidth;
        
        //! LinkedList containing the sprite duplicates.
        [System.NonSerialized]
        public LinkedList< Transform > mTarget = new LinkedList< Transform >();

        /// <summary>
        /// Tiles copies of the base sprite from left past right; the list stays ordered left to
        /// right.
        /// </summary>
        public void setup(float left, float right)
        {
            mTarget.AddLast(mSpriteTransform);

            float width = float.NegativeInfinity;
            Renderer[] meshList = mSpriteTransform.GetComponentsInChildren<Renderer>();
            foreach (Renderer mesh in meshList)
            {
                width = Mathf.Max(mesh.bounds.max.x, width);
            }

            Vector3 pos = mSpriteTransform.localPosition;

            // round to nearest 0.05 to prevent gaps at 16 scale
            mSpriteWidth = Mathf.Floor((width - mSpriteTransform.position.x) * 20) * 0.05f + mGap;

            // locate the first sprite
            pos.x = left;
            mSpriteTransform.localPosition = pos;

            // spawn the rest from left to right in the viewport
            pos.x += mSpriteWidth;
            // One extra width past the right edge; with left -8, right 8 and width 4 sprites sit
            // at -8, -4, 0, 4, 8.
            right += mSpriteWidth;
            while (pos.x < right)
            {
                GameObject instance = (GameObject)Object.Instantiate(mSpriteTransform.gameObject);
                Transform instanceT = instance.transform;
                // Copies share the base sprite's parent so their local positions use the same
                // space.
                instanceT.parent = mSpriteTransform.parent;
                instanceT.localPosition = pos;
                mTarget.AddLast(instanceT);
                pos.x += mSpriteWidth;
            }
        }

        public void update(Vector2 offset, float start, float end)
        {
            // shift the sprites in the direction of the camera delta position
            Vector2 translate = offset * mSpeedRatio;
            // mSpeed scrolls at a constant rate per second even when the camera is still.
            translate.x += mSpeed * Time.deltaTime;

            // update the position of all the sprites based on the camera position and speed
            foreach (Transform obj in mTarget)
            {
                obj.Translate(translate);
            }
            
            
    
            // update the viewport sprite container
            if (translate.x < 0)
            {
                LinkedListNode< Transform > firstNode = mTarget.First;
                Transform firstT = firstNode.Value;
    
                // reposition the first sprite to the last sprite if it has exited the viewport
                Vector3 p = firstT.localPosition;
                // At most one sprite is recycled per call; it goes to the other end exactly one
                // width away, keeping the list ordered.
                if (p.x + mSpriteWidth < start)
                {
                    Transform lastT = mTarget.Last.Value;
                    p = lastT.localPosition; 
                    p.x += mSpriteWidth;
                    firstT.localPosition = p;
                    mTarget.RemoveFirst();
                    mTarget.AddLast(firstNode);
                }
            } else {
                LinkedListNode< Transform > lastNode = mTarget.Last;
                Transform lastT = lastNode.Value;
    
                // reposition the last sprite to the first sprite if it has exited the viewport
                Vector3 p = lastT.localPosition;
                if (p.x > end)
                {
                    Transform firstT = mTarget.First.Value;
                    p = firstT.localPosition;
                    p.x -= mSpriteWidth;
                    lastT.localPosition = p;
                    mTarget.RemoveLast();
                    mTarget.AddFirst(lastNode);
                }
            }
        }
    }

    /// <summary>
    /// The camera whose movement drives the scroll effects.
    /// Found among the parents on start.
    /// </summary>
    [HideInInspector]
    public Camera mCamera;

    //! Scroll data and sprite
    public ScrollEffect[] mScrollEffects;

    void Start()
    {
        // Without effects there is no camera lookup and no reset subscription.
        if (mScrollEffects == null)
        {
            return;
        }

        // cache a reference to the camera for speed
        mCamera = GetComponentInParent<Camera>();
        mCameraTransform = mCamera.transform;

        // calculate viewport space
        Vector2 start = mCamera.ViewportToWorldPoint(Vector3.zero) - mCameraTransform.position;
        Vector2 end = mCamera.ViewportToWorldPoint(Vector3.one) - mCameraTransform.position;
        mStart = start.x;
        mEnd = end.x;

        // setup scroll effects
        foreach (ScrollEffect se in mScrollEffects)
        {
            se.setup(mStart, mEnd);   
        }

        // record the initial position of the camera
        mLastPosition = mCameraTransform.localPosition;

        // A world shift re-baselines the camera position so the shift is not read as camera
        // motion.
        PlatformManager.instance.EvtOnResetPosition += onResetPosition;
    }

    private void onResetPosition(float offset)
    {
        // record the initial position of the camera
        mLastPosition = mCameraTransform.localPosition;
    }

    private Transform mCameraTransform;
    private Vector2 mLastPosition;
    private float mStart;
    private float mEnd;

    void LateUpdate()
    {
        if (mScrollEffects == null)
        {
            return;
        }

        // calculate the delta offset
        Vector2 newPosition = mCameraTransform.localPosition;
        Vector2 offset = newPosition - mLastPosition;
        mLastPosition = newPosition;

        // update scrolling
        foreach (ScrollEffect se in mScrollEffects)
        {
            se.update(offset, mStart, mEnd);
        }
    }
}
