/*
 * Caches Sprites by file name. LoadResources preloads the icons of every item that asks for one.
 * GetSprite serves sprites from the cache, falls back to Resources.Load, and caches that result
 * too, even when it is null.
 */
using System.Collections.Generic;
using UnityEngine;

public class ResourceManager
{
	private static ResourceManager instance;
	/// <summary>
	/// Set only after LoadSprites finishes; a throw inside LoadSprites leaves it unset.
	/// </summary>
	public bool isInited;
	
	protected Dictionary<string, Sprite> spriteList = new Dictionary <string, Sprite>();

	public ResourceManager()
	{

	}
	
	public static ResourceManager Instance
	{
		
		get
		{
			
			if (instance == null)
			{
				
				instance = new ResourceManager();
			}
			
			return instance;
		}
	}
	
	public void LoadResources()
	{
		LoadSprites();
		isInited = true;
	}

	protected void LoadSprites()
	{

		// Items whose icon file name is empty are skipped. A load that throws is logged as a
		// warning and skipped. When two items share a file name, the first loaded sprite is kept.
		foreach (ItemDescription itemDescription in AllItemsRepository.Instance.itemList.FindAll(x => x.NeedLoadResource() && x.FullIconFileName() != string.Empty))
		{
			Sprite _sprite = null;
			try
			{
				_sprite = itemDescription.LoadShopIconSprite(itemDescription.FullIconFileName());
			}
			catch
			{
				Debug.LogWarning(string.Format("Не найден ресурс {0}", itemDescription.FullIconFileName()));
			}

			if (_sprite){
				if (spriteList.ContainsKey(itemDescription.FullIconFileName()))
				{
					Debug.LogWarning(string.Format("Спрайт {0} уже был загружен", itemDescription.FullIconFileName()));
				}
				else
				{
					spriteList.Add(itemDescription.FullIconFileName(), _sprite);
				}
			}
		}
	}

	protected Sprite LoadSprite(string _spriteFileName)
	{
		Sprite _sprite;
		if (spriteList.ContainsKey(_spriteFileName))
		{
			_sprite = spriteList[_spriteFileName];
		}
		else
		{
			_sprite = Resources.Load<Sprite>(_spriteFileName);
			// Stores even a null result, so a missing sprite is not searched for again.
			spriteList[_spriteFileName] = _sprite;
		}
		return _sprite;
	}
	public Sprite GetSprite(string _name)
	{
		Sprite result = null;
		if (spriteList.ContainsKey(_name))
		{

			result = spriteList[_name];
		}
		else
		{
			result = LoadSprite(_name);
		}
		
		return result;
	}
}
