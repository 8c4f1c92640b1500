/*
 * Keeps a growable list of inactive clones of one PoolObject prefab under a common parent.
 * Initialize must run first, because GetObject reads the list it creates.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu( "Pool/ObjectPooling" )]
public class ObjectPooling
{
	private List<PoolObject> objects;
	private Transform objectsParent;
	
	public ObjectPooling() { }
	
	public void Initialize(int count, PoolObject sample, Transform objects_parent)
	{
		objects = new List<PoolObject>();
		objectsParent = objects_parent;
		for (int i = 0; i < count; i++ )
			AddObject( sample, objects_parent );
	}
	
	/// <summary>
	/// Returns the first inactive object, still inactive. If every object is in use, it clones
	/// objects[0] and returns that new last entry.
	/// </summary>
	public PoolObject GetObject()
	{
		for (int i = 0; i < objects.Count; i++)
			if ( !objects[ i ].gameObject.activeSelf )
				return objects[ i ];
		
		AddObject( objects[ 0 ], objectsParent );
		return objects[ objects.Count - 1 ];
	}
	
	/// <summary>
	/// Add object.
	/// </summary>
	private void AddObject(PoolObject sample, Transform objects_parent)
	{
		GameObject clone = UnityEngine.Object.Instantiate( sample.gameObject );
		clone.name = sample.name;
		clone.transform.SetParent( objects_parent );
		objects.Add( clone.GetComponent<PoolObject>() );
		// Each clone is deactivated only after any Animator on it has been put into playback.
		if ( clone.GetComponent<Animator>() )
			clone.GetComponent<Animator>().StartPlayback(); // что бы анимация шла до момента её появления на экране. (у объявлений на доске)
		
		clone.SetActive( false );
	}
} // ObjectPooling Class
