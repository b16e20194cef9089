/*
 * Fires the attached UI Button's click handlers whenever the chosen key goes down.
 */
using UnityEngine;

public class ButtonKeyboard : MonoBehaviour
{
	public KeyCode KeyCode;

	private void Update()
	{
		if (Input.GetKeyDown(KeyCode))
		{
			GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
		}
	}
}
