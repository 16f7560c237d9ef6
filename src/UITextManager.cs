/*
 * Shows a text file's title and body in two labels; TextFile.SetText calls it.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITextManager : MonoBehaviour {

	public Text txtContentRef;
    public Text txtTitleRef;

    public void SetText(string txtName , string txtContent)
    {
        txtContentRef.text = txtContent;
        txtTitleRef.text = txtName;
    }
}
