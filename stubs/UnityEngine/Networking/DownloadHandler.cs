// Stand-in for the Unity engine (UnityEngine.Networking): the body a request received.
using System;
using System.Text;

namespace UnityEngine.Networking
{
    public class DownloadHandler : IDisposable
    {
        public byte[] data { get; internal set; }

        public string text => data != null ? Encoding.UTF8.GetString(data) : null;

        public void Dispose()
        {
        }
    }
}
