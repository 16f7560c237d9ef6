/// <summary>
/// Enumerates six app identifiers, with Lockscreen at value zero.
/// </summary>
public enum App { Lockscreen, Home, Call, GoogleMaps, Messaging, FileExplorer}
