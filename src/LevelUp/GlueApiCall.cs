/*
 * Connects a Revit add-in to a remote model service. Partner credentials live in the registry, and
 * the password is encrypted for the current Windows user. Login posts form data signed with an MD5
 * hash of key, secret and Unix timestamp, and the returned auth token then signs project listing,
 * folder reading, chunked model upload, model move and merge requests. Most calls go through
 * HttpWebRequest helpers that fill a glueResponse with status, body and a verbose header-plus-body
 * text, while merge and metadata reads use RestSharp. The constructor loads the stored
 * credentials, and LoginCall must set the token before any token-signed call is made.
 */
namespace Talnelia.Revit.LevelUp {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Web;
    using System.Windows.Forms;
    using RestSharp;
    using Utility;
    using Autodesk.Revit.DB;

    public partial class GlueApiCall {
        /// <summary>
        /// Set by SetProjectId, or by GetProjectList() to the first listed project's id. The upload
        /// call and DoMergeCall send it as projectId.
        /// </summary>
        string glueProjectID;

        /// <summary>
        /// Holds the last RestSharp response from Merge or GetBIMGlueIdentifierByProjectFileUrn;
        /// each of those calls replaces it.
        /// </summary>
        IRestResponse restResponse = null;

        Timer glueTimer = new Timer();

        List<model_units_and_transformation> model_m_u_t = new List<model_units_and_transformation>();

        /// <summary>
        /// The constructor replaces this with the registry HostUrl value when one is stored.
        /// ExecuteCallGet, ExecuteCallGetJSON and the upload call append endpoint paths to it
        /// directly, so it must end with a slash; only webGluehostUrlToUri adds a missing one.
        /// </summary>
        string webGlueHostUrl = "https://developer.api.autodesk.com/";

        /// <summary>
        /// Both this and apiSecretKey feed ComputeCipherText. ReadRegistryAfterComponentDitialog
        /// assigns them again, so a change here must be matched there.
        /// </summary>
        string apiKey = "apiKey";
        string apiSecretKey = "secretKey";
        string glueCompanyId = "";
        string gluePartnerUserId = "";
        string gluePassword = "";
        /// <summary>
        /// Shared by ExecuteCallGet, ExecuteCallGetJSON and QALoginResponseCallback. The callback
        /// ends whatever request this field holds when it runs, so another call started before an
        /// async response arrives replaces the request the callback will end.
        /// </summary>
        System.Net.HttpWebRequest webRequest = null;
        /// <summary>
        /// Non-null while an async request started by ExecuteCallGet is pending.
        /// QALoginResponseCallback resets it to null, and until then ExecuteCallGet refuses to
        /// start another async request.
        /// </summary>
        IAsyncResult loginAsyncResult = null;
        /// <summary>
        /// An empty token means not logged in for IsLoggedIn. LoginCall returns true at once while
        /// it is non-empty, and ClearThings empties it.
        /// </summary>
        string glueAuthenticationToken = "";
        string glueLoginName = "";
        /// <summary>
        /// Chooses the JSON or XML deserializer in ReadOneProject and GetProjectListOne. Only its
        /// initializer sets it in this class.
        /// </summary>
        string responseContentType = Accept_Json_Content;

        /// <summary>
        /// Constructor
        /// </summary>
        public GlueApiCall() {
            // Loading here means CompanyId, UserId and Password hold the stored values before any
            // login. TryLogin relies on the company id and user id loaded this way.
            ReadRegistryAfterComponentDitialog();
        }
        /// <summary> Saves the login details to the registry so we do not have to keep asking the user
        /// </summary>
        private void ModifyRegistryForGlueApiCall() {
            // Called only after a successful LoginCall, so the stored values are always the ones
            // that last logged in.
            Utility.ModifyRegistry.ModifyRegistry m = new Utility.ModifyRegistry.ModifyRegistry();
            m.Write("CompanyId", glueCompanyId);
            m.Write("UserId", gluePartnerUserId);
            m.Write("Password", glueAuthenticationToken);
            // ReadRegistryAfterComponentDitialog passes the text stored under Password to
            // UnprotectPassword, which expects the Base64 form that ProtectPassword returns.
            m.Write("Password", ProtectPassword(gluePassword));
        }

        /// <summary>Encrypts the password for the current Windows user before it is stored
        /// </summary>
        private static string ProtectPassword(string password) {
            // Null or empty input skips encryption and stores an empty string. UnprotectPassword
            // decodes that to zero bytes and turns it back into an empty password.
            if(string.IsNullOrEmpty(password)) {
                return "";
            }
            byte[] data = System.Text.Encoding.UTF8.GetBytes(password);
            // The CurrentUser scope with no extra entropy means only the same Windows user on the
            // same machine can decrypt the result. Anyone else gets a CryptographicException in
            // UnprotectPassword.
            byte[] protectedData = System.Security.Cryptography.ProtectedData.Protect(
                data, null, System.Security.Cryptography.DataProtectionScope.CurrentUser);
            // Base64 turns the binary blob into text that can be stored as a registry string
            // value.
            return System.Convert.ToBase64String(protectedData);
        }

        /// <summary>Decrypts a stored password; values saved in the earlier plain Base64 form are still read
        /// </summary>
        private static string UnprotectPassword(string storedPassword) {
            // Text that is not valid Base64 throws FormatException here, outside the try block, so
            // the exception reaches ReadRegistryAfterComponentDitialog and the constructor.
            byte[] storedBytes = System.Convert.FromBase64String(storedPassword);
            if(storedBytes.Length == 0) {
                return "";
            }
            // When decryption fails, because the value was saved as plain Base64 of UTF-8 text or
            // by another user, the decoded bytes are read back as UTF-8 text instead.
            try {
                byte[] data = System.Security.Cryptography.ProtectedData.Unprotect(
                    storedBytes, null, System.Security.Cryptography.DataProtectionScope.CurrentUser);
                return System.Text.Encoding.UTF8.GetString(data);
            } catch(System.Security.Cryptography.CryptographicException) {
                return System.Text.Encoding.UTF8.GetString(storedBytes);
            }
        }

        /// <summary>
        /// After this runs, IsLoggedIn is false and TryLogin returns false, because the company id
        /// is empty. ProtectPassword of an empty string returns an empty string, so both Password
        /// writes store empty text.
        /// </summary>
        public void ClearThings() {
            glueAuthenticationToken = "";
            glueCompanyId = "";
            gluePartnerUserId = "";
            gluePassword = "";
            Utility.ModifyRegistry.ModifyRegistry m = new Utility.ModifyRegistry.ModifyRegistry();
            m.Write("CompanyId", glueCompanyId);
            m.Write("UserId", gluePartnerUserId);
            m.Write("Password", "");
            m.Write("Password", ProtectPassword(gluePassword));
        }

        /// <summary>
        /// CompanyId, UserId and Password expose the in-memory values, which come from the
        /// constructor or were set by LoginCall. Password returns the decrypted plain text.
        /// </summary>
        public string CompanyId {
            get {
                return glueCompanyId;
            }
        }
        public string UserId {
            get {
                return gluePartnerUserId;
            }
        }
        public string Password {
            get {
                return gluePassword;
            }
        }
        /// <summary>Read Company Id, PartnerUserId, Glue Password and the service root from Window Registry for the previous Glue Call
        /// </summary>
        private void ReadRegistryAfterComponentDitialog() {
            Utility.ModifyRegistry.ModifyRegistry m = new Utility.ModifyRegistry.ModifyRegistry();
            // The current field value is the default, so a missing HostUrl key keeps the value set
            // in the field initializer.
            webGlueHostUrl = m.Read("HostUrl", webGlueHostUrl);
            glueCompanyId = m.Read("CompanyId", "");
            gluePartnerUserId = m.Read("UserId", "");
            apiKey = "apiKey";

            apiSecretKey = "secretKey";
            // The null default tells an absent key apart from a stored empty one. When the key is
            // absent, gluePassword keeps its empty initial value and UnprotectPassword is not
            // called.
            string encodedPassword = m.Read("Password", null);
            if(encodedPassword != null) {
                gluePassword = UnprotectPassword(encodedPassword);
            }
        }

