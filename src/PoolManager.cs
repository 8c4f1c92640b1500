/*
 * Holds one ObjectPooling per configured prefab and hands out pooled objects by name.
 */
using UnityEngine;

public static class PoolManager
{
	[System.Serializable]
	public struct PoolPart
	{
		public string name;
		public PoolObject prefab;
		public int count;
		public ObjectPooling ferula;
	}
	
	private static PoolPart[] pools;
	private static GameObject objectsParent;
	
	public static void Initialize(PoolPart[] newPools)
	{
		pools = newPools;
		objectsParent = new GameObject();
		objectsParent.name = "Pool";
		for (int i = 0; i < pools.Length; ++i )
		{
			// Entries without a prefab get no pool, so their ferula stays null.
			if (pools[i].prefab != null)
			{
				pools[i].ferula = new ObjectPooling();
				pools[i].ferula.Initialize(pools[i].count, pools[i].prefab, objectsParent.transform);
			}
		}
	}
	
	public static GameObject GetObject(string name, Vector3 position)
	{
		GameObject retVal = null;

		
		if (pools != null)
		{
			for (int i=0; i<pools.Length; ++i)
			{
				// The first case-sensitive name match wins, and null is returned when nothing
				// matches or Initialize has not run. The position is set relative to the Pool
				// parent object.
				if (string.Compare(pools[i].name, name) == 0)
				{
					retVal = pools[i].ferula.GetObject().gameObject;
					retVal.transform.localPosition = position;
					retVal.SetActive(true);
					return retVal;
				}
			}
		}
		
		
		return retVal;
	}
}
