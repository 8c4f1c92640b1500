/*
 * Abstract store-cell state that serves as its own window tile: it is always visible, returns
 * itself as its scene object and holds a float quantity.
 */
using System;
using UnityEngine;

[Serializable]
public abstract class StoreCellState : SceneObjectState, IUIWindowTile {
	public float qty;

	public StoreCellState( string _itemId ) : base( _itemId ) {}

	public SceneObjectState GetSceneObjectState() {
		return this;
	}

    public bool Visible() {
		return true;
	}

	public abstract ItemDescription GetItemDescription();
	public abstract GameObject GetTilePrefab( ItemDescription.ItemPrefabType _prefabType = ItemDescription.ItemPrefabType.Default );
}
