/*
 * Tutorial step that asks the player to buy the materials for the first order. It becomes
 * available once the engineer-info step is done. It counts as done when the store holds at least
 * the needed quantity of every material the first order lists, and on completion it hands over to
 * the take-order step. While the step is active, InitView points at the shop button, the material
 * shop tab and the steel rows; in any other status it removes those hints.
 */
using Assets.Scripts.UI._2D;
using UnityEngine;

[System.Serializable]
public class PlayersTargetEduState_BuyMaterial : PlayersTargetEduState {
	
	public const int NEED_QTY = 2;

	public PlayersTargetEduState_BuyMaterial( string _itemId ) : base( _itemId ) {
		type = TargetType.EduBuyMaterial;
	}

	public override bool ValidateActivate() {
		return TargetIsDone( TargetType.EduEngineerInfo );
	}

	public override bool ValidateDone() {
		
		// Starts false, so a first order that cannot be found, or one with no materials, never
		// counts as done.
		bool noLess = false;
		
		OrderDescription orderDescription = ( OrderDescription )Singleton.Instance.orderItemRepository.Find( OrderItemRepository.Id2OrderId( OrderDescription.FIRST_ORDER_ID ), false );
		if ( orderDescription != null ) {
			// Checks the materials one by one and stops at the first one that falls short, which
			// leaves the result false.
			foreach ( MaterialDescription material in orderDescription.materialList.Keys ) {
				int needQty = orderDescription.materialList[material];
				
				float curQty = 0;
				// Adds up every store cell that holds this material type; for example, cells of
				// 1.5 and 0.5 against a need of 2 give 2.0, which passes.
				foreach ( MaterialStoreCellState materialStoreCellState in Singleton.Instance.gameDataManager.materialStoreList.FindAll( x =>
					x.materialType == material.materialType
				) ) {
					curQty += materialStoreCellState.qty;
				}
				noLess = curQty >= needQty;

				if ( ! noLess ) break;
			}
		}
					
		return noLess;
	}

	public override void SetDone( bool _showMessage = true, bool _activateIfEmpty = true ) {
		base.SetDone( _showMessage, _activateIfEmpty );
		
		// Runs after base.SetDone so the hints follow the status it leaves; the next tutorial step
		// is activated only after that.
		InitView();
		
		ActivateTarget( TargetType.EduTakeOrder );
	}

	public override void CloseMessageAction() {
		base.CloseMessageAction();
		InitView();
	}

	public override string ActivateTxt() {
		return "Сотрудники готовы к выполнению заказа! Нашему клиенту нужно произвести партию распределительных валов для автомобилей. Для заготовок нужно закупить два ящика стальных прутков. Проследуйте в магазин, в раздел материалов, и купите все необходимое.";
	}

	public override void InitView() {

		base.InitView();
	
		switch ( status ) {
			case TargetStatus.Active: {
	
				// стрелка у кнопки Магазин
				UIArrowController shopButtonArrowUIController = Singleton.Instance.uiManager.shopButton.GetComponentInChildren<UIArrowController>();
				// Reuses an arrow already under the shop button and creates one only if none is
				// found, so repeated InitView calls don't stack arrows.
				if ( ! shopButtonArrowUIController ) {
					shopButtonArrowUIController = UIArrowController.CreateArrow( Singleton.Instance.uiManager.shopButton, Singleton.Instance.uiManager.prefabArrowRightUI );
				}
				shopButtonArrowUIController.gameObject.SetActive( true );
	
				// подсвечиваем закладку у магазина материалов
				foreach ( TabButtonIniter tabButtonIniter in Resources.FindObjectsOfTypeAll<TabButtonIniter>() ) {
					// Resources.FindObjectsOfTypeAll also returns inactive objects, so the tab is
					// marked even while the shop window is closed; only the first matching tab is
					// marked.
					if ( tabButtonIniter.IsMaterialShopTab() ) {
						tabButtonIniter.ActivateArrow(true);
						break;
					}
				}
	
				// подсвечиваем строчку сталь в списке
				foreach ( WindowTileIniterBuyItem windowTileIniterBuyItem in Resources.FindObjectsOfTypeAll<WindowTileIniterBuyItem>() ) {
					// Every matching row blinks, not only the first one.
					if ( windowTileIniterBuyItem.IsStealRoad() ) {
						ColorBlink.Activate4Object( windowTileIniterBuyItem.gameObject, true );
					}
				}
				
				break;
			}
	
			default:
				
				// выключаем стрелку у кнопки Магазин
				foreach ( UIArrowController uIArrowController in Resources.FindObjectsOfTypeAll<UIArrowController>() ) {
					// Only arrows whose direct parent is the shop button are destroyed.
					if ( uIArrowController.transform.parent == Singleton.Instance.uiManager.shopButton.transform ) {
						Singleton.Instance.gameManager.DestroyGOUI( uIArrowController.gameObject );
					}
				}
				
				// убираем подсветку у строчки сталь в списке
				foreach ( WindowTileIniterBuyItem windowTileIniterBuyItem in Resources.FindObjectsOfTypeAll<WindowTileIniterBuyItem>() ) {
					if ( windowTileIniterBuyItem.IsStealRoad() ) {
						ColorBlink.Activate4Object( windowTileIniterBuyItem.gameObject, false );
					}
				}
				
				// убираем подсветку у закладки Магазин материалов
				foreach ( TabButtonIniter tabButtonIniter in Resources.FindObjectsOfTypeAll<TabButtonIniter>() ) {
					// Unlike the active branch, this loop keeps going and clears every matching
					// tab.
					if ( tabButtonIniter.IsMaterialShopTab() ) {
						tabButtonIniter.ActivateArrow( false );
					}
				}
				
				break;
		}
	}
}
