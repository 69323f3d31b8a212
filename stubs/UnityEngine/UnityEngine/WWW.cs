/*
 * Reads a local file at construction and exposes its bytes as text, a texture, an asset bundle or
 * an audio clip.
 */
using System;
using System.IO;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        private readonly byte[] m_Bytes;
        private readonly string m_Name;
        private AssetBundle m_Bundle;

        public WWW(string url)
        {
            this.url = url;
            m_Name = Path.GetFileNameWithoutExtension(url.Split('?')[0]);
            string path = url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? url.Substring(7) : url.Contains("://") ? null : url;
            // Unity fetches network URLs such as http; this stub only sets error for them and
            // gives empty bytes.
            if (path == null)
            {
                error = "The stand-in reads local files only: " + url;
                m_Bytes = new byte[0];
                return;
            }
            if (path.Length > 2 && path[0] == '/' && path[2] == ':')
            {
                path = path.Substring(1);
            }
            m_Bytes = File.Exists(path) ? File.ReadAllBytes(path) : new byte[0];
        }

        public string url { get; }
        public string error { get; }
        public bool isDone => true;
        public float progress => 1f;
        public override bool keepWaiting => false;
        public byte[] bytes => m_Bytes;
        public string text => System.Text.Encoding.UTF8.GetString(m_Bytes);

        public Texture2D texture
        {
            get
            {
                Texture2D t = new Texture2D(2, 2) { name = m_Name, m_IsPlaceholder = true };
                t.LoadImage(m_Bytes);
                return t;
            }
        }

        public AssetBundle assetBundle => m_Bundle ?? (m_Bundle = new AssetBundle(m_Name) { m_Hint = Path.GetFileName(Path.GetDirectoryName(url.Split('?')[0])) + "/" + m_Name });

        // A song's music file here is a blank placeholder that holds its length: "length SECONDS".
        public AudioClip GetAudioClip(bool threeD) => new AudioClip { name = m_Name, m_IsPlaceholder = true, length = text.StartsWith("length ") ? float.Parse(text.Substring(7), System.Globalization.CultureInfo.InvariantCulture) : 0f };
        public AudioClip GetAudioClip(bool threeD, bool stream) => GetAudioClip(threeD);
        public AudioClip GetAudioClip(bool threeD, bool stream, AudioType audioType) => GetAudioClip(threeD);

        public void Dispose() { }
    }
}
