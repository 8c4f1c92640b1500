/*
 * Passes its serialized pools to PoolManager on Awake. OnValidate copies each prefab's name into
 * its entry, which is the key PoolManager.GetObject matches.
 */
using UnityEngine;

[AddComponentMenu( "Pool/PoolSetup" )]
public class PoolSetup : MonoBehaviour
{
	[SerializeField]
	private PoolManager.PoolPart[] pools;
	
	private void OnValidate()
	{
		for( int i = 0; i < pools.Length; ++i )
			if( pools[ i ].prefab != null )
				pools[ i ].name = pools[ i ].prefab.name;
	}
	
	private void Awake()
	{
		Initialize();
	}
	
	private void Initialize()
	{
		PoolManager.Initialize( pools );
	}
}
