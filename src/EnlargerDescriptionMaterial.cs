/*
 * Sells extra slots in the material store: Enlarge appends one empty MaterialStoreCellState to
 * gameDataManager.materialStoreList, and ValidateEnlarge adds a research-based cap on top of the
 * base checks. Both prices are passed straight to EnlargerDescription.
 */
using UnityEngine;
using UnityEngine.Events;

public class EnlargerDescriptionMaterial : EnlargerDescription 
{
	public EnlargerDescriptionMaterial(float _priceRUB, float _priceGold) : base(_priceRUB, _priceGold) {
	}

	/// <summary>
	/// A new slot starts with MaterialType.None, so it holds no material until something is placed
	/// in it.
	/// </summary>
	public static MaterialStoreCellState EmptyStoreCellState() {
		return new MaterialStoreCellState(MaterialDescription.MaterialType.None);
	}

	public override StoreCellState GetEmptyStoreCellState() {
		return EmptyStoreCellState();
	}

	public override void Enlarge() {
		Singleton.Instance.gameDataManager.materialStoreList.Add((MaterialStoreCellState)GetEmptyStoreCellState());
	}

	protected override bool ValidateEnlarge() {
		bool ret = base.ValidateEnlarge();
		if (ret) {
			// The cap is researchStoreFactor slots: with 10 slots and a factor of 10 the check
			// fails, so the list can grow only to the factor's value.
			if (Singleton.Instance.gameDataManager.materialStoreList.Count >= Singleton.Instance.gameDataManager.researchStoreFactor) {
				ret = false;
				// Returning false after showing the dialog means the purchase never proceeds; the
				// dialog's action only navigates to the research window's store tab.
				InfoActionDialogController.Instance().ShowDialog("Для дальнейшего расширения склада материалов необходимо выполнить исследования.", "Исследовать", string.Empty,
					()=>
					{
						UIManager.CloseAllWindows();
						Singleton.Instance.uiManager.ShowDefaultWindow((int)WindowDefaultController.DefaultWindowType.Research, 2);
					});
			}
		}	
		return ret;
	}

	public override string  BuyRequestMessage() {
		return "Вы действительно хотите купить дополнительный слот на складе материалов?";
	}
}
