// Stand-in for the Glue collaboration service (not its real code): a small HTTP server on
// 127.0.0.1 that signs users in, lists projects and their folder trees, takes model uploads in
// chunks, merges model versions and moves models, as the LevelUp add-in calls it.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Web;
using System.Web.Script.Serialization;

namespace GlueService
{
    public class GlueServer : IDisposable
    {
        private class User { public string Company, Login, Password, LoginName; }

        private class Project { public string Id, Company, Name, Created; public List<Node> Tree = new List<Node>(); }

        /// <summary>A folder, an uploaded model or a merged model.</summary>
        public class Node
        {
            public string Id = NewId(), Name, Type, VersionId = NewId();
            public List<Node> Contents = new List<Node>();
            public byte[] Content;
            public string Transformations;
        }

        private class PartialUpload { public int NextChunk = 1; public MemoryStream Data = new MemoryStream(); }

        private readonly Dictionary<string, string> _apiKeys = new Dictionary<string, string>();
        private readonly List<User> _users = new List<User>();
        private readonly List<Project> _projects = new List<Project>();
        private readonly Dictionary<string, User> _tokens = new Dictionary<string, User>();
        private readonly Dictionary<string, PartialUpload> _uploads = new Dictionary<string, PartialUpload>();
        private readonly JavaScriptSerializer _json = new JavaScriptSerializer { MaxJsonLength = int.MaxValue };
        private HttpListener _listener;

        /// <summary>Reads the seed data (see glue-data.txt for its format).</summary>
        public GlueServer(string dataFile)
        {
            foreach (string line in File.ReadAllLines(dataFile).Select(l => l.Trim()).Where(l => l.Length > 0 && !l.StartsWith("#")))
            {
                string[] f = line.Split('|');
                switch (f[0])
                {
                    case "api": _apiKeys[f[1]] = f[2]; break;
                    case "user": _users.Add(new User { Company = f[1], Login = f[2], Password = f[3], LoginName = f[4] }); break;
                    case "project": _projects.Add(new Project { Id = NewId(), Company = f[1], Name = f[2], Created = f[3] }); break;
                    case "folder":
                        List<Node> level = _projects.Single(p => p.Name == f[1]).Tree;
                        foreach (string name in f[2].Split('/'))
                        {
                            Node folder = level.FirstOrDefault(n => n.Name == name);
                            if (folder == null) level.Add(folder = new Node { Name = name, Type = "folder" });
                            level = folder.Contents;
                        }
                        break;
                    default: throw new InvalidDataException("Unknown data line: " + line);
                }
            }
        }

