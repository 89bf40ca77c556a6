/*
 * Base for level pieces that return themselves to the object pool once they are fully past the
 * left side of the main camera. Start measures how far the rightmost renderer extends past the
 * object's x position. Each LateUpdate compares that edge with a line set a kill distance from the
 * screen's left edge.
 */
using UnityEngine;

public class PlatformObject : MonoBehaviour
{
    public Transform _Transform { get; protected set; }

    /// <summary>
    /// Offset from the pivot x to the farthest right renderer bound. With no renderers it stays
    /// negative infinity, and the object is pooled on its first LateUpdate.
    /// </summary>
    protected float mMostRightPoint = float.NegativeInfinity;

    void Start()
    {
        _Transform = transform;
        float p_x = _Transform.position.x;

        // Calculate most-rightside point of this platform
        Renderer[] spriteList = GetComponentsInChildren<Renderer>();

        foreach (Renderer sprite in spriteList)
        {
            // Stored relative to the position, so it stays valid as the platform moves.
            float pointOfWidth = sprite.bounds.max.x - p_x;

            if (mMostRightPoint < pointOfWidth)
            {
                mMostRightPoint = pointOfWidth;
            }
        }
    }

    void LateUpdate()
    {
        // When platform comes out from most leftside point of screen, this platform could be destroyed.
        float destroyValue = Camera.main.ViewportToWorldPoint(Vector2.zero).x + PlatformManager.sKillDistance;
        // Example: a left edge at x -10 and a kill distance of 2 give -8. A platform at x -12
        // reaching 3 to the right ends at -9 and is pooled.
        float rightMost = _Transform.position.x + mMostRightPoint;

        if (rightMost < destroyValue)
        {
            // The object is pooled before the manager is notified with its transform.
            ObjectPool.instance.PoolObject(gameObject, true);
            PlatformManager.instance.notifyPlaformDestroyed(_Transform);
            return;
        }
    }
}
