/*
 * Fills the machine info panel from a MachineDescription: base setup, buy buttons, icon and lock
 * state, then the type, kind, worker level, player level, research and experience texts. The
 * required research is the first ResearchDescription in the research repository whose
 * machinesLvlFactor equals the machine's kindOfMachine. The research text stays empty for special
 * offers. The worker text is the tileTxt of the first ManDescription whose Lvl equals workersLvl.
 * When the research text is empty, its label and value are hidden and the experience label moves
 * into the research label's place. Otherwise the experience label returns to its recorded default
 * position.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class MEMessageMachineController : MEMessageContentController
{
	//Компоненты 
	public Text typeOfMachineText;
	public Text kindOfMachineText;
	public Text needWorkerLvlText;
	public Text needPlayerLvlText;
	public Text needResearchText;
	public Text expUpText;
	public Text expUpLabel;
	public Text needResearchLabel;
	public GameObject specOfferLabel;

	/// <summary>
	/// Vector2.zero means the position has not been recorded yet. Because the field is a Vector2,
	/// the z of localPosition is dropped when stored and comes back as 0 when assigned.
	/// </summary>
	protected Vector2 expUpTextPosDefault = Vector2.zero;

	public override void InitView(
		ItemDescription _itemDescription
		,bool _visibleBuyButtons = true
	    ,SceneObjectState _sceneObjectState = null)
	{
		base.InitView(_itemDescription, _visibleBuyButtons,_sceneObjectState);

		// The default is captured before the label is ever moved, so later calls can restore it
		// after a move.
		if (expUpTextPosDefault == Vector2.zero)
		{
			expUpTextPosDefault = expUpLabel.gameObject.transform.localPosition;
		}

		// The cast throws InvalidCastException for any other description type, so this panel must
		// only receive machines.
		MachineDescription machineDescription = (MachineDescription)_itemDescription;

		InitBuyButtons(machineDescription);
		InitItemIcon(machineDescription, machineDescription.ScaleIcon());

		LockTile(!machineDescription.IsAvailable());

		typeOfMachineText.text = machineDescription.typeOfMachine.ToDescription();
		kindOfMachineText.text = machineDescription.kindOfMachine.ToDescription();
		needWorkerLvlText.text = NeedWorkerLvlText(machineDescription);
		needPlayerLvlText.text = machineDescription.PlayerLvlStrNotZero();
		needResearchText.text = NeedResearchText(machineDescription);
		expUpText.text = machineDescription.ExpUpStr();

		specOfferLabel.SetActive(machineDescription.isSpecOffer);

		// string.Empty is what NeedResearchText returns for special offers and for machines with
		// no matching research.
		if (needResearchText.text == string.Empty)
		{
			SetVisibleResearchText(false);
			expUpLabel.gameObject.transform.localPosition = needResearchLabel.gameObject.transform.localPosition;
		}
		else
		{
			SetVisibleResearchText(true);
			expUpLabel.gameObject.transform.localPosition = expUpTextPosDefault;
		}
	}

	protected void SetVisibleResearchText(bool _visible)
	{
		SetVisibleText(needResearchLabel,_visible);
		SetVisibleText(needResearchText,_visible);
	}

	protected void SetVisibleText(Text _text, bool _visible)
	{
		_text.gameObject.SetActive(_visible);
	}

	public static ResearchDescription NeedResearch4Machine(MachineDescription _machineDescription)
	{
		// List.Find returns the first match in repository order, or null when none matches.
		return Singleton.Instance.researchItemRepository.itemList.OfType<ResearchDescription>().ToList()
			.Find(x => x.machinesLvlFactor == _machineDescription.kindOfMachine);
	}

	public string NeedResearchText(MachineDescription _machineDescription)
	{
		string retVal = string.Empty;

		if (!_machineDescription.isSpecOffer)
		{
			ResearchDescription needResearch = NeedResearch4Machine(_machineDescription);

			if (needResearch != null)
			{
				retVal = needResearch.Type.ToDescription();
			}
		}

		return retVal;
	}

	public string NeedWorkerLvlText(MachineDescription _machineDescription)
	{
		
		string retVal = string.Empty;

		// Gives null when no worker description has the machine's workersLvl, and the text then
		// stays empty.
		ManDescription workerDescription = Singleton.Instance.workerItemRepository.itemList.OfType<ManDescription>().ToList()
			.Find(x => x.Lvl == _machineDescription.workersLvl);

		if (workerDescription != null)
		{
			retVal = workerDescription.tileTxt;
		}

		return retVal;
	}
}
