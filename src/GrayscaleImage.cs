using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the Image of this object in grey and gives it back its own colour.
/// </summary>
public class GrayscaleImage : MonoBehaviour
{
	protected Color savedColor;
	protected bool isGray;

	public void SetGrayscale(bool _value)
	{
		// The tile calls this on itself and again through its children, so a repeated call keeps
		// the colour saved by the first one.
		if (_value == isGray)
		{
			return;
		}
		Image image = gameObject.GetComponent<Image>();
		if (_value)
		{
			savedColor = image.color;
			float gray = savedColor.r * 0.299f + savedColor.g * 0.587f + savedColor.b * 0.114f;
			image.color = new Color(gray, gray, gray, savedColor.a);
		}
		else
		{
			image.color = savedColor;
		}
		isGray = _value;
	}
}
