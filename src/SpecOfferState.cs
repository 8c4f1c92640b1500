/*
 * Base state for timed special offers. It stores the offered item's id and looks the description
 * up again lazily when it is missing, runs for a fixed span, and takes its time left from its
 * SpecOfferManager when one is set, otherwise from its own countdown.
 */
using System;

[Serializable]
public abstract class SpecOfferState: SceneObjectState {

	public const string SCENEOBJECTID_PREFIX = "SpecOfferState_";

	/// <summary>
	/// 3600 × 24 × 4 = 345600 seconds, which is four days.
	/// </summary>
	public const float TOTAL_TIME = 3600 * 24 * 4;

	protected string offerItemId;
	[NonSerialized]
	protected ItemDescription offerItemDescription;

	public string OfferItemId {
		get {
			return offerItemId;
		}
	}

	public ItemDescription OfferItemDescription {
		get {
			if ( offerItemDescription == null ) {
				offerItemDescription = AllItemsRepository.Instance.itemList.Find( x => x.ItemId == offerItemId );
			}
			return offerItemDescription;
		}
	}

	public SpecOfferManager specOfferManager = null;

	protected SpecOfferState( string _itemId, ItemDescription _offerItemDescription ): base( _itemId ) {
		// _offerItemDescription must not be null, since its ItemId is read here.
		offerItemId = _offerItemDescription.ItemId;
		offerItemDescription = _offerItemDescription;
		totalTime = TOTAL_TIME;
	}

	public override string SceneObjectIdPrefix() {
		return SCENEOBJECTID_PREFIX;
	}

	public override int TimeLeftInt() {
	
		int timeLeftInt = 0;
		
		if ( specOfferManager != null ) {
			timeLeftInt = specOfferManager.TimeLeftInt();
		} else {
			timeLeftInt = base.TimeLeftInt();
		}

		return timeLeftInt;
	}
}
