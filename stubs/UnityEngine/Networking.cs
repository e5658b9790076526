// Stand-in for UnityEngine.Networking: local files only; http(s) fails as Unity reports it with no network.
using System;

namespace UnityEngine.Networking
{
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }

    public class UnityWebRequest : IDisposable
    {
        internal bool m_Sent;

        public UnityWebRequest(string url) { this.url = url; }

        public string url { get; set; }
        public string error { get; private set; }
        public bool isDone { get { return m_Sent; } }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            m_Sent = true;
            error = WebLoad.Check(url);
            // The operation is already done when this returns, while Unity's request runs
            // asynchronously and finishes on a later frame.
            return new UnityWebRequestAsyncOperation { webRequest = this, isDone = true };
        }

        public void Dispose() { }
    }

    public static class UnityWebRequestAssetBundle
    {
        public static UnityWebRequest GetAssetBundle(string uri) { return new UnityWebRequest(uri); }
    }

    public static class DownloadHandlerAssetBundle
    {
        public static AssetBundle GetContent(UnityWebRequest www)
        {
            if (!www.m_Sent || www.error != null) return null;
            return AssetBundle.LoadFromFile(WebLoad.LocalPath(www.url));
        }
    }
}
