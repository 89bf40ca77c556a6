using UnityEngine;

public class CopyTransform : MonoBehaviour {

    public Transform mTarget;
    Transform mTransform;
	// Use this for initialization
	void Awake () {
        mTransform = transform;
	}
	
	// Update is called once per frame
	void LateUpdate () {
        // Done in LateUpdate so the target's movement for this frame has already been applied.
        // Local scale is copied, not world scale.
        mTransform.position = mTarget.position;
        mTransform.rotation = mTarget.rotation;
        mTransform.localScale = mTarget.localScale;
	}
}