        /// <summary>Starts listening on 127.0.0.1 (a free port when 0) and returns the service root.</summary>
        public string Start(int port = 0)
        {
            if (port == 0)
            {
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            string root = "http://127.0.0.1:" + port + "/";
            _listener = new HttpListener();
            _listener.Prefixes.Add(root);
            _listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
            return root;
        }

        public void Dispose() => _listener?.Close();

        /// <summary>The models of a project's folder, found by the folder's path.</summary>
        public IList<Node> FolderContents(string projectName, string folderPath)
        {
            List<Node> level = _projects.Single(p => p.Name == projectName).Tree;
            foreach (string name in folderPath.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
                level = level.Single(n => n.Name == name && n.Type == "folder").Contents;
            return level;
        }

        private void Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try { context = _listener.GetContext(); }
                catch (Exception) { return; }
                int status;
                object body;
                try
                {
                    lock (_projects) status = Handle(context.Request, out body);
                }
                catch (Exception ex)
                {
                    status = 400;
                    body = ex.Message;
                }
                byte[] bytes = Encoding.UTF8.GetBytes(body as string ?? _json.Serialize(body));
                context.Response.StatusCode = status;
                context.Response.ContentType = body is string ? "text/plain" : "application/json";
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        private int Handle(HttpListenerRequest request, out object body)
        {
            Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();
            NameValueCollection form = Fields(request, files);
            string path = request.Url.AbsolutePath.Trim('/');

            if (!_apiKeys.TryGetValue(form["apiKey"] ?? "", out string secret) || form["signature"] != Md5(form["apiKey"] + secret + form["timestamp"]))
                return Fail(401, "Bad api key or signature.", out body);

            if (path == "authentication/v1/authenticate")
            {
                User user = _users.FirstOrDefault(u => u.Company == form["companyId"] && u.Login == form["PartnerUserId"] && u.Password == form["PartnerUserSecret"]);
                if (user == null) return Fail(401, "Unknown company, login or password.", out body);
                string token = NewId();
                _tokens[token] = user;
                body = new { auth_token = token };
                return 200;
            }

            if (!_tokens.TryGetValue(form["authToken"] ?? "", out User signedIn) || signedIn.Company != form["companyId"])
                return Fail(401, "Not signed in.", out body);
            List<Project> projects = _projects.Where(p => p.Company == signedIn.Company).ToList();
            Project project = projects.FirstOrDefault(p => p.Id == form["projectId"]);

            switch (path)
            {
                case "account/v1/member/read":
                    body = new { login_name = signedIn.LoginName };
                    return 200;
                case "project/v1/list":
                    int page = int.Parse(form["start_record"]), size = int.Parse(form["max_records_per_page"]);
                    body = new
                    {
                        project_list = projects.Where(p => p.Name.IndexOf(form["search_term"] ?? "", StringComparison.OrdinalIgnoreCase) >= 0)
                            .Skip((page - 1) * size).Take(size).Select(p => new { project_id = p.Id, project_name = p.Name, created_date = p.Created }).ToArray()
                    };
                    return 200;
                case "project/v1/info":
                    if (project == null) return Fail(404, "Unknown project.", out body);
                    body = new { project_id = project.Id, project_name = project.Name, created_date = project.Created, folder_tree = project.Tree.Select(Describe).ToArray() };
                    return 200;
                case "model/v1/upload":
                    return Upload(form, files["file"], project, signedIn, out body);
                case "model/v1/merge":
                    return Merge(form, project, out body);
                case "model/v1/metadata":
                    Node model = projects.SelectMany(p => All(p.Tree)).FirstOrDefault(n => n.Id == form["modelId"] && n.Type != "folder");
                    if (model == null) return Fail(404, "Unknown model.", out body);
                    body = new { model_id = model.Id, model_version_id = model.VersionId };
                    return 200;
                case "model/v1/move":
                    return Move(form, projects, out body);
                default:
                    return Fail(404, "No such call: " + path, out body);
            }
        }

        /// <summary>
        /// A chunk of a model: max_records_per_page is its number, unuploaded_chunk_number the
        /// count; the last one puts the model into the folder.
        /// </summary>
        private int Upload(NameValueCollection form, byte[] chunk, Project project, User user, out object body)
        {
            Node folder = project == null ? null : All(project.Tree).FirstOrDefault(n => n.Id == form["folder_id"] && n.Type == "folder");
            if (folder == null) return Fail(404, "Unknown project or folder.", out body);
            int number = int.Parse(form["max_records_per_page"]), total = int.Parse(form["unuploaded_chunk_number"]);
            string key = form["authToken"] + "|" + folder.Id + "|" + form["file_name"];
            if (!_uploads.TryGetValue(key, out PartialUpload upload)) _uploads[key] = upload = new PartialUpload();
            if (number != upload.NextChunk) return Fail(400, "Chunk " + number + " came before chunk " + upload.NextChunk + ".", out body);
            upload.Data.Write(chunk, 0, chunk.Length);
            upload.NextChunk++;
            if (number < total)
            {
                body = new { upload_complete = 0 };
                return 200;
            }
            _uploads.Remove(key);
            Node model = new Node { Name = form["file_name"], Type = "file", Content = upload.Data.ToArray() };
            folder.Contents.Add(model);
            body = new { model_id = model.Id, model_version_id = model.VersionId, upload_complete = 1, upload_total_size = model.Content.Length };
            return 200;
        }

        /// <summary>Makes a merged model of the model versions named in the transformations.</summary>
        private int Merge(NameValueCollection form, Project project, out object body)
        {
            if (project == null) return Fail(404, "Unknown project.", out body);
            List<Dictionary<string, object>> parts = _json.Deserialize<List<Dictionary<string, object>>>(form["modelTransformations"]);
            foreach (Dictionary<string, object> part in parts)
            {
                if (!All(project.Tree).Any(n => n.Type == "file" && n.VersionId == part["Media"] as string))
                    return Fail(400, "Unknown model version " + part["Media"] + ".", out body);
            }
            Node merged = new Node { Name = form["modelName"], Type = "merged", Transformations = form["modelTransformations"] };
            project.Tree.Add(merged);
            body = new { model_id = merged.Id, model_version_id = merged.VersionId };
            return 200;
        }

        private int Move(NameValueCollection form, List<Project> projects, out object body)
        {
            foreach (Project project in projects)
            {
                Node folder = All(project.Tree).FirstOrDefault(n => n.Id == form["folderId"] && n.Type == "folder");
                List<Node> from = new[] { project.Tree }.Concat(All(project.Tree).Select(n => n.Contents)).FirstOrDefault(l => l.Any(n => n.Id == form["modelId"] && n.Type != "folder"));
                if (folder == null || from == null) continue;
                Node model = from.Single(n => n.Id == form["modelId"]);
                from.Remove(model);
                folder.Contents.Add(model);
                body = new { model_id = model.Id, folder_id = folder.Id };
                return 200;
            }
            return Fail(404, "Unknown model or folder.", out body);
        }

        private static int Fail(int status, string message, out object body)
        {
            body = message;
            return status;
        }

        private static IEnumerable<Node> All(IEnumerable<Node> nodes) => nodes.SelectMany(n => new[] { n }.Concat(All(n.Contents)));

        private static Dictionary<string, object> Describe(Node node)
        {
            Dictionary<string, object> d = new Dictionary<string, object> { { "object_id", node.Id }, { "name", node.Name }, { "type", node.Type }, { "version_id", node.VersionId }, { "version", 1 } };
            if (node.Type == "folder") d["folder_contents"] = node.Contents.Select(Describe).ToArray();
            return d;
        }

        /// <summary>The query and, for posts, the form fields; a multipart file goes into files.</summary>
        private static NameValueCollection Fields(HttpListenerRequest request, Dictionary<string, byte[]> files)
        {
            NameValueCollection fields = HttpUtility.ParseQueryString(request.Url.Query);
            if (!request.HasEntityBody) return fields;
            byte[] body;
            using (MemoryStream buffer = new MemoryStream())
            {
                request.InputStream.CopyTo(buffer);
                body = buffer.ToArray();
            }
            string type = request.ContentType ?? "";
            if (!type.StartsWith("multipart/form-data"))
            {
                fields.Add(HttpUtility.ParseQueryString(Encoding.UTF8.GetString(body)));
                return fields;
            }
            byte[] boundary = Encoding.ASCII.GetBytes("\r\n--" + type.Substring(type.IndexOf("boundary=") + 9));
            byte[] headEnd = Encoding.ASCII.GetBytes("\r\n\r\n");
            // Every part sits between "\r\n--boundary" marks; a leading "\r\n" lets the first one match too.
            byte[] data = Encoding.ASCII.GetBytes("\r\n").Concat(body).ToArray();
            for (int start = IndexOf(data, boundary, 0); ; )
            {
                int partStart = start + boundary.Length + 2, next = IndexOf(data, boundary, partStart);
                if (next < 0) break;
                int contentStart = IndexOf(data, headEnd, partStart) + headEnd.Length;
                string head = Encoding.UTF8.GetString(data, partStart, contentStart - partStart);
                string name = Between(head, "name=\"");
                byte[] content = data.Skip(contentStart).Take(next - contentStart).ToArray();
                if (head.Contains("filename=\""))
                {
                    files[name] = content;
                    fields["file_name"] = Between(head, "filename=\"");
                }
                else
                {
                    fields[name] = HttpUtility.UrlDecode(Encoding.UTF8.GetString(content));
                }
                start = next;
            }
            return fields;
        }

        private static string Between(string text, string opening)
        {
            int start = text.IndexOf(opening) + opening.Length;
            return text.Substring(start, text.IndexOf('"', start) - start);
        }

        private static int IndexOf(byte[] data, byte[] pattern, int from)
        {
            for (int i = from; i <= data.Length - pattern.Length; i++)
            {
                int j = 0;
                while (j < pattern.Length && data[i + j] == pattern[j]) j++;
                if (j == pattern.Length) return i;
            }
            return -1;
        }

        private static string Md5(string text)
            => string.Concat(MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(text)).Select(b => b.ToString("x2")));

        private static string NewId() => Guid.NewGuid().ToString("N");
    }

    public static class Program
    {
        /// <summary>Arguments: the data file and the port; serves until Enter is pressed.</summary>
        public static void Main(string[] args)
        {
            using (GlueServer server = new GlueServer(args.Length > 0 ? args[0] : "glue-data.txt"))
            {
                Console.WriteLine("Glue service stand-in at " + server.Start(args.Length > 1 ? int.Parse(args[1]) : 8765));
                Console.ReadLine();
            }
        }
    }
}
