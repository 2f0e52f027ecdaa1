using System;
using System.Collections.Generic;

/// <summary>
/// The server list: the servers' addresses, the first one in use.
/// </summary>
[Serializable]
public class JosnConfigData
{
    public List<IPData> ip_data;
}

[Serializable]
public class IPData
{
    public string ip;
    public int port;
}

[Serializable]
public class PlayerInfo
{
}

[Serializable]
public class AssetBundleJson
{
}

/// <summary>
/// Packages of the Dragon platform and the machines each may show, row by package.
/// </summary>
public static class PlatDragonConfig
{
    public static string[] mPackageID = { };
    public static string[] mPackageIOS = { };
    public static string[][] mCheckGameList = { };
}

/// <summary>
/// Packages of the XiYou platform and the machines each may show, row by package; the first row
/// is also the list of an unknown package.
/// </summary>
public static class PlatXiYouConfig
{
    public static string[] mPackageID = { "com.example.app" };
    public static string[] mPackageIOS = { };
    public static string[][] mCheckGameList = { new string[] { } };
}
