/*
 * Shows one material storage cell: its description, icon, sell button, and a quantity out of
 * MaterialManager.MAX_QTY_TILE_STORE_MATERIAL. The icon, button and count are hidden for a blank
 * cell. Selling opens a dialog whose slider runs from 0 to the cell's quantity. Confirming sells
 * through the material manager and redraws the tile with Init.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class WindowTileIniterStoreMaterial : WindowTileIniter {
	
	public Button sellButton;
	public  Image productIcon ;
	public  Text productDescriptionText;
	public  Text qtyText;
	
	public const float TILE_SIZE_FACTOR = 1.5f;
	
	public override void Init() 
	{
		base.Init();
		
		MaterialStoreCellState materialStoreCellState = (MaterialStoreCellState)sceneObjectState;
		// itemDescription is taken from the cell before anything reads it, so the tile shows the
		// cell's current material.
		itemDescription = materialStoreCellState.GetItemDescription();
		
		productDescriptionText.text = itemDescription.TileTxt();
		
		productIcon.gameObject.SetActive(!materialStoreCellState.IsBlank());
		sellButton.gameObject.SetActive(!materialStoreCellState.IsBlank());
		qtyText.gameObject.SetActive(!materialStoreCellState.IsBlank());
		
		if (!materialStoreCellState.IsBlank()) 	
		{
			SetSpriteImage(productIcon, itemDescription.FullIconFileName(), TILE_SIZE_FACTOR);
		}
		
		if (sceneObjectState != null) 
		{
			// For example, a quantity of 7 and a maximum of 20 show "7/20".
			qtyText.text = string.Format("{0}/{1}", materialStoreCellState.qty, MaterialManager.MAX_QTY_TILE_STORE_MATERIAL);
		} 
	}
	
	protected override void Start() 
	{
		// The cell reference is captured here, but its quantity is read inside the click handler,
		// so the slider uses the quantity at click time.
		StoreCellState storeCellState = (StoreCellState)sceneObjectState;
		
		base.Start();
		
		sellButton.onClick.AddListener(
			delegate {
				// The cell quantity is passed as the slider maximum, 0 as the minimum, and the
				// quantity again as the last value.
				InfoActionDialogController.Instance().ShowDialog( 
					string.Empty,
					"Да", 
					"Нет",
					delegate {
						Singleton.Instance.materialManager.SellMaterial((MaterialStoreCellState)sceneObjectState);
						Init();
					}
					,null,
					true,
					InfoActionDialogController.COLOR_WHITE_STRING,
					InfoActionDialogController.COLOR_WHITE_STRING,
					InfoActionDialogController.DEFAULT_TITLE_TXT,
					(int)storeCellState.qty,
					0,
					(int)storeCellState.qty
				);
			}	
		);
	}
	
}
