/*
 * Serializable state of one workshop tile, created from its iso grid position. It reports the
 * WorkshopTile_ id prefix and carries a machineId string.
 */
using UnityEngine;

/// <summary>
/// Плитка цеха
/// </summary>
[System.Serializable]
public class WorkshopTileState : SceneObjectState
{
    public const string SCENEOBJECTID_PREFIX = "WorkshopTile_";

    public string machineId;

    public WorkshopTileState ( Vector2 _curIsoPos ) : base (string.Empty)
    {
        curIsoPos = _curIsoPos;
    }
    public override string SceneObjectIdPrefix()
    {
        return SCENEOBJECTID_PREFIX;
    }
}
