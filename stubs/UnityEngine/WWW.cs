// Stand-in for Unity's WWW (local files only: file:// URLs and plain paths are read at once; there is no network).
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction
    {
        byte[] data = new byte[0];

        public WWW(string url)
        {
            string path = url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? Uri.UnescapeDataString(url.Substring(7)) : url;
            // Another scheme cannot connect and an unreadable file fails; either way the bytes stay empty.
            if (url.Contains("://") && !url.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) return;
            try { data = File.ReadAllBytes(path); }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException || e is NotSupportedException) { }
        }

        public bool isDone { get { return true; } }

        // The bytes as UTF-8 (a byte-order mark is dropped).
        public string text
        {
            get
            {
                using (var reader = new StreamReader(new MemoryStream(data), Encoding.UTF8, true)) return reader.ReadToEnd();
            }
        }

        public override bool keepWaiting { get { return !isDone; } }

        public void Dispose() { data = new byte[0]; }
    }
}
