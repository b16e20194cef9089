/*
 * Runs a modal panel for tuning one JetEngine's MaxForce. ShowPopup binds the engine, loads its
 * value into the slider and shows the backdrop. Slider changes write straight back to the engine
 * and its text label. While the panel is active, Q closes it and Z or X step the slider by one.
 */
using UnityEngine;
using UnityEngine.UI;

public class JetEngineSetupPopup : MonoBehaviour
{
	public GameObject DarkBack;
	public JetEngine Engine;
	public Slider Slider;
	public Text ThrustValueText;

	public void ShowPopup(JetEngine engine)
	{
		Analytics.LogEvent("jet engine setup popup show");
		gameObject.SetActive(true);
		Engine = engine;

		// Engine is bound first, so a change event raised by this assignment updates the new
		// engine.
		Slider.value = engine.MaxForce;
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
		Engine.MaxForce = Slider.value;
		ThrustValueText.text = Slider.value.ToString();
	}

	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.Q))
		{
			Close();
		}
		else if (Input.GetKeyDown(KeyCode.Z))
		{
			--Slider.value;
		}
		else if (Input.GetKeyDown(KeyCode.X))
		{
			++Slider.value;
		}
	}
}
