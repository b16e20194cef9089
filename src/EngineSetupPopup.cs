/*
 * Runs a modal panel for tuning one Engine's MaxSpeed. ShowPopup binds the engine, loads its value
 * into the slider and shows the dark backdrop. Slider changes write straight back to the bound
 * engine. While the panel is active, Q closes it and Z or X move the slider down or up by one.
 */
using UnityEngine;
using UnityEngine.UI;

public class EngineSetupPopup : MonoBehaviour
{
	public GameObject DarkBack;
	public Engine Engine;
	public Slider Slider;
	public Text SpeedValueText;

	public void ShowPopup(Engine engine)
	{
		Analytics.LogEvent("engine setup popup show");
		gameObject.SetActive(true);
		// Engine is set before the slider value, so a change handler fired by that assignment
		// writes to the new engine.
		Engine = engine;
		Slider.value = engine.MaxSpeed;
		DarkBack.SetActive(true);
	}
	
	public void Close()
	{
		Analytics.LogEvent("engine setup close");
		DarkBack.SetActive(false);
		gameObject.SetActive(false);
	}

	public void OnSliderValueChanged()
	{
		Engine.MaxSpeed = Slider.value;
		SpeedValueText.text = Slider.value.ToString();
	}

	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.Q))
		{
			Close();
		}
		else if(Input.GetKeyDown(KeyCode.Z))
		{
			// Unity clamps Slider.value to the slider's range, so repeated presses stop at either
			// end.
			--Slider.value;
		}
		else if (Input.GetKeyDown(KeyCode.X))
		{
			++Slider.value;
		}
	}
}
