/*
 * Downloads a static map image from the Google Static Maps service and publishes it as a texture.
 * Refresh starts a coroutine that builds the query from the inspector fields (center, size, scale,
 * type, markers, paths), waits for the download, stores the texture in OutputMap, optionally puts
 * it on this object's renderer and raises OnMapUpdated.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Globalization;
  
public class GoogleMap : MonoBehaviour {

	public enum MapType {RoadMap, Satellite, Terrain, Hybrid};
	
	public bool setOnCurrentMeshRenderer = false;
	public int zoom = 13;	
	public MapType mapType;	
	public int sizeX = 512;	
	public int sizeY = 512;			
	public bool doubleResolution = false;
	public bool loadOnStart = true;
	public bool autoLocateCenter = true;
    public GoogleMapLocation centerLocation;
    public GoogleMapMarker[] markers;
	public GoogleMapPath[] paths;

    public event Action<Texture2D> OnMapUpdated;

    public Texture2D OutputMap { get; private set; }

    // Use this for initialization
    void Start ()
	{
		if(loadOnStart)
			Refresh();	
	}
	
	public void Refresh()
	{
		// With autoLocateCenter on, no center or zoom is sent, so the view is left to the markers
		// and paths; the request still goes out after this log.
		if(autoLocateCenter && markers.Length == 0 && paths.Length == 0)
		{
			Debug.LogError("Auto Center will only work if paths or markers are used.");
		}
			
		StartCoroutine (_Refresh());
	}
	
	IEnumerator _Refresh()
	{
		var url = "http://maps.googleapis.com/maps/api/staticmap";
        string qs = string.Empty;
		
		if(!autoLocateCenter)
		{
            // A non-empty address wins over latitude and longitude, here and for every marker and
            // path location. Coordinates use the invariant culture, so the decimal mark is always
            // a dot, as in 48.85,2.35.
            if (centerLocation.address != string.Empty)
                qs += "center=" + Uri.EscapeDataString(centerLocation.address);
            else
                qs += "center=" + Uri.EscapeDataString(string.Format(CultureInfo.InvariantCulture, "{0},{1}", centerLocation.latitude, centerLocation.longitude));
				
			qs += "&zoom=" + zoom.ToString();
		}
		
		// Sizes 512 and 512 give size=512x512, doubleResolution asks for scale 2, and the
		// lowercased enum name turns Hybrid into maptype=hybrid.
		qs += "&size=" + Uri.EscapeDataString(string.Format("{0}x{1}", sizeX, sizeY));
		qs += "&scale=" + (doubleResolution ? "2" : "1");
		qs += "&maptype=" + mapType.ToString().ToLower();
		
		var usingSensor = false;
		qs += "&sensor=" + (usingSensor ? "true" : "false");

        foreach (GoogleMapMarker marker in markers)
        {
            // Each marker adds one markers parameter: its style first, such as size:mid|label:A,
            // then each location after a pipe.
            qs += "&markers=" + string.Format("size:{0}|color:{1}|label:{2}", marker.size.ToString().ToLower(), marker.color, marker.label);
            foreach (var loc in marker.locations)
            {
                if (loc.address != string.Empty)
                    qs += "|" + Uri.EscapeDataString(loc.address);
                else
                    qs += "|" + Uri.EscapeDataString(string.Format(CultureInfo.InvariantCulture, "{0},{1}", loc.latitude, loc.longitude));
            }
        }

        // Each path adds one path parameter holding weight and colour, a fill colour when fill is
        // set, then its locations in order.
        foreach (GoogleMapPath path in paths)
        {
            qs += "&path=" + string.Format("weight:{0}|color:{1}", path.weight, path.color);

            if (path.fill)
            {
                qs += "|fillcolor:" + path.fillColor;
            }

            foreach (var loc in path.locations)
            {
                if (loc.address != string.Empty)
                    qs += "|" + Uri.EscapeDataString(loc.address);
                else
                    qs += "|" + Uri.EscapeDataString(string.Format(CultureInfo.InvariantCulture, "{0},{1}", loc.latitude, loc.longitude));
            }
        }

        WWW www = new WWW(url + "?" + qs);
		yield return www;

        
        
        // Only a finished download with no error replaces the map; after a failure, OutputMap and
        // the subscribers keep the previous result.
        if(www.isDone && string.IsNullOrEmpty(www.error))
		{
            // OutputMap is replaced on each successful refresh, the previous one destroyed, then
            // applied to the renderer if requested and passed to subscribers.
            if (OutputMap)
                Destroy(OutputMap);
            OutputMap = www.texture;

			if(setOnCurrentMeshRenderer)
			{
				var renderer = GetComponent<Renderer>();
				if(renderer)
				{
					renderer.material.mainTexture = OutputMap;
				}
			}

            if (OnMapUpdated != null)
                OnMapUpdated(OutputMap);
		}
	}
}


/// <summary>
/// A place given by address or, when the address is empty, by latitude and longitude.
/// </summary>
[Serializable]
public class GoogleMapLocation
{
    public string address;
    public float latitude;
    public float longitude;
}


[Serializable]
public class GoogleMapMarker
{

    public enum GoogleMapMarkerSize { Tiny, Small, Mid }

    public GoogleMapMarkerSize size;
    public GoogleMapColor color;
    public string label;
    public GoogleMapLocation[] locations;

}

[Serializable]
public class GoogleMapPath
{
    public int weight = 5;
    public GoogleMapColor color;
    public bool fill = false;
    public GoogleMapColor fillColor;
    public GoogleMapLocation[] locations;
}
