/*
 * Deactivating the object lets ObjectPooling.GetObject hand it out again.
 */
using UnityEngine;

[AddComponentMenu( "Pool/PoolObject" )]
public class PoolObject : MonoBehaviour
{
	public void ReturnToPool()
	{
		gameObject.SetActive( false );
	}
} // PoolObject Class
