// Stand-in for the Unity engine: a download, as a real HTTP GET. HttpClient follows the standard
// http_proxy setting.
using System;
using System.Buffers.Binary;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>
    /// A coroutine that yields it waits until it is done.
    /// </summary>
    public class WWW : CustomYieldInstruction
    {
        static readonly HttpClient client = new HttpClient();

        readonly Task<byte[]> download;

        public WWW(string url) => download = client.GetByteArrayAsync(url);

        public override bool keepWaiting => !isDone;

        public bool isDone => download.IsCompleted;

        /// <summary>
        /// Null unless the download failed.
        /// </summary>
        public string error => download.IsFaulted ? download.Exception.GetBaseException().Message : null;

        public byte[] bytes => download.IsCompletedSuccessfully ? download.Result : new byte[0];

        /// <summary>
        /// Sized from the PNG header; null when the bytes are no PNG.
        /// </summary>
        public Texture2D texture =>
            bytes.Length < 24 || bytes[1] != 'P' ? null : new Texture2D(BinaryPrimitives.ReadInt32BigEndian(bytes.AsSpan(16)), BinaryPrimitives.ReadInt32BigEndian(bytes.AsSpan(20)));
    }
}