        /// <summary>Computer the cipherText based on the api key, the api secret and the UNIX timestamp
        /// </summary>
        /// <param name="unixTimeStamp">UNIXtimeStamp</param>
        /// <returns></returns>
        private string ComputeCipherText(string unixTimeStamp) {
            // The parts are joined with no separator, in the order key, secret, timestamp. The
            // server has to rebuild the same string from the same timestamp, which is why callers
            // send that timestamp alongside the signature.
            string igNormalized = apiKey + apiSecretKey + unixTimeStamp;
            return ComputeMD5Hash(igNormalized);
        }
        /// <summary>
        /// This calls ComputeCipherText by providing UNIXtimestamp
        /// </summary>
        /// <returns></returns>
        private string ComputeCipherText() {
            // Uses a fresh timestamp. Callers that also send the timestamp use the string overload
            // instead, so both fields carry the same value.
            string unixTimeStamp = GetUNIXEpochTimestamp().ToString();
            return ComputeCipherText(unixTimeStamp);
        }
        /// <summary>"Gets  UNIX timestamp  (seconds since January 1 1970)
        /// </summary>
        /// <returns></returns>
        public static int GetUNIXEpochTimestamp() {
            // Measured from the UTC epoch so local time zones do not change the value; the cast
            // drops fractional seconds.
            TimeSpan now = DateTime.UtcNow - new DateTime(1970, 1, 1);
            int nowTimestamp = (int)now.TotalSeconds;
            return nowTimestamp;
        }
        /// <summary>
        /// Get the encryption/hashed value of the given string
        /// </summary>
        /// <param name="aString">String</param>
        /// <returns>Hashed value Fo the given string</returns>
        public string ComputeMD5Hash(string aString) {
            // Each of MD5's 16 hash bytes becomes two lowercase hex digits, giving a 32-character
            // string such as the signature field expects.
            System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create();
            byte[] data = System.Text.Encoding.UTF8.GetBytes(aString);
            byte[] hash = md5.ComputeHash(data);
            StringBuilder sBuilder = new StringBuilder();
            for(int i = 0; i < hash.Length; i++) {
                sBuilder.Append(hash[i].ToString("x2"));
            }
            return sBuilder.ToString();
        }
        /// <summary>Handle the error:if web response has an error then it will get the data from 
        /// responsestream
        /// </summary>
        /// <param name="ex">
        /// Exception
        /// ex: The exception object that represents the error that occurred during 
        /// execution of the request. If your status code is not OK, ex may provide an instance of 
        /// WebException with the Response property set to the HttpWebResponse received from the server, 
        /// as well as the Status of the response set accordingly. When your error handling logic is 
        /// specific to known status values, you must filter on both Status and the HttpWebResponse.StatusCode 
        /// value
        /// </param>  
        /// <returns></returns>
        public string handleError(System.Net.WebException ex) {
            // Create a verbose response string and append ex.Message (webException)
            string response = "";
            System.Net.HttpStatusCode wExStatusCode = System.Net.HttpStatusCode.MultipleChoices;
            // Only an HttpWebResponse carries a status code. Transport failures such as a timeout
            // have no response, so the default value stays.
            if(ex.Response as System.Net.HttpWebResponse != null) {
                wExStatusCode = ((System.Net.HttpWebResponse)ex.Response).StatusCode;
            }

            try {
                ex.Response.GetResponseStream();
            } catch(Exception) {

            }

            // The exception message always comes first; the server's body is appended after it
            // only when one can be read.
            response = response + "WebException.Message:" + ex.Message;

            //If Response stream is not empty then add "Response: long string" + 
            //readdata from response stream
            if(ex.Response != null) {
                // A response of unknown length reports ContentLength -1, as a chunked one does,
                // and so adds no body text.
                if(ex.Response.ContentLength > 0) {
                    using(System.IO.Stream stream = ex.Response.GetResponseStream()) {
                        using(System.IO.StreamReader reader = new System.IO.StreamReader(stream)) {
                            response += "\r\n";
                            response += "Response:";
                            response += "\r\n";
                            response += reader.ReadToEnd().Trim();//removes any leading or trailing whitespace from a string.
                        }
                    }

                }
                // Closing releases the connection. handleError is called from every catch block,
                // so callers must not read ex.Response after it returns.
                ex.Response.Close();
            }
            
            return response;
        }
        /// <summary>Get a response 
        /// </summary>
        /// <param name="result">IAsyncResult</param>
        private void QALoginResponseCallback(IAsyncResult result) {
            // Runs on a thread-pool thread once BeginGetResponse completes. Any exception,
            // including the WebException that EndGetResponse throws for an error status, is caught
            // and dropped here.
            try {
                if(result != null) {
                    System.Windows.Forms.MessageBox.Show("Auto Desk login response:");

                    // Clearing this first lets ExecuteCallGet accept a new async request even if
                    // the rest of the callback throws.
                    loginAsyncResult = null;

                    if(webRequest != null) {
                        System.Net.HttpWebResponse webResponseLogin = (System.Net.HttpWebResponse)webRequest.EndGetResponse(result);
                        string webResponseHeaders = GetresponseHeaders(webResponseLogin);
                        string webResponseBody = GetresponseBody(webResponseLogin);

                        string verboseResponse = webResponseHeaders + webResponseBody;

                        glueResponse response = new glueResponse();
                        response.responseBody = webResponseBody;
                        response.statusCode = webResponseLogin.StatusCode;

                        webResponseLogin.Close();
                    }
                }
            } catch(Exception) {
            }
        }
        /// <summary>
        /// Builds the URL as host + endpoint + "?", then adds "&amp;" + parameters when they are
        /// non-empty. A call therefore looks like "endpoint?&amp;companyId=..." or, with empty
        /// parameters, "endpoint?". The synchronous path fills the returned glueResponse. The async
        /// path returns it untouched: statusCode is 0, responseBody is null and verboseResponse is
        /// empty.
        /// </summary>
        private glueResponse ExecuteCallGet(
            string apiEndpoint
            , string parameters
            , string method
            , string postData = ""
            , int rangeStart = 0, int rangeEnd = 0
            , bool async = false
            , int PassBackId = 0) {
            // Exceptions other than WebException propagate past the catch and skip the cursor
            // reset at the end.
            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
            glueResponse myResponse = new glueResponse();
            string myVerboseResponse = "";
            string myUrl = webGlueHostUrl;
            myUrl = myUrl + apiEndpoint + "?";
            if(parameters != "") {
                myUrl = myUrl + "&" + parameters;
            }
            try {
                // Stored in the shared field so QALoginResponseCallback can call EndGetResponse on
                // it.
                webRequest = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(myUrl);
                webRequest.Method = method;
                // Both bounds zero means no Range header; rangeStart 0 with rangeEnd 1023 asks for
                // bytes 0 through 1023. Every caller shown here passes 0 and 0.
                if(rangeStart > 0 || rangeEnd > 0) {
                    webRequest.AddRange(rangeStart, rangeEnd);
                }
                webRequest.UserAgent = "TALNELIA BIM 360 Glue Add in";
                // Only non-GET calls write a body. That body is the postData argument, which
                // callers fill with the form-encoded parameter string rather than a timestamp.
                if(method != METHOD_GET_J && method != METHOD_GET_X) {
                    // The body is written before the Timeout below is set, so that timeout governs
                    // only the wait for the response.
                    WriteResposeParametersToRequestStream(webRequest, postData);
                }
                // now execute web request
                System.Net.HttpWebResponse webResponse = null;
                webRequest.Timeout = 30000;  //  30 seconds
                if(async) {
                    // Only one async request at a time. A second call while one is pending shows a
                    // message and sends nothing, although the request object has already been
                    // created.
                    if(loginAsyncResult != null && !loginAsyncResult.IsCompleted) {
                        MessageBox.Show("Login pending confirmation response");
                    } else {
                        // PassBackId travels as the async state; QALoginResponseCallback does not
                        // read it.
                        loginAsyncResult = webRequest.BeginGetResponse(QALoginResponseCallback, PassBackId);
                    }
                } else {
                    // GetResponse throws WebException for error statuses, so a non-success result
                    // reaches the catch block rather than the lines below.
                    webResponse = (System.Net.HttpWebResponse)webRequest.GetResponse();
                    string webResponseHeaders = GetresponseHeaders(webResponse);
                    string webResponseBody = GetresponseBody(webResponse);
                    myVerboseResponse = webResponseHeaders + webResponseBody;
                    myResponse.responseBody = webResponseBody;
                    myResponse.statusCode = webResponse.StatusCode;
                    webResponse.Close();
                }
            } catch(System.Net.WebException ex) {
                // Without an HttpWebResponse, which is the case for timeouts or name resolution
                // failures, MultipleChoices is reported. Callers test only for OK, so any other
                // value counts as a failure.
                if(ex.Response as System.Net.HttpWebResponse == null) {
                    myResponse.statusCode = System.Net.HttpStatusCode.MultipleChoices;
                } else {
                    myResponse.statusCode = ((System.Net.HttpWebResponse)ex.Response).StatusCode;
                }
                // When GetResponse throws, myVerboseResponse is still empty, so the verbose text
                // is just the error description.
                myVerboseResponse = myVerboseResponse + handleError(ex);
            }
            myResponse.verboseResponse = myVerboseResponse;
            System.Windows.Forms.Cursor.Current = Cursors.Default;
            return myResponse;
        }
        /// <summary>
        /// get properly formatted HOST url
        /// </summary>
        /// <param name="host">
        ///  host: String  ex. "example.bim360.com": url
        /// </param>
        /// <returns>formatted host url</returns>
        ///
        /// formatHostUrl: Ensures that a URI (host) ends with a forward slash   

