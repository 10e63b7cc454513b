/*
 * Returns per-layer names in the language chosen by GameManager.languageNumber.
 */
using UnityEngine;
using System.Collections.Generic;

public class Translator : MonoBehaviour {

	public static Translator instance;
	public List<string> layerNamesEnglish;
	public List<string> layerNamesFinnish;

	void Awake() {
		instance = this;
	}

	/// <summary>
	/// Language 1 reads the English list and 2 the Finnish; other values return an empty string.
	/// </summary>
	public string GetLayerName (int layerIndex) {

		string returnString = string.Empty;
		if (GameManager.languageNumber == 1) {
			returnString = layerNamesEnglish [layerIndex];
		}
		if (GameManager.languageNumber == 2) {
			returnString = layerNamesFinnish [layerIndex];
		}
		return returnString;
    }






}
