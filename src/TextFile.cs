/*
 * Labels its button with textFile at start; SetText sends that title and textContent to
 * textManagerRef.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextFile : MonoBehaviour {

    public string textFile;
    [Multiline(10)]
    public string textContent;

    public UITextManager textManagerRef;

    private void Start()
    {
        GetComponentInChildren<Text>().text = textFile;
    }

    public void SetText()
    {
        textManagerRef.SetText(textFile, textContent);
    }
}
