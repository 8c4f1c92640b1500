/*
 * Serializable base state for objects placed in the scene, each tied to an item id and to a
 * GameObject named by its sceneObjectId. The id is built from a per-prefix counter kept in
 * PlayerPrefs, and GetGameObject and GetController find the scene object by that name. Time is
 * tracked as processedTime against totalTime. IncProcessedTime measures the wall-clock time since
 * the last tick, adds it, and calls the Update hook that subclasses override.
 */
using System;
using UnityEngine;

[Serializable]
public abstract class SceneObjectState {

	public int actionState = 0;

	///////////////////////////////////////// --- Время ---
	public Vector2 curIsoPos = new Vector2();

	/// <summary>
	/// Not serialized. The ItemDescription getter looks it up again from itemId when it is null,
	/// and keeps retrying on each access while no item matches.
	/// </summary>
	[NonSerialized]
	private ItemDescription itemDescription;

	public DateTime LastTickTime {
		get {
			return lastTickTime;
		}
	}

	public ItemDescription ItemDescription {
		get {
			if ( itemDescription == null ) {
				ResetItemId();
			}
			
			return itemDescription;
		}
	}

	public void ResetItemId() {
		itemDescription = AllItemsRepository.Instance.itemList.Find( x => x.ItemId == itemId );
	}

	public string ItemId {
		get {
			return itemId;
		}
	}

	public float TotalTime {
		get {
			return totalTime;
		}
	}

	public float ProcessedTime {
		get {
			return processedTime;
		}
	}

	public string SceneObjectId {
		get {
			return sceneObjectId;
		}
	}
	
	//-------------------------------------------------------

	//-------------------------------------------------------
	// --- Служебные компоненты
	protected float processedTime = 0f;


	protected float totalTime = 0f;

	private string sceneObjectId = string.Empty;
	protected string itemId = string.Empty;

	protected DateTime lastTickTime = DateTime.Now;

	[NonSerialized]
	protected MonoBehaviour controller = null;

	public abstract string SceneObjectIdPrefix();

	/// <summary>
	/// Reads the stored counter for this prefix (0 if none), increments it and saves it. For
	/// example, a stored 4 under SpecOfferState_ gives SpecOfferState_5 and stores 5. Because the
	/// constructor calls it, SceneObjectIdPrefix must not depend on fields that a subclass
	/// constructor sets.
	/// </summary>
	protected string GetSeqNum() {

		int seqNum = 0;
		
		if ( PlayerPrefs.HasKey( SceneObjectIdPrefix() ) ) {
			seqNum = PlayerPrefs.GetInt( SceneObjectIdPrefix() );
		}
		
		seqNum ++;
		PlayerPrefs.SetInt( SceneObjectIdPrefix(), seqNum );
		
		return SceneObjectIdPrefix() + seqNum.ToString();
	}

	public SceneObjectState( string _itemId ) {
		itemId = _itemId;
		sceneObjectId = GetSeqNum();
	}

	//========================================================
	//--------------------------------------------------------
	public SceneObjectState CloneWithoutId() {
		// MemberwiseClone is shallow, so reference fields are shared with the original; only the
		// id is cleared.
		SceneObjectState state = ( SceneObjectState )MemberwiseClone();
		state.sceneObjectId = string.Empty;
		return state;
	}

	//========================================================
	//--------------------------------------------------------
	public GameObject GetGameObject( bool _showError = false ) {
		
		GameObject sceneObject = null;

		// Looks the object up by name, so the scene object must be named exactly SceneObjectId.
		sceneObject = GameObject.Find( SceneObjectId );

		if ( ( sceneObject == false ) && _showError ) {
			Debug.LogError( string.Format( "SceneObjectState.GetGameObject() Не найден объект с именем {0}", SceneObjectId ) );
		}
		
		return sceneObject;
	}

	//========================================================
	//--------------------------------------------------------
	public T GetController<T>( bool _showError = false ) {

		GameObject sceneObject = GetGameObject( _showError );

		T controller = default(T);

		if ( sceneObject ) {
			controller = sceneObject.GetComponent<T>();
		}
		
	    return controller;
    }

	public virtual void Update( float _deltaTime, float _preProcessedTime ) {}

	public virtual void IncProcessedTime( float _deltaTime ) {
		
		// Negative deltas are logged and treated as zero, so processedTime never decreases here.
		if ( _deltaTime < 0 ) {
			Debug.LogError( string.Format( "IncProcessedTime отрицательно вермя _deltaTime {0}", _deltaTime ) );
			_deltaTime = 0;
		}
		
		processedTime += _deltaTime;
	}

	public void IncProcessedTime( bool _update = true ) {
		
		DateTime now = DateTime.Now;
		float preProcessedTime = processedTime;
		// With a default lastTickTime, no time is added and Update is skipped; the clock just
		// starts now. Otherwise, for example, a last tick 5 s ago adds 5 to processedTime and then
		// calls Update(5, previous value).
		if ( lastTickTime != default(DateTime) ) {
			TimeSpan deltaTime = now - lastTickTime;
			
			if ( deltaTime.TotalSeconds > 0 ) {
				IncProcessedTime( ( float )deltaTime.TotalSeconds );
			}
			
			if ( _update ) {
				// Update receives the raw delta even when it is zero or negative, together with
				// processedTime from before this tick.
				Update( ( float )deltaTime.TotalSeconds, preProcessedTime );
			}
		}
		
		lastTickTime = now;
	}

	public virtual int TimeLeftInt() {
		// Truncates toward zero and clamps at 0; for example, a total of 100 and processed 37.8
		// give 62, while processed 120 gives 0.
		int timeLeftInt = ( int )( TotalTime - ProcessedTime );
		if ( timeLeftInt < 0 ) timeLeftInt = 0;
		return timeLeftInt;
	}
}
