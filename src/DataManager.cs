using UnityEngine;

public class DataManager : MonoBehaviour {

	public static DataManager instance;

	void Awake() {
		instance = this;
	}

	// Reads one character of a save string as a number: "a" is 0, "b" is 1, "c" is 2 and on.
	public int IntFromAlphabet (string letter) {
		return letter[0] - 'a';
	}
}
