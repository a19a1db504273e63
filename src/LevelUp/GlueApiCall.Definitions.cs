/*
 * Constants for requests to the Glue service, plus a builder for multipart/form-data bodies. The
 * partial GlueApiCall holds the method names, the response-format names and the endpoint paths.
 * MultipartPostData turns a list of PostDataParam fields and files into the bytes of one post
 * body, with each part separated by a fixed boundary.
 */
namespace Talnelia.Revit.LevelUp {
    using System.Collections.Generic;
    using System.IO;
    using System.Text;

    /// <summary>
    /// HTTP methods, response formats and endpoint paths of the Glue service.
    /// </summary>
    public partial class GlueApiCall {
        const string METHOD_GET = "GET";
        /// <summary>
        /// METHOD_GET, METHOD_GET_J and METHOD_GET_X hold the same value, so choosing among them
        /// changes nothing in the request.
        /// </summary>
        const string METHOD_GET_J = "GET";
        const string METHOD_GET_X = "GET";
        const string METHOD_POST_J = "POST";

        const string Accept_Json_Content = "json";
        const string Accept_Xml_Content = "xml";

        const string PATH_FORWARD_SLASH_FS = "/";

        const string accountMemberRead = "account/v1/member/read";
        const string projectList = "project/v1/list";
        const string projectInfoRead = "project/v1/info";
        const string modelUpload = "model/v1/upload";
        const string modelMerge = "model/v1/merge";
        const string modelMetaDataRead = "model/v1/metadata";
        const string modelMoveAndOverWrite = "model/v1/move";
    }

    public static class AutodeskBimGlue {
        public const string CONSTRUCTIN_FOLDER = "Construction";
    }

    /// <summary>
    /// The body of a multipart/form-data post: fields and files, each between boundary lines.
    /// </summary>
    public class MultipartPostData {
        /// <summary>
        /// The request's Content-Type header must announce this same string as boundary=. It must
        /// not occur inside any field value or file data, or the receiver will split the body
        /// there.
        /// </summary>
        public const string boundary = "----LevelUpFormBoundary7MA4YWxkTrZu0gW";

        public List<PostDataParam> Params = new List<PostDataParam>();

        public byte[] GetPostData() {
            Encoding encoding = Encoding.UTF8;
            using(MemoryStream stream = new MemoryStream()) {
                foreach(PostDataParam param in Params) {
                    // Each part opens with "--" plus the boundary and a Content-Disposition
                    // header; file parts also add the filename and an octet-stream Content-Type.
                    string head = "--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + param.Name + "\"";
                    if(param.Type == PostDataParamType.File) {
                        head += "; filename=\"" + param.FileName + "\"\r\nContent-Type: application/octet-stream";
                    }
                    // A blank line ends the part's headers. A field part sends Value as UTF-8 and
                    // a file part sends Data unchanged, so Value must be set for fields and Data
                    // for files.
                    byte[] headBytes = encoding.GetBytes(head + "\r\n\r\n");
                    stream.Write(headBytes, 0, headBytes.Length);
                    byte[] body = param.Type == PostDataParamType.File ? param.Data : encoding.GetBytes(param.Value);
                    stream.Write(body, 0, body.Length);
                    // Every part ends with CRLF, and the closing line adds a trailing "--". For
                    // example, a single field named a with the value 1 gives
                    // "--B\r\nContent-Disposition: form-data; name=\"a\"\r\n\r\n1\r\n--B--\r\n".
                    stream.Write(encoding.GetBytes("\r\n"), 0, 2);
                }
                byte[] tail = encoding.GetBytes("--" + boundary + "--\r\n");
                stream.Write(tail, 0, tail.Length);
                return stream.ToArray();
            }
        }
    }

    public class PostDataParam {
        public string Name;
        public string Value;
        public string FileName;
        public byte[] Data;
        public PostDataParamType Type;

        /// <summary>
        /// This constructor is for plain fields; FileName and Data stay null.
        /// </summary>
        public PostDataParam(string name, string value, PostDataParamType type) {
            Name = name;
            Value = value;
            Type = type;
        }

        /// <summary>
        /// This constructor is for files; Value stays null, so the type must be File for
        /// GetPostData to read Data instead.
        /// </summary>
        public PostDataParam(string name, string fileName, byte[] data, PostDataParamType type) {
            Name = name;
            FileName = fileName;
            Data = data;
            Type = type;
        }
    }
}
