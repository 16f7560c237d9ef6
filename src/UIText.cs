/*
 * Edits a Text as a capped input line: append, delete the last character, or clear.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class UIText : MonoBehaviour {

	private Text _refText;

	[Range(0,10)]
	public int MaxCharacter = 9;

	void Awake(){
		_refText = GetComponent<Text> ();
	}

	public void RemoveEndCharacter(){
		if (_refText.text.Length > 0) {
			_refText.text = _refText.text.Remove(_refText.text.Length-1);
		}
	}

	public void AddCharacter(string characterToAdd){
		_refText.text += characterToAdd;
		// Keeps only the last MaxCharacter characters; with 9, adding a tenth character drops the
		// first.
		if (_refText.text.Length >= MaxCharacter) {
			_refText.text = _refText.text.Remove(0, _refText.text.Length - MaxCharacter);
		}
	}

	public void EmptyString(){
		_refText.text = string.Empty;
	}
}
