/*
 * Describes one research item and applies its effects to shared data in
 * Singleton.Instance.gameDataManager. The kind decides which public factor field FinishAction
 * reads and which game value it changes. Buying goes through the research manager after the game
 * manager validates funds, and availability also needs the preResearchType research to be
 * finished. StartAction and FinishAction bracket a research run.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;
using System.Linq;

public class ResearchDescription : ItemDescription
{
	public enum ResearchKind {
		[EnumDisplayTxt("Технологические исследования")]
		Technological,
		[EnumDisplayTxt("Обучение персонала")]
		EmplsEducation,
		[EnumDisplayTxt("Складские технологии")]
		Store,
		[EnumDisplayTxt("Новое оборудование")]
		Machines,
		[EnumDisplayTxt("Премиальные улучшения")]
		Premium,
	}

	/// <summary>
	/// None in preResearchType means no prerequisite; each other value's name is also the item key
	/// and icon file name.
	/// </summary>
	public enum ResearchType {
		[EnumDisplayTxt("")]
		None,
		[EnumDisplayTxt("Сверхпрочные подшипники")]
		StrongBearings,
		[EnumDisplayTxt("Облегченные шестерни")]
		LightGears,
		[EnumDisplayTxt("Титановые валы")]
		TitaniumShaft,
		[EnumDisplayTxt("Высокооборотные двигатели")]
		HighSpeedEngines,
		[EnumDisplayTxt("Курсы для рабочих")]
		EducationWorker,
		[EnumDisplayTxt("Курсы для ремонтников")]
		EducationRepairer,
		[EnumDisplayTxt("Курсы для инженеров")]
		EducationEngineer,
		[EnumDisplayTxt("Курсы для главного инженера")]
		EducationMainEngineer,
		[EnumDisplayTxt("Склады сортового материала")]
		StoreSort,
		[EnumDisplayTxt("Склады листового материала")]
		StoreSheet,
		[EnumDisplayTxt("Склады трубного материала")]
		StorePipe,
		[EnumDisplayTxt("Склады специального материала")]
		StoreSpecial,
		[EnumDisplayTxt("Токарные станки с ЧПУ")]
		TurningCNC,
		[EnumDisplayTxt("Фрезерные станки с ЧПУ")]
		VerticalMachiningCenter,
		[EnumDisplayTxt("Токарно карусельные станки")]
		LatheBoringMachiningCenter,
		[EnumDisplayTxt("Горизонтально расточные станки")]
		HorizontalBoringMachine,
		[EnumDisplayTxt("Премия рабочим")]
		PremiumWorker,
		[EnumDisplayTxt("Премия ремонтникам")]
		PremiumRepairer,
		[EnumDisplayTxt("Премия инженерам")]
		PremiumEngineer,
		[EnumDisplayTxt("Премия главному инженеру")]
		PremiumMainEngineer,
	}

	protected ResearchType type;
	protected ResearchKind kind;
	/// <summary>
	/// FinishAction reads only the factor that matches kind, and a zero or None value leaves game
	/// data unchanged.
	/// </summary>
	public float degradationFactor;
	public float defectFactor;
	public int storageFactor;
	public MachineDescription.KindOfMachine machinesLvlFactor;
	public float productionSpeedFactor;
	/// <summary>
	/// When set on a Premium research, StartAction adds productionSpeedFactor and FinishAction
	/// subtracts it again, so start plus finish nets zero.
	/// </summary>
	public bool isTmp;

	public ResearchType preResearchType;

	public const string RESOURCES_PATH_RESEARCH_ICONS = "Researches/";

	/// <summary>
	/// The type name serves as item key and icon file name, its display text as tile text, and
	/// _time becomes totalTime.
	/// </summary>
	public ResearchDescription(ResearchKind _kind, ResearchType _type, int _time) : base(_type.ToString())
	{
		kind = _kind;
		type = _type;
		totalTime = _time;
		tileTxt = _type.ToDescription();
		iconFileName = _type.ToString();
	}

	public ResearchType Type {
		get {
			return type;
		}
	}

	public ResearchKind Kind {
		get {
			return kind;
		}
	}

	public override string ResourcesPath()
	{
		return RESOURCES_PATH_RESEARCH_ICONS;
	}

	public override bool BuyMethod(Singleton.Currency _currency)
	{
		return Singleton.Instance.researchManager.BuyResearch (this, _currency);
	}

	public override void AddShopTileButtonListeners(Button _button, WindowTileIniter _shopTileIniter, Singleton.Currency _currency)
	{
		_button.onClick.AddListener(() => {
			if(Singleton.Instance.gameManager.ValidateBuy(this, _currency, "Недостаточно денег для финансирования исследования")) {
				BuyMethod(_currency);
			}
		});
	}

	/// <summary>
	/// Returns null when researchList holds no state for the prerequisite type.
	/// </summary>
	public ResearchState GetPreResearchState()
	{
		return Singleton.Instance.gameDataManager.researchList.Find(x => x.ResearchType == preResearchType);
	}

	public ResearchState GetResearchState()
	{
		return ResearchManager.FindOrCreateResearchState (this);
	}

	public override bool IsAvailable()
	{
		bool ret = base.IsAvailable();
		// A prerequisite with no state in researchList has never been finished.
		ret = ret && (preResearchType == ResearchType.None || GetPreResearchState()?.CurrentStatus == ResearchState.Status.Finished);
		return ret;
	}

	/// <summary>
	/// Store and repairer education add to their totals with +=, while Technological and other
	/// education research overwrite theirs, so finishing two technological researches keeps only
	/// the later degradationFactor.
	/// </summary>
	public void FinishAction()
	{
		switch (kind) {
		case ResearchKind.Technological:
			if (degradationFactor != 0) {
				Singleton.Instance.gameDataManager.researchDegradationFactor = degradationFactor;
			}

			break;
		case ResearchKind.EmplsEducation:
			if (defectFactor != 0) {
				// The repairer course feeds defectFactor into the repair speed factor rather than
				// the defect factor.
				if(type == ResearchType.EducationRepairer){
					Singleton.Instance.gameDataManager.repairResearchSpreedFactor += defectFactor;
				}
				else{
					Singleton.Instance.gameDataManager.researchDefectFactor = defectFactor;
				}
			}

			break;
		case ResearchKind.Store:
			if (storageFactor != 0) {
				Singleton.Instance.gameDataManager.researchStoreFactor += storageFactor;
			}

			break;
		case ResearchKind.Machines:
			if (machinesLvlFactor != MachineDescription.KindOfMachine.None) {
				Singleton.Instance.gameDataManager.availableKindsOfMachine.Add(machinesLvlFactor);
			}

			break;
		case ResearchKind.Premium:
			// Only a positive factor counts; for example 0.1 lowers productionResearchSpeedFactor
			// by 0.1, or the repair factor for PremiumRepairer.
			if(productionSpeedFactor >0){
				if(type == ResearchType.PremiumRepairer){
					Singleton.Instance.gameDataManager.repairResearchSpreedFactor -= productionSpeedFactor;
				}
				else{
					Singleton.Instance.gameDataManager.productionResearchSpeedFactor -= productionSpeedFactor;
				}
			}

			break;
		default:
			break;
		}
	}

	public void StartAction()
	{
		// Only temporary premium research changes factors at start, matching the subtraction in
		// FinishAction.
		if (isTmp) {
			if (kind == ResearchKind.Premium) {
				if (productionSpeedFactor > 0) {
					if(type == ResearchType.PremiumRepairer){
						Singleton.Instance.gameDataManager.repairResearchSpreedFactor += productionSpeedFactor;
					}
					else{
						Singleton.Instance.gameDataManager.productionResearchSpeedFactor += productionSpeedFactor;
					}
				}
			}
		}

		// Runs whether or not isTmp is set.
		if (type == ResearchType.PremiumMainEngineer) {
			OrderActiveState.StartPremiumMainEngineer();
		}
	}

	public override void ShowInfo()
	{
		base.ShowInfo();

		// Initializes only the first active info panel found; inactive panels are skipped.
		foreach(DefaultInfoPanelController defaultInfoPanel in GameObject.FindObjectsOfType<DefaultInfoPanelController>()){
			if(defaultInfoPanel.gameObject.activeSelf == true){
				defaultInfoPanel.InitFromItemDescription(this);
				break;
			}
		}
	}

	public ResearchDescription GetNextResearch()
	{
		// Returns the first research whose prerequisite is this type, or null when none names it.
		return (from item in Singleton.Instance.researchItemRepository.itemList.OfType<ResearchDescription>() select item).ToList().Find(x => x.preResearchType == type);
	}

	public override void ShowMainEngineerMessage(bool _visibleBuyButtons = true)
	{
		if (UIManager.IsBigScreen () == true) {
			ShowInfo();
		} else {
			base.ShowMainEngineerMessage (_visibleBuyButtons);
			// Unlike the workshop version, the message also receives this research's state.
			MainEngineerMessageWindowController.Instance.ShowMessage(this, GetResearchState(), _visibleBuyButtons);
		}
	}

	public override string ExtendedDescription()
	{
		// Description followed by a second line naming playerLvl as the level the item becomes
		// available from.
		return string.Format("{0}\n{1}",
		                     description,
		                     string.Format("Доступно с {0} уровня",
		              playerLvl
		              )
		              );
	}
}
