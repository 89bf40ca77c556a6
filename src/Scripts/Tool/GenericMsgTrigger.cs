/*
 * Sends the named message to whatever enters its trigger, then returns itself to the object pool.
 */
using UnityEngine;

public class GenericMsgTrigger: MonoBehaviour {

	public string mMessageName;

	void OnTriggerEnter2D(Collider2D collider)
    {
        collider.SendMessage(mMessageName, SendMessageOptions.DontRequireReceiver);
        ObjectPool.instance.PoolObject(this.gameObject, true);
    }
}
