using UnityEngine;
using UnityEngine.UI;

public class SliderController : MonoBehaviour 
{
	public Slider slider;
	public Text sliderText;
	public Button minusButton;
	public Button plusButton;

	public void ValueChanged()
	{
		sliderText.text = string.Format("{0}/{1}", slider.value, slider.maxValue);
	}

	public void SliderButtonDown(int _step)
	{
		// _step is a step such as +1 or -1; Slider clamps the result to its min and max.
		slider.value += _step;
	}


	void Start () 
	{

	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
}
