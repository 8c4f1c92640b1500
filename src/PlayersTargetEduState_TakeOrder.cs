/*
 * Last step of the tutorial chain: taking the first order, available after the buy-material step.
 * It closes all windows before activating and counts as done as soon as any order is in the active
 * list; its SetDone activates no further step. While active, InitView adds a left-pointing arrow
 * at the orders button, blinks the take-order button and alarms the take button on every order
 * tile. Other statuses undo each of these.
 */
using Assets.Scripts.UI._2D;
using UnityEngine;

[System.Serializable]
public class PlayersTargetEduState_TakeOrder : PlayersTargetEduState {
	
	public PlayersTargetEduState_TakeOrder( string _itemId ) : base( _itemId ){
		type = TargetType.EduTakeOrder;
	}
	
	public override bool ValidateDone() {
		// Any active order counts, not only the first order.
		return ( Singleton.Instance.gameDataManager.orderActiveList.Count > 0 );
	}
	
	public override bool ValidateActivate() {
		return TargetIsDone( TargetType.EduBuyMaterial );
	}

	public override void SetDone( bool _showMessage = true, bool _activateIfEmpty = true ) {
		base.SetDone( _showMessage, _activateIfEmpty );
		
		// Redraws after base.SetDone so the hints follow the status it leaves.
		InitView();
	}

	public override void CloseMessageAction() {
		base.CloseMessageAction();
		InitView();
	}

	public override void Activate( bool _activateOtherIfEmpty = true ) {
		
		// All windows are closed before the base activation runs.
		UIManager.CloseAllWindows();
		
		base.Activate( _activateOtherIfEmpty );
	}

	public override string ActivateTxt() {
		return "При покупке материалов нужно учитывать, что в каждой складской ячейке может лежать только один вид материала и не более восьми единиц на одну ячейку.\r\n\r\nТеперь у нас есть все необходимое чтобы принять заказ. Это можно сделать в разделе заказов. Там можно посмотреть всю спецификацию заказа.";
	}

	public override void InitView() {

		base.InitView();
	
		switch ( status ) {
			case TargetStatus.Active: {
	
				// стрелка у кнопки Заказы
				UIArrowController ordersButtonArrowUIController = Singleton.Instance.uiManager.ordersButton.GetComponentInChildren<UIArrowController>();
				// Uses the left-arrow prefab, unlike the other tutorial steps, and reuses an arrow
				// that is already there.
				if ( ! ordersButtonArrowUIController ) {
					ordersButtonArrowUIController = UIArrowController.CreateArrow( Singleton.Instance.uiManager.ordersButton, Singleton.Instance.uiManager.prefabArrowLeftUI );
				}
				ordersButtonArrowUIController.gameObject.SetActive( true );
				
				// подсвечиваем Принять заказ
				ColorBlink.Activate4Object( Singleton.Instance.uiManager.takeOrderButton, true );
	
				// подсвечиваем кнопки Выполнить
				foreach ( WindowTileIniterOrderListAll windowTileIniterOrderListAll in Resources.FindObjectsOfTypeAll<WindowTileIniterOrderListAll>() ) {
					// Every order list tile gets its take button alarmed, including inactive tiles
					// returned by FindObjectsOfTypeAll.
					windowTileIniterOrderListAll.AlarmTakeButton( true );
				}
				
				break;
			}
	
			default:
				
				// выключаем стрелку у кнопки Заказы
				foreach ( UIArrowController uIArrowController in Resources.FindObjectsOfTypeAll<UIArrowController>() ) {
					if ( uIArrowController.transform.parent == Singleton.Instance.uiManager.ordersButton.transform ) {
						// Only arrows directly under the orders button are destroyed.
						Singleton.Instance.gameManager.DestroyGOUI( uIArrowController.gameObject );
					}
				}
				
				// убираем подсветку у Принять заказ
				ColorBlink.Activate4Object( Singleton.Instance.uiManager.takeOrderButton, false );
				
				// убираем подсветку у кнопок Выполнить
				foreach ( WindowTileIniterOrderListAll windowTileIniterOrderListAll in Resources.FindObjectsOfTypeAll<WindowTileIniterOrderListAll>() ) {
					windowTileIniterOrderListAll.AlarmTakeButton( false );
				}

				break;
		}
	}
}
