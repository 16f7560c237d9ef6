/*
 * Shows a given sprite in ImgRef and its caption in txtRef.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPictureManager : MonoBehaviour
{
    public Image ImgRef;
    public Text txtRef;

    public void SetSprite(Sprite spr, string txt)
    {
        ImgRef.sprite = spr;
        txtRef.text = txt;
    }
}
