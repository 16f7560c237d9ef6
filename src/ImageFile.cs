/*
 * Labels its button with SpriteName at start; SetImage sends spriteFile and that name to
 * PictureManagerRef.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImageFile : MonoBehaviour {

    public Sprite spriteFile;
    public string SpriteName;
    public UIPictureManager PictureManagerRef;

    private void Start()
    {
        GetComponentInChildren<Text>().text = SpriteName;
    }

    public void SetImage()
    {
        PictureManagerRef.SetSprite(spriteFile, SpriteName);
    }
}
