/*
 * Sets up a tab button: it loads the icon from Resources, stores the tab id, and shows or removes
 * a child arrow that points to the tab during tutorial steps. While education is on, Init shows
 * the arrow on the engineers tab if the first-employee step is active and has a worker. Under the
 * same condition it shows the arrow on the material shop if the buy-material step is active. On
 * the premium research tab it shows the arrow whenever that step is active, whether or not
 * education is on. ValidateAndActivateArrow applies a show or hide request with the same checks,
 * and hides without the worker check.
 */
using UnityEngine;
using UnityEngine.UI;

public class TabButtonIniter : MonoBehaviour {
	//ссылка для того чтобы задать иконку таба
	public Image iconImage;

	//Id таба, каждому в соответстве контент таба - контент таба описывается функцией TabMenuController.InitTab()
	public string tabId;

	public void SetImageFromResources(Image _image, string _imageResourcePath) {

		// For a missing path, Resources.Load returns null and the image keeps its old sprite and
		// size.
		Sprite sprite = Resources.Load<Sprite> (_imageResourcePath);
		if (sprite != null) {
			_image.sprite = sprite;
			_image.SetNativeSize ();
		}
	}

	public void Init(string _iconImagePath, string _tabId = "") {

		SetImageFromResources (iconImage, _iconImagePath);

		//обновляем 
		tabId = _tabId;

		//иницилизируем обучение
		if (Singleton.Instance.gameDataManager.educationIsActive) {
			if (IsEngineerShopTab ()) {
				// Direct cast: a null result passes through to the null check below.
				PlayersTargetEduState_FirstEmpl _state = (PlayersTargetEduState_FirstEmpl)PlayersTargetState.FindOrCreate (PlayersTargetState.TargetType.EduFirstEmpl);
				if (_state != null && _state.IsActive () && _state.HasWorker ()) {
					ActivateArrow (true);
				}
			}
			if (IsMaterialShopTab ()) {
				PlayersTargetEduState_BuyMaterial _state = (PlayersTargetEduState_BuyMaterial)PlayersTargetState.FindOrCreate (PlayersTargetState.TargetType.EduBuyMaterial);
				if (_state != null && _state.IsActive ()) {
					ActivateArrow (true);
				}
			}
		}
		if (IsPremiumResearchTab()) {
			if (PlayersTargetState.TargetIsActive (PlayersTargetState.TargetType.EduPremiumResearch)) {
				ActivateArrow (true);
			}
		}
	}

	public bool IsEngineerShopTab() {
		return tabId == WindowTab.ENGINEERS_TABID;
	}
	public bool IsMaterialShopTab() {
		return tabId == WindowTab.MATERIALSHOP_TABID;
	}
	public bool IsPremiumResearchTab() {
		return tabId == WindowTab.PREMIUM_RESEARCH_TABID;
	}

	public void ActivateArrow(bool _value) {
		//Дочерний GameObject для таба стрелка (в него встроен аниматор)
		UIArrowController _tabArrow = gameObject.GetComponentInChildren <UIArrowController> ();
		// An arrow is created only when showing, so a hide request with no arrow does nothing.
		if (_value && !_tabArrow) {
			_tabArrow = UIArrowController.CreateArrow (gameObject, Singleton.Instance.uiManager.prefabArrowSmallDownUI);
		}
				
		if (_tabArrow) {			
			if (_value)
				_tabArrow.gameObject.SetActive (_value);
			else
				Singleton.Instance.gameManager.DestroyGOUI (_tabArrow.gameObject);
		}
	}

	public void ValidateAndActivateArrow(bool _value) {
		if (Singleton.Instance.gameDataManager.educationIsActive) {
			if (IsEngineerShopTab () && PlayersTargetState.TargetIsActive (PlayersTargetState.TargetType.EduFirstEmpl)) {
				if (_value) { //проверка нужна только если надо сделать видимой
					PlayersTargetEduState_FirstEmpl _state = (PlayersTargetEduState_FirstEmpl)PlayersTargetState.FindOrCreate (PlayersTargetState.TargetType.EduFirstEmpl);
					if (_state != null && _state.IsActive () && _state.HasWorker ()) {
						ActivateArrow (_value);
					}
				} else {//всегда - если надо сделать невидимой
					ActivateArrow (_value);
				}
			}
			if (IsMaterialShopTab () && PlayersTargetState.TargetIsActive (PlayersTargetState.TargetType.EduBuyMaterial)) {
				ActivateArrow (_value);
			}
		}
		if (IsPremiumResearchTab ()) {			
			if (PlayersTargetState.TargetIsActive (PlayersTargetState.TargetType.EduPremiumResearch)) {
				ActivateArrow (_value);
			}
		}
	}
}
