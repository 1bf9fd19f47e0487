using System.Collections.Generic;
using UnityEngine;

//This class pools objects. Our audioplayers make use of it.

public class ObjectPooler : MonoBehaviour {

	public GameObject pooledObject; //Object type
	public int amountToPool; //How many objects of that type should be in our pool
	List<GameObject> pool = new List<GameObject>(); //Our actual object pool

	//Instantiate as many objects as we should have, and add them to our list.
	void OnEnable()
	{
		// Runs on every enable, so re-enabling adds amountToPool more objects.
		for (int i = 0; i < amountToPool; i++)
		{
			GameObject go = Instantiate(pooledObject);
			pool.Add(go);
			go.transform.SetParent(gameObject.transform);
			// Inactive objects are what GetObject treats as free.
			go.SetActive(false);

		}
	}

	//Loop through pool and return an inactive object to be used
	public GameObject GetObject()
	{
		for (int i = 0; i < pool.Count; i++)
		{
			if (!pool[i].activeSelf)
			{
				return pool[i];
			}
		}
		// Returns null when all pooled objects are active; the pool never grows here.
		return null;
	}
}
