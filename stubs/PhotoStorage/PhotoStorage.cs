// The photo storage stand-in: a small object storage on 127.0.0.1 for the photo wall (OSSPhotoLoader), over HTTPS
// (HTTP/1.1 in TLS, with a self-signed certificate for 127.0.0.1 and photos.127.0.0.1 made at each start) on a
// TcpListener, keeping photos in memory. Endpoints the loader calls: POST /sts (the storage token, JSON,
// EndPoiont = this server's address; refused for an unknown roleId 0), and path-style /<bucket>/<key>: GET ?prefix= (list,
// ListBucketResult XML), PUT (upload, or copy with x-oss-copy-source), DELETE, GET (download), HEAD (meta).
// Requests must carry the token handed out (x-oss-security-token). Usage: PhotoStorage <port>; it writes its certificate to
// PhotoStorage.pem beside it, which a client trusts through SSL_CERT_FILE.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;

namespace PhotoStorage
{
    public class StorageServer
    {
        public const string Bucket = "photos";
        private readonly TcpListener m_Listener;
        private readonly SortedDictionary<string, byte[]> m_Objects = new SortedDictionary<string, byte[]>(StringComparer.Ordinal);
        private readonly HashSet<string> m_Tokens = new HashSet<string>();
        private int m_NextToken;
        private readonly X509Certificate2 m_Certificate = SelfSigned();

        public StorageServer(int port) { m_Listener = new TcpListener(IPAddress.Loopback, port); }
        public int Port { get { return ((IPEndPoint)m_Listener.LocalEndpoint).Port; } }
        public string Address { get { return "127.0.0.1:" + Port; } }
        public X509Certificate2 Certificate { get { return m_Certificate; } }

        private static X509Certificate2 SelfSigned()
        {
            CertificateRequest request = new CertificateRequest("CN=127.0.0.1", RSA.Create(2048), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            SubjectAlternativeNameBuilder names = new SubjectAlternativeNameBuilder();
            names.AddIpAddress(IPAddress.Loopback);
            names.AddDnsName(Bucket + ".127.0.0.1");  // the Host the loader names: bucket.endpoint
            request.CertificateExtensions.Add(names.Build());
            return request.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddYears(1));
        }

        public void Start()
        {
            m_Listener.Start();
            new Thread(() => { try { while (true) { TcpClient c = m_Listener.AcceptTcpClient(); ThreadPool.QueueUserWorkItem(_ => Serve(c)); } } catch (SocketException) { } catch (ObjectDisposedException) { } }) { IsBackground = true }.Start();
        }
        public void Stop() { m_Listener.Stop(); }

        private void Serve(TcpClient client)
        {
            using (client)
            using (SslStream stream = new SslStream(client.GetStream()))
            {
                try
                {
                    stream.AuthenticateAsServer(m_Certificate);
                    while (true)
                    {
                        string line = ReadLine(stream);
                        if (string.IsNullOrEmpty(line)) return;
                        string[] first = line.Split(' ');
                        Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                        for (string h = ReadLine(stream); !string.IsNullOrEmpty(h); h = ReadLine(stream))
                        {
                            int colon = h.IndexOf(':');
                            if (colon > 0) headers[h.Substring(0, colon).Trim()] = h.Substring(colon + 1).Trim();
                        }
                        byte[] body = new byte[headers.TryGetValue("Content-Length", out string len) ? int.Parse(len) : 0];
                        for (int read = 0; read < body.Length;) read += stream.Read(body, read, body.Length - read);
                        int status; string type = "application/xml"; byte[] answer;
                        lock (m_Objects) answer = Handle(first[0], first[1], headers, body, out status, ref type);
                        string head = "HTTP/1.1 " + status + " " + ((HttpStatusCode)status) + "\r\nContent-Type: " + type + "\r\nContent-Length: " + answer.Length + "\r\n\r\n";
                        stream.Write(Encoding.ASCII.GetBytes(head));
                        if (first[0] != "HEAD") stream.Write(answer);
                    }
                }
                catch (IOException) { }
                catch (AuthenticationException) { }
            }
        }

