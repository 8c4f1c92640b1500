using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Keeps the decorations of a button (its Outline components) in step with its interactable state,
/// as UIManager.SetButtonInteractable does for a single button.
/// </summary>
public class ButtonInteractionIniter : MonoBehaviour
{
	public void UpdateState(bool _interactable)
	{
		foreach (Outline outline in gameObject.GetComponentsInChildren<Outline>())
		{
			outline.enabled = _interactable;
		}
	}
}
