using System;

/// <summary>
/// Чередует спецпредложения станков (isSpecOffer): предложение текущего станка длится
/// SpecOfferState.TOTAL_TIME, затем идёт ожидание WAITING_TIME до предложения следующего станка.
/// Время идёт по часам, в том числе пока игра закрыта.
/// </summary>
[Serializable]
public class SpecOfferManager : SceneObjectState
{
	/// <summary>
	/// One day in seconds between two offers.
	/// </summary>
	public const float WAITING_TIME = 3600 * 24;

	public enum SpecOfferStage
	{
		[EnumDisplayTxt("Ожидание")]
		Waiting,
		[EnumDisplayTxt("Предложение")]
		Offer
	}

	protected SpecOfferStage stage = SpecOfferStage.Waiting;
	protected SpecOfferStateMachine currentOffer;
	protected SpecOfferStateMachine nextOffer;

	public SpecOfferManager(string _itemId) : base(_itemId)
	{
		totalTime = WAITING_TIME;
	}

	public override string SceneObjectIdPrefix()
	{
		return SpecOfferState.SCENEOBJECTID_PREFIX;
	}

	/// <summary>
	/// Starts the stage from zero. Waiting ends the current offer; Offer makes the next machine the
	/// current one and picks the machine after it.
	/// </summary>
	public void SetStage(SpecOfferStage _stage)
	{
		stage = _stage;
		processedTime = 0;
		if (stage == SpecOfferStage.Offer)
		{
			totalTime = SpecOfferState.TOTAL_TIME;
			currentOffer = nextOffer;
			nextOffer = CreateOffer(FindNextMachine(currentOffer));
		}
		else
		{
			totalTime = WAITING_TIME;
			currentOffer = null;
		}
	}

	/// <summary>
	/// Starts the first offer when there is none yet; with _processTime the time passed since the
	/// last tick, also while the game was closed, is applied to the stages.
	/// </summary>
	public void InitStage(bool _processTime)
	{
		if (currentOffer == null && nextOffer == null)
		{
			nextOffer = CreateOffer(FindNextMachine(null));
			SetStage(SpecOfferStage.Offer);
		}
		if (_processTime)
		{
			IncProcessedTime(true);
		}
	}

	/// <summary>
	/// Switches the stage as often as its time has run out, carrying the time left over.
	/// </summary>
	public override void Update(float _deltaTime, float _preProcessedTime)
	{
		while (processedTime >= totalTime)
		{
			float overTime = processedTime - totalTime;
			SetStage(stage == SpecOfferStage.Waiting ? SpecOfferStage.Offer : SpecOfferStage.Waiting);
			processedTime = overTime;
		}
	}

	public bool IsCurrentMachine(MachineDescription _machineDescription)
	{
		IncProcessedTime(true);
		return currentOffer != null && currentOffer.OfferItemId == _machineDescription.ItemId;
	}

	public bool IsNextMachine(MachineDescription _machineDescription)
	{
		IncProcessedTime(true);
		return nextOffer != null && nextOffer.OfferItemId == _machineDescription.ItemId;
	}

	public override int TimeLeftInt()
	{
		IncProcessedTime(true);
		return base.TimeLeftInt();
	}

	protected SpecOfferStateMachine CreateOffer(MachineDescription _machineDescription)
	{
		SpecOfferStateMachine offer = null;
		if (_machineDescription != null)
		{
			offer = new SpecOfferStateMachine(_machineDescription.ItemId, _machineDescription);
			offer.specOfferManager = this;
		}
		return offer;
	}

	/// <summary>
	/// The spec-offer machine after the given offer's one in catalogue order, going round; machines
	/// the player already owns specOfferMaxCount of are skipped. Null when none is left.
	/// </summary>
	protected MachineDescription FindNextMachine(SpecOfferState _afterOffer)
	{
		var machineList = Singleton.Instance.machineItemRepository.itemList.FindAll(x => x.isSpecOffer);
		int startIndex = _afterOffer == null ? 0 : machineList.FindIndex(x => x.ItemId == _afterOffer.OfferItemId) + 1;
		for (int i = 0; i < machineList.Count; i++)
		{
			MachineDescription machineDescription = (MachineDescription)machineList[(startIndex + i) % machineList.Count];
			if (MachineManager.CountMachines(machineDescription.typeOfMachine) < machineDescription.specOfferMaxCount)
			{
				return machineDescription;
			}
		}
		return null;
	}
}
