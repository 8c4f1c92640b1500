using UnityEngine;

/// <summary>
/// Плитка спецпредложения на экране (поле UIManager.specOfferScreenTileController).
/// </summary>
public class SpecOfferScreenTileController : MonoBehaviour
{
}
