/*
 * Holds a warehouse cell's material type, keyed in the base state by that type's name, with None
 * marking an empty cell. It supplies the item description, scene id prefix and store-window tile
 * prefab for the cell, and can copy itself.
 */
using UnityEngine;

///<summary>Состояние ячейки склада</summary>
[System.Serializable]
public class MaterialStoreCellState : StoreCellState
{
	public MaterialDescription.MaterialType materialType;
	public const string SCENEOBJECTID_PREFIX = "MaterialStoreCell_";
	public MaterialStoreCellState(MaterialDescription.MaterialType _materialType) : base (_materialType.ToString())
    {
		materialType = _materialType;
    }
	///<summary>Описание материала</summary>
	public MaterialDescription MaterialDescription
	{
		get
		{
			return (MaterialDescription)this.ItemDescription;
		}
	}
	///<summary> Префикс для идентификатора сцены </summary>
	public override string SceneObjectIdPrefix()
	{
		return SCENEOBJECTID_PREFIX;
	}
	///<summary>Возвращает описание айтема</summary>
	public override ItemDescription GetItemDescription()
	{
		ItemDescription result;
		// A None cell gets a freshly built None description instead of the base lookup, so even an
		// empty cell yields a description.
		if (this.materialType == MaterialDescription.MaterialType.None)
			result = new MaterialDescription(MaterialDescription.MaterialType.None);
		else
			result = this.ItemDescription;
		// Only the lookup branch can give null here.
		if (result == null)
			Debug.LogError(string.Format("В хранилище materialItemRepository не найден материал {0}", materialType));
		return result;
	}
	///<summary>Возвращает префаб плитки склада</summary>
	public override GameObject GetTilePrefab(ItemDescription.ItemPrefabType _prefabType = ItemDescription.ItemPrefabType.Default)
	{
		return Singleton.Instance.uiManager.prefabWindowTileStoreMaterial;
	}
	///<summary> Признак пустой ячейки </summary>
	public bool IsBlank()
	{
		return this.materialType == MaterialDescription.MaterialType.None;
	}
	public new MaterialStoreCellState Copy()
	{
		// Built from the type, then qty is set. Because `new` hides the base Copy, a call through
		// a StoreCellState reference runs the base version.
		return new MaterialStoreCellState(materialType){qty = qty};
	}
}
