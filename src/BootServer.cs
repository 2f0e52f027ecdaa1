using System;
using System.Collections;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine;

public partial class Boot
{
    [Serializable]
    private class ServerSettings
    {
        public string serverListHost;
    }

    private static readonly HttpClient httpClient = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

    /// <summary>
    /// Asks the server list for a server to connect to.
    /// </summary>
    void CacheLoading()
    {
        GetServerAddress();
    }

    /// <summary>
    /// Reads server.dat (the list of servers) and connects to its first server, unless another
    /// answer already did. The host of the server list comes from the setting "serverListHost"
    /// when it is given; the environment variable GAME_SERVER_PORT replaces its port.
    /// </summary>
    IEnumerator TryConnectedUrl(string url)
    {
        Task<string> request = httpClient.GetStringAsync(ServerListUrl(url));
        while (!request.IsCompleted)
        {
            yield return null;
        }
        if (request.IsFaulted || request.IsCanceled)
        {
            Debug.LogError("Server list " + url + " failed");
            yield break;
        }
        JosnConfigData config = JsonUtility.FromJson<JosnConfigData>(request.Result);
        if (config == null || config.ip_data == null || config.ip_data.Count == 0)
        {
            Debug.LogError("Server list " + url + " names no server");
            yield break;
        }
        if (!ChatNetMgrController.IsBusy)
        {
            LMMonoSingleton<GameManager>.GetInstance().SetJosnConfig(config);
            ConnectTo(config.ip_data[0].ip, config.ip_data[0].port);
        }
    }

    private static string ServerListUrl(string url)
    {
        TextAsset asset = Resources.Load<TextAsset>("settings");
        ServerSettings settings = asset != null ? JsonUtility.FromJson<ServerSettings>(asset.text) : null;
        if (settings == null || string.IsNullOrEmpty(settings.serverListHost))
        {
            return url;
        }
        string host = settings.serverListHost;
        string port = Environment.GetEnvironmentVariable("GAME_SERVER_PORT");
        if (!string.IsNullOrEmpty(port))
        {
            host = host.Substring(0, host.LastIndexOf(':') < 0 ? host.Length : host.LastIndexOf(':')) + ":" + port;
        }
        Uri fixedUrl = new Uri(url);
        return "http://" + host + fixedUrl.PathAndQuery;
    }
}
