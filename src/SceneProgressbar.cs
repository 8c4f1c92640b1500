/*
 * Exposes fullImage's fillAmount as Value, the filled fraction of the image, and resets it to 0
 * when Start runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class SceneProgressbar : ChildSceneItem
{
	public Image fullImage;
	public Canvas canvas;

    public float Value
    {
        get { return fullImage.fillAmount; }

        set { fullImage.fillAmount = value; }
    }

    // Use this for initialization
    void Start()
    {
        fullImage.fillAmount = 0f;
    }
}
