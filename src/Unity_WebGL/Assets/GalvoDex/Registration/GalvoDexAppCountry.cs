/*
 * Loads country lines from a text asset into a UI picker and maps a picked name back to its
 * registration code. SetupCountryPicker has to run before GetCountryCode, because it fills the
 * parallel countryCodes and countryNames arrays that the lookup reads. The same index in both
 * arrays is the same country.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class GalvoDexAppCountry : MonoBehaviour {
	// One country a line: "<reg_country_id>;<name>"
	public TextAsset countryList;
	public string[] countryCodes;
	public string[] countryNames;

	public GalvoDexAppCountry(){
		countryCodes = new string[0];
		countryNames = new string[0];
	}

	// Fills the country picker (PickerCountry) with one picker item per country
	public virtual void SetupCountryPicker(){
		string[] lines = countryList.text.Split(new char[]{'\n'}, StringSplitOptions.RemoveEmptyEntries);
		countryCodes = new string[lines.Length];
		countryNames = new string[lines.Length];
		GameObject holder = m3DStatic.FindObject(m3DStatic.FindObject(gameObject, "PickerCountry"), "PickerHolder");
		m3DStatic.DestroyAllChildren(holder);
		GameObject itemPrefab = (GameObject)Resources.Load("Prefabs/PickerPrefab", typeof(GameObject));
		for(int i = 0; i < lines.Length; i++){
			// Trim drops a trailing '\r' left by "\r\n" line endings, so names compare equal to
			// the picker text.
			string[] parts = lines[i].Trim().Split(';');
			countryCodes[i] = parts[0];
			countryNames[i] = parts[1];
			GameObject item = (GameObject)Instantiate(itemPrefab);
			m3DStatic.FindObject(item, "picker_text").GetComponent<Text>().text = countryNames[i];
			item.transform.SetParent(holder.transform, false);
		}
	}

	// The registration id of the country with this name (empty if none)
	public virtual string GetCountryCode(string countryName){
		// A case-sensitive exact match is needed, and the first match wins when two names repeat.
		for(int i = 0; i < countryNames.Length; i++){
			if(countryNames[i] == countryName){
				return countryCodes[i];
			}
		}
		return string.Empty;
	}
}
