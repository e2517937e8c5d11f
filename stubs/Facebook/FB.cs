// Stand-in for the Facebook SDK (Facebook.Unity): FB keeps a local user and a small in-memory graph
// (the user's profile, scores, pictures and uploaded photos); not the real SDK. Calls answer at once;
// without a network (Application.internetReachability) login and Graph calls fail with an error.
namespace Facebook.Unity
{
    using System.Collections.Generic;
    using LitJson;
    using UnityEngine;

    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn
        {
            get
            {
                return AccessToken.CurrentAccessToken != null;
            }
        }

        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            // No Facebook overlay is ever shown over the game, so onHideUnity is never called.
            IsInitialized = true;
            if (onInitComplete != null)
            {
                onInitComplete();
            }
        }

        public static void ActivateApp()
        {
            // App events are not sent anywhere.
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            LogIn(permissions, callback);
        }

        public static void LogInWithPublishPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            LogIn(permissions, callback);
        }

        public static void LogOut()
        {
            AccessToken.CurrentAccessToken = null;
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
        {
            GraphResult result = Graph.Request(query, method, formData, null);
            if (callback != null)
            {
                callback(result);
            }
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, WWWForm formData)
        {
            GraphResult result = Graph.Request(query, method, null, formData);
            if (callback != null)
            {
                callback(result);
            }
        }

        /// <summary>Engine.Reset: a fresh graph, logged out and not initialised.</summary>
        internal static void ResetStatics()
        {
            Graph.Reset();
        }

        /// <summary>
        /// Every permission asked for is granted at once, with no dialog, whereas the SDK shows a
        /// login dialog in which the user may decline permissions or cancel.
        /// </summary>
        private static void LogIn(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                if (callback != null)
                {
                    callback(new LoginResult(Graph.Error(Graph.NoNetworkMessage).ResultDictionary, Graph.NoNetworkMessage, AccessToken.CurrentAccessToken));
                }
                return;
            }
            // Granted permissions add up while the same login lasts.
            List<string> granted = new List<string>();
            if (AccessToken.CurrentAccessToken != null)
            {
                granted.AddRange(AccessToken.CurrentAccessToken.Permissions);
            }
            if (permissions != null)
            {
                foreach (string permission in permissions)
                {
                    if (!granted.Contains(permission))
                    {
                        granted.Add(permission);
                    }
                }
            }
            Graph.AddUser(Graph.MyId, Graph.MyName);
            AccessToken.CurrentAccessToken = new AccessToken(Graph.MyId, granted);

            Dictionary<string, object> data = new Dictionary<string, object>();
            data["user_id"] = Graph.MyId;
            data["granted_permissions"] = new List<object>(granted);
            if (callback != null)
            {
                callback(new LoginResult(data, null, AccessToken.CurrentAccessToken));
            }
        }

        /// <summary>
        /// The in-memory graph behind FB.API. The local user is MyId / MyName; other users and their
        /// scores enter only through AddUser.
        /// </summary>
        public static class Graph
        {
            public static string MyId = "1";

            public static string MyName = "Player";

            /// <summary>
            /// Forms posted to me/photos, in order.
            /// </summary>
            public static readonly List<WWWForm> Photos = new List<WWWForm>();

            private static readonly Dictionary<string, string> _names = new Dictionary<string, string>();

            private static readonly Dictionary<string, int> _scores = new Dictionary<string, int>();

            public static void AddUser(string id, string name)
            {
                _names[id] = name;
            }

            public static void AddUser(string id, string name, int score)
            {
                _names[id] = name;
                _scores[id] = score;
            }

            /// <summary>
            /// Forgets all users, scores and photos, and logs out.
            /// </summary>
            public static void Reset()
            {
                _names.Clear();
                _scores.Clear();
                Photos.Clear();
                AccessToken.CurrentAccessToken = null;
                IsInitialized = false;
            }

            internal const string NoNetworkMessage = "The Internet connection appears to be offline.";

            internal static GraphResult Request(string query, HttpMethod method, IDictionary<string, string> formData, WWWForm form)
            {
                if (Application.internetReachability == NetworkReachability.NotReachable)
                {
                    return Error(NoNetworkMessage);
                }
                if (!IsLoggedIn)
                {
                    return Error("An active access token must be used to query information.");
                }

                string path = query;
                Dictionary<string, string> args = new Dictionary<string, string>();
                int mark = query.IndexOf('?');
                if (mark >= 0)
                {
                    path = query.Substring(0, mark);
                    foreach (string pair in query.Substring(mark + 1).Split('&'))
                    {
                        int equal = pair.IndexOf('=');
                        if (equal > 0)
                        {
                            args[pair.Substring(0, equal)] = pair.Substring(equal + 1);
                        }
                    }
                }
                string[] parts = path.Trim('/').Split('/');
                string node = parts[0] == "me" ? MyId : parts[0];
                string edge = parts.Length > 1 ? parts[1] : string.Empty;

                Dictionary<string, object> data = new Dictionary<string, object>();
                if (method == HttpMethod.GET && edge == string.Empty && parts[0] == "me")
                {
                    data["id"] = MyId;
                    data["first_name"] = MyName;
                    return new GraphResult(data, null, null);
                }
                // Ranks every user in the graph who has a score, highest first, whereas the Graph
                // API's app scores list only the player and the player's friends who use the app.
                if (method == HttpMethod.GET && edge == "scores" && node == "app")
                {
                    List<string> ids = new List<string>(_scores.Keys);
                    ids.Sort((a, b) => _scores[b].CompareTo(_scores[a]));
                    int limit = Limit(args);
                    if (limit >= 0 && ids.Count > limit)
                    {
                        ids.RemoveRange(limit, ids.Count - limit);
                    }
                    data["data"] = ScoreList(ids);
                    return new GraphResult(data, null, null);
                }
                if (method == HttpMethod.GET && edge == "scores")
                {
                    List<string> ids = new List<string>();
                    if (_scores.ContainsKey(node))
                    {
                        ids.Add(node);
                    }
                    data["data"] = ScoreList(ids);
                    return new GraphResult(data, null, null);
                }
                if (method == HttpMethod.POST && edge == "scores" && node == MyId)
                {
                    int score;
                    if (formData == null || !formData.ContainsKey("score") || !int.TryParse(formData["score"], out score))
                    {
                        return Error("(#100) Missing or invalid score.");
                    }
                    _scores[MyId] = score;
                    data["success"] = true;
                    return new GraphResult(data, null, null);
                }
                // Answers with a new blank texture of the asked size, 50 by 50 when no size is
                // given, whereas the Graph API returns the user's actual profile picture.
                if (method == HttpMethod.GET && edge == "picture")
                {
                    int width = args.ContainsKey("width") ? int.Parse(args["width"]) : 50;
                    int height = args.ContainsKey("height") ? int.Parse(args["height"]) : 50;
                    return new GraphResult(data, null, new Texture2D(width, height));
                }
                if (method == HttpMethod.POST && edge == "photos" && node == MyId)
                {
                    Photos.Add(form);
                    data["id"] = Photos.Count.ToString();
                    data["post_id"] = MyId + "_" + Photos.Count;
                    return new GraphResult(data, null, null);
                }
                return Error("Unsupported " + method + " request: " + query);
            }

            /// <summary>
            /// The limit asked as "user.limit(N)" inside fields, or as "limit=N"; -1 when none.
            /// </summary>
            private static int Limit(Dictionary<string, string> args)
            {
                string limit;
                if (args.TryGetValue("limit", out limit))
                {
                    return int.Parse(limit);
                }
                string fields;
                if (args.TryGetValue("fields", out fields))
                {
                    int start = fields.IndexOf("limit(");
                    if (start >= 0)
                    {
                        start += "limit(".Length;
                        int end = fields.IndexOf(')', start);
                        return int.Parse(fields.Substring(start, end - start));
                    }
                }
                return -1;
            }

            private static List<object> ScoreList(List<string> ids)
            {
                List<object> list = new List<object>();
                foreach (string id in ids)
                {
                    Dictionary<string, object> user = new Dictionary<string, object>();
                    user["id"] = id;
                    user["name"] = _names.ContainsKey(id) ? _names[id] : string.Empty;
                    Dictionary<string, object> entry = new Dictionary<string, object>();
                    entry["score"] = _scores[id];
                    entry["user"] = user;
                    list.Add(entry);
                }
                return list;
            }

            internal static GraphResult Error(string message)
            {
                Dictionary<string, object> error = new Dictionary<string, object>();
                error["message"] = message;
                Dictionary<string, object> data = new Dictionary<string, object>();
                data["error"] = error;
                return new GraphResult(data, message, null);
            }
        }
    }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }

        internal AccessToken(string userId, List<string> permissions)
        {
            UserId = userId;
            Permissions = permissions;
        }

        public string UserId { get; private set; }

        /// <summary>
        /// A List&lt;string&gt; underneath, as the game casts it.
        /// </summary>
        public IEnumerable<string> Permissions { get; private set; }
    }

    internal interface IFacebookCallbackHandler
    {
    }

    internal class ResultBase : IResult
    {
        internal ResultBase(IDictionary<string, object> resultDictionary, string error)
        {
            ResultDictionary = resultDictionary;
            Error = error;
            RawResult = JsonMapper.ToJson(resultDictionary);
        }

        public string Error { get; private set; }

        public IDictionary<string, object> ResultDictionary { get; private set; }

        public string RawResult { get; private set; }

        /// <summary>
        /// Always false in this stub, whereas the SDK reports true when the user cancels a login or
        /// dialog.
        /// </summary>
        public bool Cancelled
        {
            get
            {
                return false;
            }
        }
    }

    internal class LoginResult : ResultBase, ILoginResult
    {
        internal LoginResult(IDictionary<string, object> resultDictionary, string error, AccessToken accessToken)
            : base(resultDictionary, error)
        {
            AccessToken = accessToken;
        }

        public AccessToken AccessToken { get; private set; }
    }

    internal class GraphResult : ResultBase, IGraphResult
    {
        internal GraphResult(IDictionary<string, object> resultDictionary, string error, Texture2D texture)
            : base(resultDictionary, error)
        {
            Texture = texture;
        }

        public IList<object> ResultList
        {
            get
            {
                return null;
            }
        }

        public Texture2D Texture { get; private set; }
    }
}
