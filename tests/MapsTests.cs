/*
 * Checks the map feature against a local map server. The fixture starts the server on loopback,
 * logs each query it receives as one line, and sets http_proxy so that downloads go to it. One
 * test drives the phone through its printed screen: it types places into the map input, taps Go
 * and reads the last logged query. The other builds a GoogleMap alone and reads the query and the
 * texture after each update. Request and Load both wait through real-time frames, because
 * downloads finish outside the frame loop.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Starts the map stand-in on loopback and points the standard http_proxy setting at it, before the
/// first download.
/// </summary>
public class MapServerFixture
{
    public readonly StringWriter Log = new StringWriter();

    /// <summary>
    /// The value Start returns is used as the port of the proxy address, and setting http_proxy in
    /// the fixture's constructor puts it in place before any test starts a download.
    /// </summary>
    public MapServerFixture() =>
        Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + MapServer.Start(0, TextWriter.Synchronized(Log)));

    /// <summary>
    /// Each query is one line; RemoveEmptyEntries drops the empty piece after the last newline, so
    /// an empty log gives a length of 0.
    /// </summary>
    public string[] Queries => Log.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
}

public class MapsTests : IClassFixture<MapServerFixture>
{
    readonly MapServerFixture server;

    public MapsTests(MapServerFixture server) => this.server = server;

    [Fact]
    public void TypedCoordinatesAreRequestedAndTheMapShown()
    {
        Phone.Start();
        Phone.Unlock();
        Phone.Tap("<icon_maps>");
        // The first map arrives at 512x512 before anything is typed, and the wait ends once the
        // screen shows it.
        Phone.WaitFor(() => Phone.Screen.Contains("<image 512x512>"));
        Request("Lyon");
        // A place name goes into center as typed, and the zoom is 13.
        Assert.StartsWith("?center=Lyon&zoom=13&", server.Queries.Last());

        // Typed after an address, with a space, on a phone that writes decimal commas.
        var culture = CultureInfo.CurrentCulture;
        // fr-FR writes decimals with a comma, so this checks that the coordinates still reach the
        // query with dots; %2C is the encoded comma between them, and the typed space is gone.
        CultureInfo.CurrentCulture = new CultureInfo("fr-FR");
        try
        {
            Request("48.8566, 2.3522");
        }
        finally
        {
            // Restored in finally so that later tests run in the former culture even when the
            // request fails.
            CultureInfo.CurrentCulture = culture;
        }

        var query = server.Queries.Last();
        Assert.StartsWith("?center=48.8566%2C2.3522&zoom=13&size=512x512&scale=1&maptype=roadmap", query);
        // %7C is the encoded bar between the marker and path settings.
        Assert.Contains("&markers=size:mid%7Ccolor:red%7Clabel:A%7CEiffel%20Tower%2C%20Paris", query);
        Assert.Contains("&path=weight:5%7Ccolor:blue%7C48.8584%2C2.2945%7C48.8606%2C2.3376", query);
        Assert.Contains("<image 512x512>", Phone.Screen);
    }

    /// <summary>
    /// Counting the logged queries first lets the wait end on the query this request causes, not on
    /// one already logged.
    /// </summary>
    void Request(string typed)
    {
        var requests = server.Queries.Length;
        ConsolePlayer.Execute($"type {Phone.Control("input")} {typed}");
        Phone.Tap("Go");
        Phone.WaitFor(() => server.Queries.Length > requests);
    }

    static Texture2D Load(GoogleMap map)
    {
        Texture2D loaded = null;
        // The handler is added before the wait, so the texture of the next update is caught.
        map.OnMapUpdated += texture => loaded = texture;
        Phone.WaitFor(() => loaded != null);
        return loaded;
    }

    [Fact]
    public void TheQueryFollowsTheMapSettings()
    {
        // This test builds its own object instead of the phone scene, so the scene is emptied
        // first.
        PlayerLoop.Reset();
        var located = new GameObject("Map").AddComponent<GoogleMap>();
        located.doubleResolution = true;
        located.mapType = GoogleMap.MapType.Hybrid;
        located.sizeX = 300;
        located.paths = new[] { new GoogleMapPath { fill = true, fillColor = GoogleMapColor.green, locations = new[] { new GoogleMapLocation { address = "Lyon" } } } };

        var texture = Load(located);
        // Width 300 and height 512, doubled by doubleResolution, give 600 by 1024, the size read
        // from the downloaded image.
        Assert.Equal((600, 1024), (texture.width, texture.height));
        // With the center located automatically, no center or zoom is sent, hence the query
        // starting with ?&; fill adds fillcolor:green after the black color.
        Assert.Equal("?&size=300x512&scale=2&maptype=hybrid&sensor=false&path=weight:5%7Ccolor:black%7Cfillcolor:green%7CLyon", server.Queries.Last());

        located.autoLocateCenter = false;
        located.paths[0].fill = false;
        located.Refresh();
        Load(located);
        // Once the center is no longer automatic, center 0,0 and zoom 13 enter the query, and
        // without fill the path ends at its location.
        Assert.StartsWith("?center=0%2C0&zoom=13&", server.Queries.Last());
        Assert.EndsWith("color:black%7CLyon", server.Queries.Last());
    }
}
