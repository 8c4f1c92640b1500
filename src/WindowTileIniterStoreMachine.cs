/*
 * Shows one machine storage cell: its description, and, when the cell is not blank, an icon plus
 * sell and move-to-workshop buttons. Init replaces itemDescription with the one the
 * MachineStoreCellState gives, so the tile follows whatever the cell holds. Start connects selling
 * through a yes/no dialog that names the machine's sell price, and connects moving by closing the
 * window first. Both actions call Init afterward to redraw the cell.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class WindowTileIniterStoreMachine : WindowTileIniter {
	
	public Button sellButton;
	public Button toWorkshopButton;
	public  Image productIcon ;
	public  Text productDescriptionText;
	
	public const float TILE_SIZE_FACTOR = 1.5f;
	
	public override void Init() 
	{
		base.Init();
		
		MachineStoreCellState machineStoreCellState = (MachineStoreCellState)sceneObjectState;
		// itemDescription is replaced before TileTxt and the icon name are read, so those values
		// come from the cell's current contents.
		itemDescription = machineStoreCellState.GetItemDescription();

		productDescriptionText.text = itemDescription.TileTxt();

		// A blank cell hides the icon and both buttons, leaving only the description text.
		productIcon.gameObject.SetActive(!machineStoreCellState.IsBlank());
		sellButton.gameObject.SetActive(!machineStoreCellState.IsBlank());
		toWorkshopButton.gameObject.SetActive(!machineStoreCellState.IsBlank());
		
		if (!machineStoreCellState.IsBlank()) 	
		{
			SetSpriteImage(productIcon, itemDescription.FullIconFileName(), TILE_SIZE_FACTOR);
		}
	}
	
	protected override void Start() 
	{
		base.Start();
		
		MachineStoreCellState machineStoreCellState = (MachineStoreCellState)sceneObjectState;
		
		sellButton.onClick.AddListener(
			delegate {
				// The price is calculated when the button is clicked, from the machine state of
				// the cell captured in Start.
				InfoActionDialogController.Instance().ShowDialog(
					string.Format("Вы действительно хотите продать станок за {0} Руб.", machineStoreCellState.machineState.CalcSellPrice()), 
					"Да", 
					"Нет", 
					delegate {
						// The cell is cast again at confirmation time, and Init then redraws the
						// tile, which is blank if the sale emptied it.
						Singleton.Instance.machineManager.SellMachineFromStore((MachineStoreCellState)sceneObjectState);
						Init();
					},
					null,
					false,
					InfoActionDialogController.COLOR_WHITE_STRING,
					InfoActionDialogController.COLOR_WHITE_STRING,
					InfoActionDialogController.DEFAULT_TITLE_TXT,
					InfoActionDialogController.DEFAULT_SLIDER_MAXVALUE,
					InfoActionDialogController.DEFAULT_SLIDER_MINVALUE,
					InfoActionDialogController.DEFAULT_SLIDER_MINVALUE
				);
			}	
		);
		
		toWorkshopButton.onClick.AddListener(
			delegate {
				// The window is closed before the machine is moved; Init then redraws the cell.
				CloseParentWindow();													  
				Singleton.Instance.machineManager.SetMachine2WorkshopFromStore((MachineStoreCellState)sceneObjectState);
				Init();
			}	
		);
	}
	
}
