using System;

/// <summary>
/// Offer of a machine.
/// </summary>
[Serializable]
public class SpecOfferStateMachine: SpecOfferState {

	public SpecOfferStateMachine( string _itemId, ItemDescription _offerItemDescription ): base( _itemId, _offerItemDescription ) {
	}

	public MachineDescription offerMachineDescription {
		// The cast expects the offered item to be a MachineDescription; after a load the
		// description is looked up again by its id.
		get { return ( MachineDescription )OfferItemDescription; }
	}
}
