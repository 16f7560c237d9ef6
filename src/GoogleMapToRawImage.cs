/*
 * Puts each new map from the referenced GoogleMap on this object's RawImage; it subscribes in
 * Start, so maps finished before then are not shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class GoogleMapToRawImage : MonoBehaviour {

    public GoogleMap GoogleMapReference;

    private RawImage RawImageReference;

	// Use this for initialization
	void Start () {

        RawImageReference = GetComponent<RawImage>();

        GoogleMapReference.OnMapUpdated += HandleOnMapUpdated;
    }

    private void HandleOnMapUpdated(Texture2D NewMap) {

        RawImageReference.texture = NewMap;
    }
}