        private string formatHostUrl(string host) {
            // Null or empty input comes back unchanged; otherwise one slash is added only when the
            // last character is not PATH_FORWARD_SLASH_FS, so "abc" becomes "abc/" and "abc/"
            // stays as it is.
            if(host != null && host.Length > 0) {
                if(host.Substring(host.Length - 1) != PATH_FORWARD_SLASH_FS)
                    host += PATH_FORWARD_SLASH_FS;
            }
            return host;
        }
        /// <summary>
        /// Executes a web request and gets its response
        /// </summary>
        /// <param name="apiEndpoint">api end point</param>
        /// <param name="parameters">parameters</param>
        /// <param name="method">method</param>
        /// <param name="postData">data written to the request stream</param>
        /// <param name="rangeStart">range Start</param>
        /// <param name="rangeEnd">range End</param>
        /// <param name="async">To check for asynchronous call</param>
        /// <returns>Response from web</returns>
        private glueResponse ExecuteCallGetJSON(
             string apiEndpoint
            , string parameters
            , string method
            , string postData = ""
            , int rangeStart = 0, int rangeEnd = 0
            , bool async = false) {
            // Works like ExecuteCallGet, except that its async path neither checks nor records
            // loginAsyncResult and passes no state. The single-pending-request guard therefore
            // does not cover it. Login, project listing and project reading go through this
            // method.
            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
            glueResponse myResponse = new glueResponse();
            string myVerboseResponse = "";
            string myUrl = webGlueHostUrl;

            myUrl = myUrl + apiEndpoint + "?";

            if(parameters != "") {   
                myUrl = myUrl + "&" + parameters;
            }
            try {
                webRequest = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(myUrl);
                webRequest.Method = method;

                if(rangeStart > 0 || rangeEnd > 0) {
                    webRequest.AddRange(rangeStart, rangeEnd);
                }

                webRequest.UserAgent = "TALNELIA BIM 360 Glue Add in";

                if(method != METHOD_GET_J && method != METHOD_GET_X) {
                    WriteResposeParametersToRequestStream(webRequest, postData);
                }

                // now execute web request
                System.Net.HttpWebResponse webResponse = null;
                webRequest.Timeout = 30000;  //  30 seconds
                if(async) {
                    // The returned IAsyncResult is not kept, so this call returns at once with an
                    // empty glueResponse whose statusCode is 0.
                    webRequest.BeginGetResponse(QALoginResponseCallback, null);
                } else {
                    webResponse = (System.Net.HttpWebResponse)webRequest.GetResponse(); // executin request
                    //webResponse parameter from response
                    string webResponseHeaders = GetresponseHeaders(webResponse);
                    string webResponseBody = GetresponseBody(webResponse);

                    myVerboseResponse = webResponseHeaders + webResponseBody;

                    // return response
                    myResponse.responseBody = webResponseBody;
                    myResponse.statusCode = webResponse.StatusCode;
                    webResponse.Close();
                }
            }
            //Exceptions to handle:Exception for failed requests
            catch(System.Net.WebException ex) {
                if(ex.Response as System.Net.HttpWebResponse == null) {
                    myResponse.statusCode = System.Net.HttpStatusCode.MultipleChoices;
                } else {
                    myResponse.statusCode = ((System.Net.HttpWebResponse)ex.Response).StatusCode;
                }
                myVerboseResponse = myVerboseResponse + handleError(ex);
            }
            myResponse.verboseResponse = myVerboseResponse;
            System.Windows.Forms.Cursor.Current = Cursors.Default;
            return myResponse;
        }
        /// <summary>Writes Response Parameters on ReqestStream
        /// </summary>
        /// <param name="webRequest">webRequest</param>
        /// <param name="parameters">parameters</param>
        private void WriteResposeParametersToRequestStream(
                                System.Net.HttpWebRequest webRequest, string parameters) {

            // Request Stream: to Write the new content to send as apart of request that returns a stream
            if(parameters.Length > 0) {
                webRequest.ContentType = "application/x-www-form-urlencoded";
                using(System.IO.Stream stream = webRequest.GetRequestStream()) {
                    // StreamWriter writes UTF-8 without a byte order mark. Disposing it closes the
                    // request stream, which must happen before GetResponse.
                    using(var writer = new System.IO.StreamWriter(stream)) {
                        writer.Write(parameters);
                    }
                }
            }
        }
        /// <summary>Reads the Response headers values into verboseResponse
        /// and returns headers in verboseResponse
        /// </summary>
        private string GetresponseHeaders(System.Net.HttpWebResponse webResponse) {
            // The prefix is METHOD_GET whatever method was used. It produces text like "... server
            // status code:200 (OK", followed by every header with no separator between entries and
            // a trailing line break.
            string verboseResponse = METHOD_GET + " server status code:"
                + ((int)webResponse.StatusCode).ToString() + " (" + webResponse.StatusCode.ToString() + "\r\n";

            foreach(string key in webResponse.Headers.Keys) {
                verboseResponse += string.Format("Response Header: {0} Value: {1}", key, webResponse.Headers[key]);
            }
            verboseResponse += "\r\n";
            return verboseResponse;
        }
        /// <summary>Reads the Response body data into verboseResponse
        /// and returns the body content in verboseResponse
        /// </summary>
        private string GetresponseBody(System.Net.HttpWebResponse webResponse) {
            string verboseResponse = "";
            // Reads the whole body as text in one go. The caller closes the response afterwards,
            // which also ends the stream.
            string webResponseBody = new System.IO.StreamReader(webResponse.GetResponseStream()).ReadToEnd();
            verboseResponse += webResponseBody;

            return verboseResponse;
        }
        public string LoginName {
            get {
                return glueLoginName;
            }
        }
        /// <summary>
        /// Only checks that a token is present; nothing here tests whether the server still accepts
        /// it.
        /// </summary>
        public bool IsLoggedIn {
            get {
                return glueAuthenticationToken.Length > 0;
            }
        }
        /// <summary>Computes the post params (PartnerUserID, password, companyID, apiKey, timestamp, signature)
        /// using UNIX timestamp
        /// </summary>
        /// <returns></returns>
        private string ComputeLoginHttpPostParameters() {
            // One timestamp feeds both the timestamp field and the signature. The result looks
            // like
            // "PartnerUserId=a%40b.com&PartnerUserSecret=...&companyId=...&apiKey=...&timestamp=...&signature=<32
            // hex>&login_name=". UrlEncode turns "@" into "%40" and spaces into "+".
            var unixTimeStamp = GetUNIXEpochTimestamp().ToString();

            var tm_parameters = "";
            tm_parameters = tm_parameters + "PartnerUserId=" + HttpUtility.UrlEncode(gluePartnerUserId);
            tm_parameters = tm_parameters + "&PartnerUserSecret=" + HttpUtility.UrlEncode(gluePassword);
            // UrlEncode: Encodes a URL string.
            tm_parameters = tm_parameters + "&companyId=" + HttpUtility.UrlEncode(glueCompanyId);
            tm_parameters = tm_parameters + "&apiKey=" + HttpUtility.UrlEncode(apiKey);
            tm_parameters = tm_parameters + "&timestamp=" + HttpUtility.UrlEncode(unixTimeStamp);
            tm_parameters = tm_parameters + "&signature=" + HttpUtility.UrlEncode(ComputeCipherText(unixTimeStamp));
            return tm_parameters + "&login_name=";
        }
        /// <summary>
        /// Main Login process
        /// </summary>
        /// <param name="loginName"></param>
        /// <param name="companyId"></param>
        /// <returns></returns>
        public bool TryLogin(ref string loginName, ref string companyId) {
            // Needs a non-empty company id and user id, taken from the registry or an earlier
            // login; the password may be empty. A false return covers both missing settings and a
            // failed login, and the warning text LoginCall fills is not passed on.
            string warning = "";
            if(glueCompanyId != null
                && glueCompanyId.Length > 0
                && gluePartnerUserId != null
                && gluePartnerUserId.Length > 0) {
                //Login Call
                if(LoginCall(glueCompanyId, gluePartnerUserId, gluePassword,
                             apiKey, apiSecretKey, ref glueLoginName, ref warning))
                {
                    //login Succesful
                    loginName = glueLoginName;
                    companyId = glueCompanyId;
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// LoginCall returns true without any network call while a token exists, so ReLogin only
        /// contacts the server once the token has been cleared.
        /// </summary>
        public bool ReLogin() {
            string loginName = "";
            string companyID = "";
            return TryLogin(ref loginName, ref companyID);
        }
        /// <summary>Glue Login Call
        /// </summary>
        /// <param name="companyId">CompanyID</param>
        /// <param name="loginName">Login Name</param>
        /// <param name="password">password</param>
        /// <param name="apiKey">API key</param>
        /// <param name="apiSecret">API secret</param>
        /// <param name="userId">userId(out)</param>
        /// <param name="verbose">Verbose string value (out)</param>
        /// <returns>True:Login Succesful or False:Login unsuccesful</returns>
        public bool LoginCall(string companyId, string loginName, string password, string apiKey, string apiSecret,
                              ref string userId, ref string verbose) {
            // With a token already present, the new arguments are ignored and userId is left
            // unchanged.
            if(glueAuthenticationToken.Length > 0) {
                return true;
            }
            //Gets the details from the user
            glueCompanyId = companyId;
            gluePartnerUserId = loginName;
            gluePassword = password;

            string tm_parameters = ComputeLoginHttpPostParameters();
            //PostCall is doing login in here
            glueResponse response = ExecuteCallGetJSON("authentication/v1/authenticate", "", METHOD_POST_J, tm_parameters, 0, 0, false);
            if(response.statusCode == System.Net.HttpStatusCode.OK) {
                //login certificate is saved in webResponse's responseBody
                if(response.responseBody != "") {
                    //read the JSON string, parse into the object
                    System.Web.Script.Serialization.JavaScriptSerializer jss =
                             new System.Web.Script.Serialization.JavaScriptSerializer();

                    // Malformed JSON makes Deserialize throw; nothing in this method catches it.
                    security_login_response_v1 info = jss.Deserialize<security_login_response_v1>(response.responseBody);

                    // Every later signed call sends this token as authToken.
                    glueAuthenticationToken = info.auth_token; // getting the autho token, used in other api call

                    //Read User Info:is to capture the information
                    user_info_response_v1 uinfo = null;
                    // A failed user-info read does not fail the login; userId just keeps its
                    // incoming value.
                    if(ReadAccountMembers(ref uinfo)) {
                        if(uinfo != null) {
                            userId = uinfo.login_name;
                        }
                    }
                }

                //save to registry files
                ModifyRegistryForGlueApiCall();
                return true;
            } else {
                // verbose is written only on failure; on success the caller's value is left alone.
                verbose = response.verboseResponse;
                return false;
            }
        }
        /// <summary>Reads a member having account with auth token
        /// </summary>
        /// <param name="rv"></param>
        /// <returns></returns>
        private bool ReadAccountMembers(ref user_info_response_v1 rv) {
            // Builds the same fields in the same order as ComputeCipherTextWithToken, so the token
            // must already be set.
            var unixTimeStamp = GetUNIXEpochTimestamp().ToString();

            var tm_parameters = "";
            tm_parameters = tm_parameters + "companyId=" + HttpUtility.UrlEncode(glueCompanyId);
            tm_parameters = tm_parameters + "&apiKey=" + HttpUtility.UrlEncode(apiKey);
            tm_parameters = tm_parameters + "&authToken=" + HttpUtility.UrlEncode(glueAuthenticationToken);
            tm_parameters = tm_parameters + "&timestamp=" + HttpUtility.UrlEncode(unixTimeStamp);
            tm_parameters = tm_parameters + "&signature=" + HttpUtility.UrlEncode(ComputeCipherText(unixTimeStamp));
            tm_parameters += "&login_name=";

            // Accept_Json_Content selects the JSON branch. rv is filled only when the status is OK
            // and the body is non-empty.
            glueResponse response = ReadAccountMemberDisplayProject(tm_parameters, ref rv, Accept_Json_Content, false);

            // OK returns true even when rv stayed null, which is why LoginCall checks uinfo for
            // null.
            if(response.statusCode == System.Net.HttpStatusCode.OK) {
                return true;
            }
            return false;

        }
        /// <summary>Account member information api call
        /// </summary>
        /// <param name="parameters">request parameters</param>
        /// <param name="rv">user_info_response_v1</param>
        /// <param name="responseContentTypeJsonXml">json/xml</param>
        /// <param name="async"></param>
        /// <returns></returns>
        private glueResponse ReadAccountMemberDisplayProject(
                 string parameters
                , ref user_info_response_v1 rv
                , string responseContentTypeJsonXml = "json"
                , bool async = false
                ) {
            // The request is always synchronous and carries its parameters in the query string;
            // the async flag only decides whether the body is parsed. When the content type
            // matches neither constant, rv stays unchanged.
            glueResponse response = ExecuteCallGet(accountMemberRead, parameters, METHOD_GET_J, "", 0, 0, false, 0);

            if(response.statusCode == System.Net.HttpStatusCode.OK && !async) {

                if(response.responseBody != "") {
                    if(responseContentTypeJsonXml == Accept_Json_Content) {
                        System.Web.Script.Serialization.JavaScriptSerializer jss = new System.Web.Script.Serialization.JavaScriptSerializer();
                        rv = jss.Deserialize<user_info_response_v1>(response.responseBody);
                        
                    } else if(responseContentTypeJsonXml == Accept_Xml_Content) {
                        System.Xml.Serialization.XmlSerializer serializer = new
                                                          System.Xml.Serialization.XmlSerializer(typeof(user_info_response_v1));
                        rv = (user_info_response_v1)serializer.Deserialize(new System.IO.StringReader(response.responseBody));
                    }
                }
            }
            return response;
        }
        /// <summary>Computes the common request parameters with the auth token, timestamp and signature
        /// </summary>
        /// <returns></returns>
        private string ComputeCipherTextWithToken() {
            // The shared signed query for token calls. It ends with "&login_name=", so callers
            // append further fields starting with "&", as in "&search_term=". Each call takes a
            // fresh timestamp, so every request is signed on its own.
            string unixTimeStamp = GetUNIXEpochTimestamp().ToString();
            var tm_parameters = "";
            tm_parameters = tm_parameters + "companyId=" + HttpUtility.UrlEncode(glueCompanyId);
            tm_parameters = tm_parameters + "&apiKey=" + HttpUtility.UrlEncode(apiKey);
            tm_parameters = tm_parameters + "&authToken=" + HttpUtility.UrlEncode(glueAuthenticationToken);
            tm_parameters = tm_parameters + "&timestamp=" + HttpUtility.UrlEncode(unixTimeStamp);
            tm_parameters = tm_parameters + "&signature=" + HttpUtility.UrlEncode(ComputeCipherText(unixTimeStamp));
            tm_parameters += "&login_name=";
            return tm_parameters;
        }
        public void SetProjectId(string projectId) {
            glueProjectID = projectId;
        }
        /// <summary>Gets a Project List
        /// </summary>
        /// <returns></returns>
        public bool GetProjectList() {
            // Fetches every page, 20 projects at a time, then keeps the first project's id. It
            // returns true even for an empty list, and in that case glueProjectID is left
            // unchanged.
            System.Collections.Generic.List<project_info_response_v1> projectList = null;
            if(GetProjectList("", 20, out projectList)) {
                if(projectList!= null && projectList.Count > 0) {
                    glueProjectID = projectList[0].project_id;
                }
                return true;
            }
            return false;
        }
        public glue_folder_node[] ReadOneProject(string projectId) {
            // The project id is appended without URL encoding, so it must not contain characters
            // such as "&" or spaces.
            string params1 = ComputeCipherTextWithToken();
            params1 += "&search_term=";
            params1 = params1 + "&projectId=" + projectId;
            glueResponse response = ExecuteCallGetJSON(projectInfoRead, params1,
                                    METHOD_GET_J, "", 0, 0, false);

            if(response.statusCode == System.Net.HttpStatusCode.OK) {
                if(response.responseBody != "") {
                    glue_folder_node[] rv1 = null;
                    if(responseContentType == Accept_Json_Content) {
                        System.Web.Script.Serialization.JavaScriptSerializer jss = 
                                                   new System.Web.Script.Serialization.JavaScriptSerializer();
                        project_info_response_v1 lin = jss.Deserialize<project_info_response_v1>(response.responseBody);
                        if(lin.folder_tree != null) {
                            return lin.folder_tree;
                        }
                    } else {
                        System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(project_info_response_v1));
                        project_info_response_v1 lin = (project_info_response_v1)serializer.Deserialize(new System.IO.StringReader(response.responseBody));
                        if(lin.folder_tree != null) {
                            rv1 = lin.folder_tree;
                        }
                    }
                }
            }
            // Callers get null when the status is not OK, the body is empty or the folder tree is
            // missing.
            return null;
        }
        /// <summary>Gets a List of Projects sort according to the 
        /// parameters(start_record, max_records_per_page 
        /// </summary>
        /// <param name="searchTerm">String</param>
        /// <param name="page_size">number of records/page</param>
        /// <param name="projectList">List of projects(out)</param>
        /// <returns></returns>
        public bool GetProjectList(string searchTerm, int page_size, out System.Collections.Generic.List<project_info_response_v1> projectList) {
            string verbalResponse = "";
            return GetProjectListAll(searchTerm, 1, page_size, out projectList, ref verbalResponse);
        }
        /// <summary>
        ///  Gets all pages of the project list
        /// </summary>
        /// <param name="searchTerm">String</param>
        /// <param name="page">page number</param>
        /// <param name="page_size">number of projects/page</param>
        /// <param name="projectList">List of Project(out)</param>
        /// <param name="verbalResponse">out</param>
        /// <returns></returns>
        public bool GetProjectListAll(string searchTerm, int page, int page_size, out System.Collections.Generic.List<project_info_response_v1> projectList,
                                      ref string verbalResponse) {
            // Paging goes on while the last page came back full. With page_size 20, pages of 20,
            // 20 and 7 stop after three requests and give 47 projects. An exact multiple, such as
            // 40, takes one more request that returns nothing. A failure on a later page also ends
            // paging, and the pages gathered so far are returned with true.
            project_info_response_v1[] projects = null;
            bool rv = GetProjectListOne(searchTerm, page, page_size, out projects, ref verbalResponse);
            if(projects != null) {
                projectList = new System.Collections.Generic.List<project_info_response_v1>(projects);
                int current_page_size = projectList.Count;
                while(page_size == current_page_size) {
                    page++;
                    projects = null;
                    GetProjectListOne(searchTerm, page, page_size, out projects, ref verbalResponse);
                    if(projects != null && projects.Length > 0) {
                        projectList.AddRange(projects);
                        current_page_size = projects.Length;
                    } else {
                        current_page_size = 0;
                    }
                }
                return true;
            } else {
                // Only a null first page gets here, whether from a non-OK status, an empty body or
                // a missing list. projectList must still be assigned because it is an out
                // parameter.
                projectList = null;
                return false;
            }
        }
        /// <summary>Gets one list with given information</summary>
        private bool GetProjectListOne(string searchTerm, int page, int page_size,
            out project_info_response_v1[] projects, ref string verbalResponse) {
            bool rv = false;
            string params1 = ComputeCipherTextWithToken();
            params1 = params1 + "&search_term=" + HttpUtility.UrlEncode(searchTerm);
            // start_record carries the page number as passed in (1, 2, 3...), not a record offset.
            params1 = params1 + "&start_record=" + page.ToString();
            params1 = params1 + "&max_records_per_page=" + page_size.ToString();
            projects = null;
            glueResponse response = ExecuteCallGetJSON(projectList, params1, METHOD_GET_J, "", 0, 0, false);
            if(response.statusCode == System.Net.HttpStatusCode.OK) {
                if(response.responseBody != "") {
                    if(responseContentType == Accept_Json_Content) {
                        System.Web.Script.Serialization.JavaScriptSerializer jss = new System.Web.Script.Serialization.JavaScriptSerializer();
                        project_list_response_v1 lin = jss.Deserialize<project_list_response_v1>(response.responseBody);
                        if(lin.project_list != null) {
                            projects = lin.project_list;
                        }
                    } else if(responseContentType == Accept_Xml_Content) {
                        System.Xml.Serialization.XmlSerializer serializer = new
                                                    System.Xml.Serialization.XmlSerializer(typeof(project_list_response_v1));
                        project_list_response_v1 lin = (project_list_response_v1)serializer.Deserialize(new System.IO.StringReader(response.responseBody));
                        if(lin.project_list != null) {
                            projects = lin.project_list;
                        }
                    }
                }
                // Any OK status returns true, even when the body was empty or held no list,
                // leaving projects null.
                rv = true;
            }
            // Set on every call, so after paging it holds the text of the last page requested.
            verbalResponse = response.verboseResponse;
            return rv;
        }
        private string getFolderIdByFolderName(glue_folder_node[] tree, System.Windows.Forms.TreeNode tv = null) {
            // Returns the object_id of the first top-level node whose type is "folder" and whose
            // name equals AutodeskBimGlue.CONSTRUCTIN_FOLDER. Subfolders are not searched, tv is
            // ignored, no match returns an empty string, and a null tree throws.
            foreach(glue_folder_node folder in tree) {
                if((folder.type == "folder")
                    && folder.name == AutodeskBimGlue.CONSTRUCTIN_FOLDER) {
                    return folder.object_id;
                }
            }
            return "";
        }
        public bool MoveModelCall(string modelId, string destinationFolderId) {
            string paramsData = ComputeCipherTextWithToken();
            // modelId and destinationFolderId are appended without URL encoding, so they must
            // already be safe in form data.
            paramsData = paramsData + "&modelId=" + modelId;
            paramsData = paramsData + "&folderId=" + destinationFolderId;
            // The POST form travels in the postData argument. Success needs an OK status and
            // a non-empty body.
            glueResponse myResponse = ExecuteCallGet(modelMoveAndOverWrite, "", METHOD_POST_J,
                                                    paramsData, 0, 0, false, 0);
            if(myResponse.statusCode == System.Net.HttpStatusCode.OK) {
                if(myResponse.responseBody != "") {
                    return true;
                }
            }
            return false;
        }
        //Gets the file name after the last \\ of the path
        private string convertFileToName(string fullFile) {
            // "C:\a\b.rvt" gives "b.rvt". With no backslash, LastIndexOf returns -1, so the start
            // index is 0 and the whole string comes back; forward slashes are not treated as
            // separators.
            string fileName = fullFile.Substring(fullFile.LastIndexOf('\\') + 1);
            return fileName;
        }
        private void WriteFile(byte[] buf, string fileName) {
            // OpenWrite opens an existing file without truncating it, so writing fewer bytes than
            // the old file held leaves its tail in place.
            System.IO.FileStream fs = System.IO.File.OpenWrite(fileName);
            fs.Write(buf, 0, buf.Length);
            fs.Close();
        }
        public byte[] readFileToBuffer(string aFileName) {
            byte[] Buffer = null;

            try {
                // Any exception, such as a missing file or a sharing violation, is written to the
                // console and yields null. GlueFile treats null as a failed upload.
                System.IO.FileStream File = new System.IO.FileStream(aFileName, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                System.IO.BinaryReader Reader = new System.IO.BinaryReader(File);
                long FileSize = (new System.IO.FileInfo(aFileName)).Length;
                // The length is cast to int, so a file over int.MaxValue bytes gives a negative
                // count, ReadBytes throws, and the catch returns null.
                Buffer = Reader.ReadBytes((int)FileSize);
                File.Close();
                File.Dispose();
                Reader.Close();
            } catch(System.Exception Ex) {
                System.Console.WriteLine("Read Exception:{0}", Ex.ToString());
            }
            return Buffer;
        }
        private glueResponse ExecuteCallPostUploadModelMultiPart(string apiEndpoint, string parameters, byte[] postBuffer,
                                                                 int unuploadedChunkNumberIntParameter , int totalChunks, string folderId) {
            // Unlike the other helpers, no "?" is appended: every field travels in the multipart
            // body. The request is a local variable, so the shared webRequest field and the async
            // callback never see it.
            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
            glueResponse myResponse = new glueResponse();
            string myVerboseResponse = "";
            string myUrl = webGlueHostUrl;
            myUrl = myUrl + apiEndpoint;
            try {
                // ServicePointManager settings apply to the whole process, so every later request
                // from this add-in also skips the 100-continue handshake.
                System.Net.ServicePointManager.Expect100Continue = false;
                System.Net.HttpWebRequest webRequest = null;
                webRequest = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(myUrl);
                webRequest.ContentType = "multipart/form-data; boundary=" + MultipartPostData.boundary;
                webRequest.Method = "POST";
                webRequest.UserAgent = "TALNELIA BIM 360 Glue Add in";
                // 18,000,000 ms is 18,000 seconds, or 5 hours, to allow for slow chunk uploads.
                webRequest.Timeout = 18000000;
                MultipartPostData multipartPostData= new MultipartPostData();
                System.Text.Encoding encoding = System.Text.Encoding.UTF8;
                System.IO.Stream webReponseStream = null;
                string unixTimeStamp = GetUNIXEpochTimestamp().ToString();
                // Field values are URL-encoded even inside the multipart body, so "@" in a value
                // is sent as "%40".
                multipartPostData.Params.Add(new PostDataParam("api_type", System.Web.HttpUtility.UrlEncode(Accept_Json_Content), PostDataParamType.Field));
                multipartPostData.Params.Add(new PostDataParam("companyId", System.Web.HttpUtility.UrlEncode(glueCompanyId), PostDataParamType.Field));
                multipartPostData.Params.Add(new PostDataParam("apiKey", System.Web.HttpUtility.UrlEncode(apiKey), PostDataParamType.Field));
                multipartPostData.Params.Add(new PostDataParam("authToken", System.Web.HttpUtility.UrlEncode(glueAuthenticationToken), PostDataParamType.Field));
                multipartPostData.Params.Add(new PostDataParam("timestamp", System.Web.HttpUtility.UrlEncode(unixTimeStamp), PostDataParamType.Field));
                multipartPostData.Params.Add(new PostDataParam("signature", System.Web.HttpUtility.UrlEncode(ComputeCipherText(unixTimeStamp)), PostDataParamType.Field));
                multipartPostData.Params.Add(new PostDataParam("projectId", System.Web.HttpUtility.UrlEncode(glueProjectID), PostDataParamType.Field));
                multipartPostData.Params.Add(new PostDataParam("folder_id", System.Web.HttpUtility.UrlEncode(folderId), PostDataParamType.Field));
                multipartPostData.Params.Add(new PostDataParam("start_record", "0", PostDataParamType.Field));
                // For the second of three chunks, max_records_per_page carries 2 (the one-based
                // chunk number) and unuploaded_chunk_number carries 3 (the total).
                multipartPostData.Params.Add(new PostDataParam("max_records_per_page", unuploadedChunkNumberIntParameter.ToString(), PostDataParamType.Field));
                multipartPostData.Params.Add(new PostDataParam("unuploaded_chunk_number", totalChunks.ToString(), PostDataParamType.Field));
                // The file part uses the parameters argument as its name, which is the file name
                // in GlueFile, and the current chunk's bytes as its content.
                multipartPostData.Params.Add(new PostDataParam("file", parameters, postBuffer, PostDataParamType.File));
                byte[] byteArrayMultipartPostData = multipartPostData.GetPostData();
                // The whole multipart body is built in memory first, so its exact length can be
                // set before GetRequestStream. HttpWebRequest rejects a body whose size differs
                // from ContentLength.
                webRequest.ContentLength = byteArrayMultipartPostData.Length;
                webReponseStream = webRequest.GetRequestStream();
                webReponseStream.Write(byteArrayMultipartPostData, 0, byteArrayMultipartPostData.Length);
                webReponseStream.Close();

                System.Net.HttpWebResponse webResponse = (System.Net.HttpWebResponse)webRequest.GetResponse();

                string reponseHeaders = GetresponseHeaders(webResponse);
                string reponseBody = GetresponseBody(webResponse);
                myVerboseResponse = reponseHeaders + reponseBody;

                myResponse.responseBody = reponseBody;
                myResponse.statusCode = webResponse.StatusCode;
                webResponse.Close();

            } catch(System.Net.WebException ex) {
                if(ex.Response as System.Net.HttpWebResponse == null) {
                    myResponse.statusCode = System.Net.HttpStatusCode.MultipleChoices;
                } else {
                    myResponse.statusCode = ((System.Net.HttpWebResponse)ex.Response).StatusCode;
                }
                myVerboseResponse = myVerboseResponse + handleError(ex);
            }
            myResponse.verboseResponse = myVerboseResponse;
            System.Windows.Forms.Cursor.Current = Cursors.Default;
            return myResponse;
        }

        /// <summary>
        /// Reads the whole file, then posts it in 2,000,000-byte chunks numbered from 1. Only the
        /// OK response to the last chunk is parsed for the model and version ids. A failed chunk
        /// shows a message and sets the result to false, but the loop goes on and sends the later
        /// chunks.
        /// </summary>
        public bool GlueFile(string fileFolder, string fileNameOnly, string folderIdBim360Glue, out string modelId, out string modelVersionId) {
            bool rv = true;
            int chunkSize = 2000000;   //2MB chunk size
            // The name is joined to fileFolder whether or not the folder ends with a separator.
            string pathFile = System.IO.Path.Combine(fileFolder, fileNameOnly);
            // Returns null if the file cannot be read, and the upload then fails.
            byte[] byteArrayData = readFileToBuffer(pathFile);
            // The size is read again from disk, so the file must not change between this line and
            // the read above.
            long fileSize = (new System.IO.FileInfo(pathFile)).Length;
            glueResponse response = null;
            long chunkStartIndex = 0;
            long bytesSent = 0;
            int unuploadedChunkNumberIntParameter = 1;
            // The count is rounded up, as the loop sends it: 5,000,000 bytes give 3 chunks
            // (2,000,000 + 2,000,000 + 1,000,000), 2,000,000 bytes give 1.
            int totalChunks = (int)((fileSize + chunkSize - 1) / chunkSize);
            // Only a zero-length file reaches 0 here. The loop below then never runs, so nothing
            // is sent, the method returns true and both ids stay empty.
            if(totalChunks == 0) {  // file is smaller than chunk size
                totalChunks = 1;
            }
            byte[] byteArrayChunk = null;
            modelId = "";
            modelVersionId = "";
            // The ids are set to empty strings before this return, because out parameters must be
            // assigned on every path.
            if(byteArrayData == null) {
                return false;
            }
            for(int i = 0; i < fileSize; i += chunkSize) {
                long chunkLength;
                long fileSizeRemaining = fileSize - bytesSent;
                if(fileSizeRemaining > chunkSize) {
                    chunkLength = chunkSize;
                } else {
                    chunkLength = fileSizeRemaining;
                }
                // For 5,000,000 bytes, the first buffer is reused for the second 2,000,000-byte
                // chunk and replaced only for the final 1,000,000-byte chunk, whose length
                // differs.
                if(byteArrayChunk == null)
                    byteArrayChunk = new byte[chunkLength];
                else {
                    if(byteArrayChunk.Length != chunkLength) {
                        byteArrayChunk = new byte[chunkLength];
                    }
                }
                // The offsets are cast to int, which matches the int loop counter and the
                // int-sized buffer from readFileToBuffer.
                Buffer.BlockCopy(byteArrayData, (int)chunkStartIndex, byteArrayChunk, 0, (int)chunkLength);
                response = ExecuteCallPostUploadModelMultiPart(modelUpload, fileNameOnly,
                                                               byteArrayChunk,
                                                               unuploadedChunkNumberIntParameter, totalChunks, folderIdBim360Glue);
                if(response.statusCode == System.Net.HttpStatusCode.OK) {
                    // Only the last chunk's response carries the ids. If its body is not valid
                    // JSON, Deserialize throws out of GlueFile.
                    if(unuploadedChunkNumberIntParameter == totalChunks) {
                        //File uploadsuccessful
                        System.Web.Script.Serialization.JavaScriptSerializer jss = 
                                              new System.Web.Script.Serialization.JavaScriptSerializer();
                        model_upload_response_v1 uploadResponse = jss.Deserialize<model_upload_response_v1>(response.responseBody);
                        modelId = uploadResponse.model_id;
                        modelVersionId = uploadResponse.model_version_id;
                    }
                } else {
                    //Upload Failure

                    rv = false;
                    // When an earlier chunk fails but the last succeeds, the ids are still filled
                    // in while the method returns false.
                    MessageBox.Show(
                             "Ajoin Links BIM- Glue --- Upload model failure\nBIM-360-Glue Uload Model Response Status Codes \n\n" 
                                      + response.verboseResponse
                                      , "Announce"
                                      , MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                chunkStartIndex += chunkLength;
                bytesSent += chunkLength;
                unuploadedChunkNumberIntParameter++;
            }//for loop

            return rv;
        }
        private void set_basic_model_unit_and_transformation_info(ref model_units_and_transformation u_t,
                                                                  Autodesk.Revit.DB.ExportUnit revitUnit,
                                                                  double uniformDoubleValue = 0) {
            // Sets the same defaults for every model: rotation (0,0,0), scale (1,1,1), "4x4"
            // transform types and an empty Media, which callers then fill. Only the Z translation
            // varies.
            u_t.Media = "";
            u_t.Transform = new model_transformation_info();
            u_t.Transform.Rotation = new double[3];
            u_t.Transform.Rotation[0] = 0;
            u_t.Transform.Rotation[1] = 0;
            u_t.Transform.Rotation[2] = 0;

            u_t.Transform.Scale = new double[3];
            u_t.Transform.Scale[0] = 1;
            u_t.Transform.Scale[1] = 1;
            u_t.Transform.Scale[2] = 1;
            // array is a vector to indicate the the geometric scaling

            u_t.Transform.Translation = new double[3];
            u_t.Transform.Translation[0] = 0;
            u_t.Transform.Translation[1] = 0;

            // Z is the elevation of the model
            u_t.Transform.Translation[2] = Autodesk.Revit.DB.UnitUtils.ConvertFromInternalUnits(uniformDoubleValue,
                                           ClassUtility.ToDisplayUnitType(revitUnit));
            u_t.Transform.Type = "4x4";     // a matrix
            u_t.Transform.Version = 0;
            u_t.Type = "4x4";
            // ExportUnit.Foot is sent as "Centimeters"; every other unit is sent as its enum name,
            // so Millimeter becomes "Millimeter".
            if(revitUnit == Autodesk.Revit.DB.ExportUnit.Foot) {
                u_t.Units = "Centimeters";
            } else {
                u_t.Units = revitUnit.ToString();
            }
            u_t.Version = 1;
        }

        private void WriteGlueApiRequestHeaders(ref RestRequest webRequest) {

            // Despite the name, these become RestSharp GetOrPost parameters, so they go into the
            // form body of a POST or the query of a GET. One timestamp feeds both the timestamp
            // and the signature so the server can recompute the hash.
            var unixTimeStamp = GetUNIXEpochTimestamp().ToString();

            var cipherText = ComputeCipherText(unixTimeStamp);

            webRequest.AddParameter("companyId", glueCompanyId);
            webRequest.AddParameter("apiKey", apiKey);
            webRequest.AddParameter("timestamp", unixTimeStamp);
            webRequest.AddParameter("signature", cipherText);
            webRequest.AddParameter("authToken", glueAuthenticationToken);
        }

        public bool Merge(string projectId, string mergedModelName,
                         string modelTransformations, out string errorMessage) {
            // A new client is built on each call from the current webGlueHostUrl; modelMerge is
            // appended to it as the resource path.
            RestClient myapi = new RestClient(webGlueHostUrl);

            RestRequest myrequest = new RestRequest();      //myrequest -- RestRequest Class
            myrequest.Resource = modelMerge;
            myrequest.Method = Method.POST;                  //Field: Enumeration -- Method (POST method)

            WriteGlueApiRequestHeaders(ref myrequest);

            //Parameters: projectId,modelName, and modelTransformations
            myrequest.AddParameter("projectId", projectId);
            myrequest.AddParameter("modelName", mergedModelName);

            myrequest.AddParameter("modelTransformations",
                                   modelTransformations);

            // RestSharp's Execute does not throw for HTTP errors. A transport failure shows up as
            // StatusCode 0, which fails the OK test below.
            IRestResponse webResponse = myapi.Execute(myrequest);
            this.restResponse = webResponse;

            // The response content is returned on both success and failure; on success DoMergeCall
            // parses it as JSON.
            errorMessage = webResponse.Content;
            return webResponse.StatusCode == System.Net.HttpStatusCode.OK;
        }
        public bool DoMergeCall(string modelName,// Summary: the resulting model after having merged two models (3d + 2d).
                 string view2dModelVersionId, string view3dModelVersionId,
                 Autodesk.Revit.DB.ExportUnit unit2D, double viewElevation, out string response,
                 ref string modelId) {
            // The merge goes into glueProjectID, so SetProjectId or GetProjectList() must run
            // first. The 2D model takes unit2D and the view elevation, while the 3D model always
            // uses Foot and no offset.
            string param = modelTransformationsJson(view2dModelVersionId, view3dModelVersionId, unit2D, viewElevation);
            response = "";
            if(param != null) {
                if(Merge(glueProjectID, modelName, param, out response)) {

                    System.Web.Script.Serialization.JavaScriptSerializer jss = 
                                        new System.Web.Script.Serialization.JavaScriptSerializer();
                    // A body that is not valid JSON throws here. On a failed merge, modelId keeps
                    // its incoming value.
                    ModelBaiscResponse rv = jss.Deserialize<ModelBaiscResponse>(response);
                    modelId = rv.model_id;
                    return true;
                }
            }
            return false;
        }
        /// <summary>to set unit and transformation information by json format and return it to "modelTransformationsJson" 
        /// 
        /// </summary>
        /// <param name="view2dModelId"></param>
        /// <param name="view3dModelId"></param>
        /// <param name="unit2D"></param>
        /// <returns></returns>
        private string modelTransformationsJson_(string view2dModelId, string view3dModelId, Autodesk.Revit.DB.ExportUnit unit2D) {

            // Each model id is resolved to its version id through a metadata read. A failed lookup
            // returns null, which becomes that entry's Media value.
            string view2dModelVersionId = GetBIMGlueIdentifierByProjectFileUrn(view2dModelId);
            string view3dModelVersionId = GetBIMGlueIdentifierByProjectFileUrn(view3dModelId);

            return modelTransformationsJson(
                                             view2dModelVersionId, view3dModelVersionId,
                                             unit2D, 0);
        }
        /// <summary>Builds the model transformations json for the merge call
        /// </summary>
        /// <param name="view2dModelVersionId"></param>
        /// <param name="view3dModelVersionId"></param>
        /// <param name="unit2D"></param>
        /// <param name="viewElevation"></param>
        /// <returns></returns>
        private string modelTransformationsJson(string view2dModelVersionId,
                                          string view3dModelVersionId,
                                          Autodesk.Revit.DB.ExportUnit unit2D, double viewElevation = 0) {
            // Serializes a two-element JSON array in a fixed order: the 2D model first with unit2D
            // and viewElevation, then the 3D model with Foot and zero elevation.
            System.Collections.Generic.List<model_units_and_transformation> lst = new
                                           System.Collections.Generic.List<model_units_and_transformation>();
            model_units_and_transformation u_t1 = new model_units_and_transformation();
            set_basic_model_unit_and_transformation_info(ref u_t1, unit2D, viewElevation);
            u_t1.Media = view2dModelVersionId;

            lst.Add(u_t1);
            model_units_and_transformation u_t2 = new model_units_and_transformation();
            set_basic_model_unit_and_transformation_info(ref u_t2, Autodesk.Revit.DB.ExportUnit.Foot);

            u_t2.Media = view3dModelVersionId;

            lst.Add(u_t2);

            System.Web.Script.Serialization.JavaScriptSerializer jss = new System.Web.Script.Serialization.JavaScriptSerializer();
            return jss.Serialize(lst);
        }
        System.Uri webGluehostUrlToUri() {
            // Adds a missing slash to the field itself, so the string-based calls see it too from
            // then on. An empty host makes Substring throw ArgumentOutOfRangeException.
            if(webGlueHostUrl.Substring(webGlueHostUrl.Length - 1) != "/") {
                webGlueHostUrl += "/";
            }

            return new Uri(webGlueHostUrl);
        }
        string GetBIMGlueIdentifierByProjectFileUrn(string fileUrn) {

            // A signed GET for one model's metadata, with the same auth fields as
            // WriteGlueApiRequestHeaders plus modelId.
            RestClient webapi = new RestClient();

            webapi.BaseUrl = webGluehostUrlToUri();//converts into Uri

            RestRequest webRequest = new RestRequest();

            webRequest.Resource = modelMetaDataRead;

            webRequest.Method = Method.GET;

            webRequest.AddParameter("companyId", glueCompanyId);
            webRequest.AddParameter("apiKey", apiKey);

            var unixTimeStamp = GetUNIXEpochTimestamp().ToString();

            webRequest.AddParameter("timestamp", unixTimeStamp);

            var cipherText = ComputeCipherText(unixTimeStamp);

            webRequest.AddParameter("signature", cipherText);

            webRequest.AddParameter("authToken", glueAuthenticationToken);

            webRequest.AddParameter("modelId", fileUrn);

            IRestResponse webResponse = webapi.Execute(webRequest);

            this.restResponse = webResponse;

            // Any non-OK status, including 0 for a transport failure, returns null instead of a
            // version id.
            if(webResponse.StatusCode != System.Net.HttpStatusCode.OK) {
                return null;
            }
            System.Web.Script.Serialization.JavaScriptSerializer jss = new System.Web.Script.Serialization.JavaScriptSerializer();

            ModelInfo info = jss.Deserialize<ModelInfo>(webResponse.Content);

            return info.model_version_id;
        }

        /// <summary>
        /// Holds what the HttpWebRequest helpers return. statusCode keeps its default of 0 and
        /// responseBody stays null when a helper takes its async path.
        /// </summary>
        public class glueResponse {
            public System.Net.HttpStatusCode statusCode { get; set; }
            public string verboseResponse { get; set; }
            public string responseBody { get; set; }
        }
    }
}
