/*
 * Keeps a LayoutElement's minimum and preferred heights as fractions of screen height, recomputed
 * every frame, in edit mode too; PreferredHeight 0.1 on a 1920-pixel screen gives 192.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
[RequireComponent(typeof(LayoutElement))]
public class LayoutElementScreenSize : MonoBehaviour
{
    public float MinHeight;
    public float PreferredHeight;

    LayoutElement LayoutElemCache;

    void Update()
    {
        if (LayoutElemCache == null)
        {
            LayoutElemCache = GetComponent<LayoutElement>();
        }

        if (LayoutElemCache != null)
        {
            LayoutElemCache.minHeight       = MinHeight * Screen.height;
            LayoutElemCache.preferredHeight = PreferredHeight * Screen.height;
        }
    }
}
