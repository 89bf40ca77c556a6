/*
 * Keeps one stack of inactive GameObjects per prefab so that objects are reused instead of
 * instantiated again. Entries set in the inspector give each prefab a warm-up Count. Start creates
 * that many of each and stores them through PoolObject under a container object named
 * "ObjectPool". GetObjectForType pops a pooled instance, looked up either by prefab reference or
 * by prefab name, or instantiates a new one. PoolObject finds the entry by object name, so every
 * instance carries its prefab's name. OnEnable publishes the component as the static instance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("Gameplay/ObjectPool")]
public class ObjectPool : MonoBehaviour {

	protected GameObject ContainerObject;
	
	public static ObjectPool instance{
		get;
		private set;
	}
	
	[System.Serializable]
	public class ObjectPoolEntry {
		[SerializeField] public GameObject Prefab;
		[SerializeField] public int Count;
		[HideInInspector] public Stack<GameObject> pool;
	}
	public List<ObjectPoolEntry> Entries = new List<ObjectPoolEntry>();

	/// <summary>
	/// Matches by prefab reference. If nothing matches, a new entry with an empty stack and Count 0
	/// is added, so that prefab can be pooled from then on.
	/// </summary>
	private ObjectPoolEntry getOrCreatePoolEntry (GameObject prefab) 
	{
		foreach (ObjectPoolEntry entry in Entries) 
		{
			if (entry.Prefab == prefab)
				return entry;
		}
		
		ObjectPoolEntry lEntry = new ObjectPoolEntry();
		lEntry.Prefab = prefab;
		lEntry.pool = new Stack<GameObject>();
		Entries.Add(lEntry);
		return lEntry;
	}

	void OnEnable()
	{
		instance = this;
	}
	
	void Start()
	{
		ContainerObject = new GameObject("ObjectPool");
		
		foreach(var entry in Entries)
		{
			entry.pool = new Stack<GameObject>(entry.Count);
			for (int i=0; i<entry.Count; i++)
			{
				GameObject go = (GameObject)Instantiate(entry.Prefab);
				// Instantiate adds a "(Clone)" suffix to the name. Resetting it to the prefab's
				// name lets PoolObject find this entry.
				go.name = entry.Prefab.name;
				PoolObject(go);
			}
		}
	}
	
	public GameObject GetObjectForType (GameObject prefab, Transform parent = null, bool setActive = true, bool onlyPooled = false) 
	{
		ObjectPoolEntry entry = getOrCreatePoolEntry(prefab);
		
		if(entry.pool.Count > 0) 
		{
			GameObject pooled = entry.pool.Pop();
			pooled.transform.parent = parent;
			pooled.SetActive(setActive);
			return pooled;
		} 
		
		// With onlyPooled set and an empty stack, null is returned and nothing is created.
		if(!onlyPooled)
		{
			GameObject go = (GameObject)Instantiate(prefab);
			go.transform.parent = parent;
			go.name = prefab.name;
			go.SetActive(setActive);
			return go;
		}
		else return null;	
	}
	
	
	/// <summary>
	/// Entries are matched by prefab name. If an entry's stack is empty and onlyPooled is set, the
	/// search goes on to later entries with the same name, and null comes back when none yields an
	/// object.
	/// </summary>
	public GameObject GetObjectForType (string objectType, Transform parent = null, bool setActive = true, bool onlyPooled = false) 
	{
		foreach (ObjectPoolEntry entry in Entries) 
		{
			GameObject prefab = entry.Prefab;

			if (prefab.name != objectType)
				continue;
	
			if(entry.pool.Count > 0) 
			{
				GameObject pooled = entry.pool.Pop();
				pooled.transform.parent = parent;
				pooled.SetActive(setActive);
				return pooled;
			} 

			if(!onlyPooled) 
			{
				GameObject go = (GameObject)Instantiate(prefab);
				go.transform.parent = parent;
				go.name = prefab.name;
				go.SetActive(setActive);
				return go;
			}
		}
		
		 return null;	
	}
	
	public bool PoolObject(GameObject obj, bool destroyIfNotPooled = true)
	{
		foreach (ObjectPoolEntry entry in Entries) 
		{
			// Only the name is compared, so any object named like a prefab goes into that prefab's
			// stack.
			if (entry.Prefab.name != obj.name)
				continue;
		
			obj.SetActive(false);
			obj.transform.parent = ContainerObject.transform;
			// Velocity is zeroed so that a reused physics object doesn't keep its old motion.
			if (obj.rigidbody != null) 
			{
				obj.rigidbody.velocity = Vector3.zero;
			}
			entry.pool.Push(obj);
			return true;
		}
		
		// The return value is true when the object was pooled or destroyed. It is false only when
		// it was neither.
		if (destroyIfNotPooled == true) 
		{
			Destroy (obj);
			return true;
		}

		return false;
	}
}
