using UnityEngine;

/// <summary>
/// Элемент, показываемый плиткой в списке окна: описатель, состояние и префаб плитки.
/// </summary>
public interface IUIWindowTile
{
	bool Visible();

	SceneObjectState GetSceneObjectState();

	ItemDescription GetItemDescription();

	GameObject GetTilePrefab(ItemDescription.ItemPrefabType _prefabType = ItemDescription.ItemPrefabType.Default);
}
