/*
 * Fills a UI Dropdown with LanguageManager's language names and switches the active language when
 * the player picks one.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LanguageDropdown : MonoBehaviour
{
	private Dropdown dropdown;

	
	public delegate void ValueChanged ();	
	public event ValueChanged LanguageChanged;
	
	private void Start ()
	{
		dropdown = gameObject.GetComponent<Dropdown> ();
		
		List<Dropdown.OptionData> items = new List<Dropdown.OptionData> ();
		
		// Options follow the order of the Languages list, so a dropdown index also serves as a
		// list index in the handler.
		for (int i = 0, count = LanguageManager.Instance.Languages.Count; i < count; i++) {
			items.Add (new Dropdown.OptionData (LanguageManager.Instance.Languages [i].Name));
		}

		dropdown.AddOptions (items);
		
		// The value is set before the listener is attached, so the initial selection triggers no
		// language change.
		dropdown.value = LanguageManager.Instance.GetIndexOfLanguage ();
		dropdown.onValueChanged.AddListener (delegate {
			myDropdownValueChangedHandler (dropdown);
		});
	}
	
	
	private void myDropdownValueChangedHandler (Dropdown target)
	{
		
		LanguageManager.Instance.ChangeLanguage (LanguageManager.Instance.Languages [target.value].Id);
	}
}
