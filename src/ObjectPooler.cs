/*
 * Pre-creates inactive copies of each configured prefab and hands them out by tag. GetObject
 * activates and returns the first inactive copy in the matching pool. If none is free, it grows an
 * expandable pool and otherwise returns null. Callers give an object back just by deactivating it.
 * DestroyAll deactivates every pooled object except those in pools flagged notCleared.
 */
using UnityEngine;
using System.Collections.Generic;
using PicnicCommon;

public class ObjectPooler : Singleton<ObjectPooler> {

	[System.Serializable]
	public class PooledObject {
		public string tag;
		public GameObject prefab;
		public int numToPool;
		public bool isExpandable;
		public bool notCleared;//true for things we don't want deactivated on respawn or level start
	}
	[SerializeField]
	public PooledObject[] pooledObjects;
	/// <summary>
	/// This is a struct, but the List inside is shared by reference, so adding to pool.pool in
	/// FindAvailableObject grows the stored pool.
	/// </summary>
	private struct ObjectPool {
		public string tag;
		public List<GameObject> pool;
		public PooledObject originalInfo;

		public ObjectPool(string Tag, List<GameObject> objs, PooledObject info) {
			tag = Tag;
			pool = objs;
			originalInfo = info;
		}
	}
	List<ObjectPool> pools;

	void Awake() {
		CreatePools();
	}

	void Update () {
	
	}

	void CreatePools() {
		pools = new List<ObjectPool>();
		foreach(PooledObject obj in pooledObjects) {
			List<GameObject> pool = new List<GameObject>();
			for(int i = 0; i < obj.numToPool; i ++) {
				// Copies are spawned away from the play area and deactivated, so they are ready
				// but unseen.
				GameObject go = Instantiate(obj.prefab, Vector3.one * 1000, Quaternion.identity);
				go.SetActive(false);
				// Appends the index so that copies can be told apart in the hierarchy.
				go.name += i;
				pool.Add(go);
			}
			pools.Add(new ObjectPool(obj.tag, pool, obj));
		}
	}

	public GameObject GetObject(string tag) {
		GameObject go = null;
		// The loop does not stop at a match, so the last pool with this tag decides the result; an
		// unknown tag returns null.
		foreach(ObjectPool p in pools) {
			if(tag == p.tag) {
				go = FindAvailableObject(p);
			}
		}

		return go;
	}

	GameObject FindAvailableObject(ObjectPool pool) {
		for(int i = 0; i < pool.pool.Count; i ++) {
			if(!pool.pool[i].activeSelf) {
				pool.pool[i].SetActive(true);
				return pool.pool[i];
			}
		}
		if(pool.originalInfo.isExpandable) {
			// No position is passed here, so a new copy takes the prefab's own position.
			GameObject go = Instantiate(pool.originalInfo.prefab);
			go.SetActive(true);
			pool.pool.Add(go);
			return go;
		}
		return null;
	}

	public void DestroyAll() {
		foreach(ObjectPool p in pools) {
			foreach(GameObject go in p.pool) {
				if(!p.originalInfo.notCleared) {
					go.SetActive(false);
				}
			}
		}
	}
}
