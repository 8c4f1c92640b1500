/*
 * Base view for a message window's content: it fills an item's price buttons, icon and lock state,
 * and subclasses override InitView, InitBuyButtons and LockTile for specific item kinds. Icons are
 * loaded through a dictionary on Singleton keyed by file name, so each file is loaded once and
 * reused by later windows. With native sizing, an ImageDefaultSize on the image saves its layout
 * size before the sprite's pixel size is applied; without native sizing, that saved size is
 * restored.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class MEMessageContentController : MonoBehaviour 
{	
	public Button buyRUBButton;
	public Button buyGoldButton;
	public Image lockIcon;
	public Image itemIcon;
	
	public WindowController parentWindow;
	public int messageNum;

	public void SetTextButton(Button _button, string _txt)
	{
		WindowTileIniter.SetTextButtonStc(_button, _txt);
		// The button is interactable unless WindowTileIniter treats its text as lock text.
		UIManager.SetButtonInteractable(_button, !WindowTileIniter.IsLockButtonTxt(_txt));
	}
	
	public virtual void LockTile(bool _lock)
	{
		// A button is enabled only when the tile is unlocked and its current text isn't lock text,
		// so unlocking doesn't re-enable a button whose price shows a lock.
		UIManager.SetButtonInteractable(buyRUBButton, !_lock && !WindowTileIniter.IsLockButtonTxt(WindowTileIniter.GetTextButton(buyRUBButton)));
		UIManager.SetButtonInteractable(buyGoldButton, !_lock && !WindowTileIniter.IsLockButtonTxt(WindowTileIniter.GetTextButton(buyGoldButton)));	
		
		lockIcon.gameObject.SetActive(_lock);
	}
	
	// инициализирует кнопки покупки для контроллера окна
	public virtual void InitBuyButtons(ItemDescription _itemDescription)
	{
		// The "0" format rounds fractional prices to whole numbers.
		SetTextButton(buyRUBButton, _itemDescription.priceRUB.ToString("0"));
		SetTextButton(buyGoldButton, _itemDescription.priceGold.ToString("0"));
		
		// Removing the old listeners keeps a reused tile from triggering the previous item's
		// purchase.
		buyRUBButton.onClick.RemoveAllListeners();
		buyGoldButton.onClick.RemoveAllListeners();
		
		_itemDescription.AddShopTileButtonListeners(buyRUBButton, null, Singleton.Currency.RUB);
		_itemDescription.AddShopTileButtonListeners(buyGoldButton, null, Singleton.Currency.Gold);
	}

	// инициализирует икнку предмета
	public void InitItemIcon(ItemDescription _itemDescription, bool _setNativeSize = true)
	{
		SetSpriteImage(itemIcon, _itemDescription.FullIconFileName(), _itemDescription, 1, _setNativeSize);
	}

	// метод устанавливает спрайт в объект Image и уменьшает спрайт до возможного родительского объекта по ширине
	public void SetSpriteImage(Image _image, String _fullIconFileName, ItemDescription _itemDescription, float _sizeFactor = 1, bool _setNativeSize = true)
	{
		Sprite sprite = GetItemIconFromList(_fullIconFileName, _itemDescription);
		_image.sprite = sprite;
		if (_setNativeSize)
		{
			ImageDefaultSize imgDefSize = _image.gameObject.GetComponent<ImageDefaultSize>();
			if (imgDefSize)
			{
				imgDefSize.SaveSize();
			}

			// Because SaveSize keeps only its first call, the size saved above is the one from
			// before any native sizing. The new size is the sprite's pixel rect times _sizeFactor;
			// for example, a 128×64 sprite with factor 1 gives 128×64.
			RectTransform itemTransform = (RectTransform)_image.transform;
			itemTransform.sizeDelta = new Vector2(sprite.rect.width*_sizeFactor, sprite.rect.height*_sizeFactor);
		}
		else
		{
			ImageDefaultSize imgDefSize = _image.gameObject.GetComponent<ImageDefaultSize>();
			if (imgDefSize)
			{
				imgDefSize.RestoreSize();
			}
		}
	}

	// выбирает поизображение из списка в хранилище Singleton
	// используется как быстрый способ выбора иконки при открытии нового окна
	public Sprite GetItemIconFromList(String _spriteFileName, ItemDescription _itemDescription)
	{
		// The cache is created on first use.
		if (Singleton.Instance.itemIconSpriteList == null) {
			Singleton.Instance.itemIconSpriteList = new Dictionary<String, Sprite>();
		}

		Sprite resultSprite;
		if (Singleton.Instance.itemIconSpriteList.ContainsKey(_spriteFileName))
		{
			resultSprite = Singleton.Instance.itemIconSpriteList[_spriteFileName];
		}
		else {
			resultSprite = _itemDescription.LoadShopIconSprite(_spriteFileName);
			// Whatever the loader returns is stored, so later calls for the same name return it
			// without loading again.
			Singleton.Instance.itemIconSpriteList[_spriteFileName] = resultSprite; 
		}

		return resultSprite;
	}

	public virtual void InitView(ItemDescription _itemDescription, bool _visibleBuyButtons = true, SceneObjectState _sceneObjectState = null)
	{
		// The base only toggles visibility of the buttons that are assigned; subclasses fill in
		// the content.
		if (buyGoldButton)
		{
			buyGoldButton.gameObject.SetActive(_visibleBuyButtons);
		}
		
		if (buyRUBButton)
		{
			buyRUBButton.gameObject.SetActive(_visibleBuyButtons);
		}
	}
	
	protected virtual void Start () 
	{
	}
	
	public virtual void CloseWindowAction()
	{
	}
	
	protected virtual void Update () 
	{
	}
}