        private byte[] Handle(string method, string target, Dictionary<string, string> headers, byte[] body, out int status, ref string type)
        {
            string path = Uri.UnescapeDataString(target.Split('?')[0]);
            Dictionary<string, string> query = new Dictionary<string, string>();
            if (target.Contains('?'))
                foreach (string pair in target.Substring(target.IndexOf('?') + 1).Split('&'))
                    query[pair.Split('=')[0]] = Uri.UnescapeDataString(pair.Contains('=') ? pair.Substring(pair.IndexOf('=') + 1) : "");
            status = 200;
            if (path == "/sts")
            {
                type = "application/json";
                if (!query.TryGetValue("roleId", out string role) || role == "0") { status = 403; return Encoding.UTF8.GetBytes("{\"errCode\":\"Loaded\"}"); }
                string token = "token" + (++m_NextToken);
                m_Tokens.Add(token);
                return Encoding.UTF8.GetBytes("{\"errCode\":\"Succeed\",\"Status\":200,\"AccessKeyId\":\"key" + role + "\",\"AccessKeySecret\":\"secret\",\"SecurityToken\":\"" + token +
                    "\",\"Expiration\":\"" + DateTime.UtcNow.AddHours(1).ToString("o") + "\",\"EndPoiont\":\"" + Address + "\",\"ImgEndPoiont\":\"" + Address + "\",\"BucketName\":\"" + Bucket + "\",\"CallbackUrl\":\"\"}");
            }
            // Only the token is checked here. A real object storage also verifies the request
            // signature in the Authorization header. Here a token also stays valid past the
            // Expiration it was handed out with.
            if (!headers.TryGetValue("x-oss-security-token", out string given) || !m_Tokens.Contains(given)) { status = 403; return Error("InvalidAccessKeyId"); }
            string prefix = "/" + Bucket + "/";
            if (!path.StartsWith(prefix, StringComparison.Ordinal)) { status = 404; return Error("NoSuchBucket"); }
            string key = path.Substring(prefix.Length);
            if (method == "GET" && key.Length == 0)
            {
                query.TryGetValue("prefix", out string p);
                StringBuilder xml = new StringBuilder("<?xml version=\"1.0\" encoding=\"UTF-8\"?><ListBucketResult><Name>" + Bucket + "</Name>");
                // All matching keys come back in one reply, each with only Key and Size. A real
                // listing is paged (max-keys, IsTruncated) and gives more fields per object.
                foreach (string k in m_Objects.Keys.Where(k => k.StartsWith(p ?? "", StringComparison.Ordinal)))
                    xml.Append("<Contents><Key>" + SecurityElementEscape(k) + "</Key><Size>" + m_Objects[k].Length + "</Size></Contents>");
                return Encoding.UTF8.GetBytes(xml.Append("</ListBucketResult>").ToString());
            }
            if (method == "PUT")
            {
                if (headers.TryGetValue("x-oss-copy-source", out string source))
                {
                    string from = source.StartsWith(prefix, StringComparison.Ordinal) ? source.Substring(prefix.Length) : source;
                    if (!m_Objects.TryGetValue(from, out byte[] copied)) { status = 404; return Error("NoSuchKey"); }
                    m_Objects[key] = copied;
                    return Encoding.UTF8.GetBytes("<CopyObjectResult/>");
                }
                m_Objects[key] = body;
                return new byte[0];
            }
            // DELETE answers 200 here. Object storage answers 204 No Content.
            if (method == "DELETE") { m_Objects.Remove(key); status = 200; return new byte[0]; }
            if (!m_Objects.TryGetValue(key, out byte[] bytes)) { status = 404; return Error("NoSuchKey"); }
            // Every object is served as image/png, whatever type it was uploaded with. Real
            // storage returns the Content-Type stored at upload.
            type = "image/png";
            return method == "HEAD" ? new byte[0] : bytes;
        }

        private static string SecurityElementEscape(string s) { return System.Security.SecurityElement.Escape(s); }
        private static byte[] Error(string code) { return Encoding.UTF8.GetBytes("<Error><Code>" + code + "</Code></Error>"); }

        private static string ReadLine(Stream stream)
        {
            StringBuilder sb = new StringBuilder();
            for (int b = stream.ReadByte(); b >= 0 && b != '\n'; b = stream.ReadByte()) if (b != '\r') sb.Append((char)b);
            return sb.ToString();
        }

        public static int Main(string[] args)
        {
            if (args.Length < 1 || !int.TryParse(args[0], out int port)) { Console.Error.WriteLine("usage: PhotoStorage <port>"); return 1; }
            StorageServer server = new StorageServer(port);
            server.Start();
            string pem = Path.Combine(AppContext.BaseDirectory, "PhotoStorage.pem");
            File.WriteAllText(pem, server.Certificate.ExportCertificatePem());
            Console.WriteLine("PhotoStorage listening on " + server.Address + " (picture-server URL https://" + server.Address + "/; certificate " + pem + ")");
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
