// Stand-in for the Facebook SDK plug-in. Sign-in is not rebuilt: Login logs in at once and grants
// the asked permissions. The Graph API is a small in-memory replacement answering the calls the game
// makes from what was stored; MiniJSON hands on to System.Text.Json.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using Facebook.MiniJSON;
using UnityEngine;

namespace Facebook
{
    /// <summary>
    /// Answers the game's Facebook calls from memory. Login adds the asked permissions without
    /// repeats. API strips the leading slash, and Call matches path and method either to store a
    /// node under the next sequential id or to list stored nodes. Every answer is serialized to
    /// JSON text through Json. Paths under me fail until Login, and Reset empties both stores.
    /// </summary>
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public delegate void FacebookDelegate(FBResult result);

    public enum HttpMethod { GET, POST }

    /// <summary>
    /// A Graph answer: its text or its error.
    /// </summary>
    public class FBResult
    {
        public FBResult(string text, string error)
        {
            Text = text;
            Error = error;
        }

        public string Text { get; private set; }
        public string Error { get; private set; }
        public Texture2D Texture { get; private set; }
    }

    /// <summary>
    /// The SDK's entry: initialising, logging in and the Graph API, kept in memory.
    /// </summary>
    public static class FB
    {
        private static readonly Dictionary<string, Dictionary<string, object>> nodes = new Dictionary<string, Dictionary<string, object>>();
        private static readonly List<string> permissions = new List<string>();

        static FB()
        {
            AppId = "1";
        }

        public static string AppId { get; set; }
        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn { get; private set; }

        /// <summary>
        /// Host: forgets the session and everything the Graph stored.
        /// </summary>
        public static void Reset()
        {
            nodes.Clear();
            permissions.Clear();
            IsInitialized = IsLoggedIn = false;
        }

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            // Unlike the SDK, this stub ignores onHideUnity and authResponse: onHideUnity is never
            // called, since no Facebook view ever covers the game.
            IsInitialized = true;
            onInitComplete();
        }

        public static void Login(string scope, FacebookDelegate callback = null)
        {
            IsLoggedIn = true;
            permissions.AddRange(scope.Split(',').Except(permissions).ToList());
            if (callback != null)
            {
                callback(Answer(new Dictionary<string, object> { { "granted_scopes", string.Join(",", permissions) } }));
            }
        }

        public static void API(string query, HttpMethod method, FacebookDelegate callback, Dictionary<string, string> formData = null)
        {
            callback(Call(query.TrimStart('/'), method, formData ?? new Dictionary<string, string>(), null));
        }

        public static void API(string query, HttpMethod method, FacebookDelegate callback, WWWForm formData)
        {
            callback(Call(query.TrimStart('/'), method, formData.Fields, formData.Files));
        }

        private static FBResult Call(string path, HttpMethod method, Dictionary<string, string> form, Dictionary<string, byte[]> files)
        {
            var parts = path.Split('/');
            if (parts[0] == "me" && !IsLoggedIn)
            {
                return new FBResult(null, "An active access token must be used to query information about the current user.");
            }
            if (method == HttpMethod.POST && parts.Length == 3 && parts[0] == "me" && parts[1] == "objects" && form.ContainsKey("object"))
            {
                var node = Json.Deserialize(form["object"]) as Dictionary<string, object>;
                node["type"] = parts[2];
                return Store(node);
            }
            if (method == HttpMethod.GET && parts.Length == 3 && parts[0] == AppId && parts[1] == "objects")
            {
                return Answer(new Dictionary<string, object> { { "data", nodes.Values.Where(n => Equals(n["type"], parts[2])).ToList() } });
            }
            if (method == HttpMethod.POST && parts.Length == 2 && parts[0] == "me" && parts[1].Contains(":"))
            {
                // Each property of an action, but the fb: flags, names a stored object by its id.
                var unknown = form.Where(p => !p.Key.StartsWith("fb:") && !nodes.ContainsKey(p.Value)).Select(p => p.Value).FirstOrDefault();
                if (unknown != null)
                {
                    return new FBResult(null, "Unknown object id: " + unknown);
                }
                var action = form.ToDictionary(p => p.Key, p => (object)p.Value);
                action["type"] = parts[1];
                return Store(action);
            }
            if (method == HttpMethod.GET && path == "me/permissions")
            {
                return Answer(new Dictionary<string, object> { { "data", permissions.Select(p => new Dictionary<string, object> { { "permission", p }, { "status", "granted" } }).ToList() } });
            }
            if (method == HttpMethod.POST && path == "me/photos" && files != null && files.ContainsKey("image"))
            {
                return Store(new Dictionary<string, object> { { "type", "photo" }, { "message", form["message"] }, { "bytes", files["image"].Length } });
            }
            return new FBResult(null, "Unknown path: " + path);
        }

        private static FBResult Store(Dictionary<string, object> node)
        {
            var id = (nodes.Count + 1).ToString();
            node["id"] = id;
            nodes[id] = node;
            return Answer(new Dictionary<string, object> { { "id", id } });
        }

        private static FBResult Answer(object content)
        {
            return new FBResult(Json.Serialize(content), null);
        }
    }
}

namespace Facebook.MiniJSON
{
    /// <summary>
    /// JSON to and from dictionaries, lists, strings, longs, doubles, booleans and null.
    /// </summary>
    public static class Json
    {
        public static object Deserialize(string json)
        {
            try
            {
                using (var document = JsonDocument.Parse(json))
                {
                    return Read(document.RootElement);
                }
            }
            catch (JsonException)
            {
                return null;
            }
        }

        private static object Read(JsonElement element)
        {
            long number;
            switch (element.ValueKind)
            {
                case JsonValueKind.Object:
                    return element.EnumerateObject().ToDictionary(p => p.Name, p => Read(p.Value));
                case JsonValueKind.Array:
                    return element.EnumerateArray().Select(Read).ToList();
                case JsonValueKind.String:
                    return element.GetString();
                case JsonValueKind.Number:
                    return element.TryGetInt64(out number) ? (object)number : element.GetDouble();
                case JsonValueKind.True:
                case JsonValueKind.False:
                    return element.GetBoolean();
                default:
                    return null;
            }
        }

        public static string Serialize(object obj)
        {
            return JsonSerializer.Serialize(obj);
        }
    }
}
