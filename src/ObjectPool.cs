/*
 * Prewarms inactive instances of each configured prefab as children of this object and hands them
 * out by tag. A pool grows only when its item allows it.
 */
using System.Collections.Generic;
using UnityEngine;
[System.Serializable]
public class ObjectPoolItem{
	public int amountToPool;
	public GameObject objectToPool;
	public bool shouldExpand;
}
public class ObjectPool : MonoBehaviour {
	public static ObjectPool pooler;
	public List<GameObject> pooledObjects;
	public List<ObjectPoolItem> itemsToPool;
	void Awake(){
		// Set in Awake, before any Start runs.
		pooler = this;
	}
	void Start () {
		pooledObjects = new List<GameObject>();
		foreach (ObjectPoolItem item in itemsToPool) {
			for (int i = 0; i < item.amountToPool; i++)
			{
				GameObject obj = Instantiate (item.objectToPool);
				obj.transform.parent = transform;
				obj.SetActive (false);
				pooledObjects.Add(obj);
			}
		}
	}
	/// <summary>
	/// Returns the first inactive object with the tag; failing that, a new inactive instance from
	/// the first matching expandable item; otherwise null. The caller must activate the object, or
	/// the next request returns it again.
	/// </summary>
	public GameObject GetPooledObject(string tag){
		for (int i = 0; i < pooledObjects.Count; i++){
			if (!pooledObjects [i].activeInHierarchy && pooledObjects [i].tag == tag) {
				return pooledObjects [i];
			}
		}
		foreach (ObjectPoolItem item in itemsToPool){
			if (item.objectToPool.tag == tag){
				if (item.shouldExpand){
					GameObject obj = Instantiate (item.objectToPool);
					obj.transform.parent = transform;
					obj.SetActive (false);
					pooledObjects.Add(obj);
					return obj;
				}

			}
		}
		return null;
	}
}
