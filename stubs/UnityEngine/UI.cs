// Stand-in for the Unity engine's UI, events and web requests: components that keep their values
// (nothing is drawn) and UnityWebRequest.Post over HttpClient.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Events
{
    /// <summary>
    /// Keeps UI, event and form values in memory without drawing, and sends UnityWebRequest.Post
    /// forms over HttpClient on the thread pool, where AwaitReplies lets a frame wait for open
    /// requests.
    /// </summary>
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void Invoke() { foreach (var l in listeners.ToArray()) l(); }
    }
}

namespace UnityEngine.EventSystems
{
    class EventSystem { }
}

namespace UnityEngine.Audio
{
    class AudioMixer { }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color { get; set; } = Color.white;
        public bool raycastTarget { get; set; } = true;
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
        public float fillAmount { get; set; } = 1f;
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
        public int fontSize { get; set; } = 14;
        /// <summary>
        /// Width is the character count times fontSize, not measured from a font as in Unity.
        /// </summary>
        public float preferredWidth { get { return (text ?? "").Length * fontSize; } }
        public float preferredHeight { get { return ((text ?? "").Split('\n').Length) * fontSize * 1.2f; } }
    }

    public class Selectable : Behaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : Events.UnityEvent { }
        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();
    }

    public class Slider : Selectable
    {
        public float value { get; set; }
    }

    public class ScrollRect : Behaviour
    {
        public float verticalNormalizedPosition { get; set; }
    }

    public class GridLayoutGroup : Behaviour
    {
        public Vector2 cellSize { get; set; }
        public Vector2 spacing { get; set; }
    }
}

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public string text { get; internal set; }
    }

    public class DownloadHandlerBuffer : DownloadHandler { }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal Task task;
        public override bool isDone { get { return task.IsCompleted; } }
    }

    /// <summary>Real HTTP over HttpClient; the request runs on the thread pool and isDone turns true when it ends.</summary>
    public class UnityWebRequest : IDisposable
    {
        /// <summary>
        /// Every request times out after 30 seconds; Unity's UnityWebRequest has no timeout by
        /// default.
        /// </summary>
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        /// <summary>Told of every request (url and form) and every reply body, for the start's log.</summary>
        public static event Action<string, IReadOnlyList<KeyValuePair<string, string>>, string> exchanged;
        static readonly List<Task> unanswered = new List<Task>();
        string url;
        WWWForm form;
        Task task;
        public DownloadHandler downloadHandler { get; set; }
        public string error { get; private set; }
        public bool isNetworkError { get; private set; }
        public bool isHttpError { get; private set; }
        public bool isDone { get { return task != null && task.IsCompleted; } }

        /// <summary>
        /// No download handler is set, so downloadHandler stays null unless the caller sets one;
        /// Unity's Post gives a DownloadHandlerBuffer.
        /// </summary>
        public static UnityWebRequest Post(string uri, WWWForm postData) { return new UnityWebRequest { url = uri, form = postData }; }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            task = Task.Run(async () => {
                try {
                    var reply = await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
                    string body = await reply.Content.ReadAsStringAsync();
                    if (downloadHandler != null) downloadHandler.text = body;
                    isHttpError = !reply.IsSuccessStatusCode;
                    if (isHttpError) error = "HTTP/1.1 " + (int)reply.StatusCode;
                    exchanged?.Invoke(url, form.fields, body);
                } catch (Exception e) {
                    isNetworkError = true;
                    error = e.Message;
                    exchanged?.Invoke(url, form.fields, null);
                }
            });
            lock (unanswered) unanswered.Add(task);
            return new UnityWebRequestAsyncOperation { task = task };
        }

        /// <summary>While a request is out, a frame lasts up to its length in real time, as the engine's
        /// frames do, so that a reply comes within the frames a script waits for it.</summary>
        internal static void AwaitReplies(float seconds)
        {
            Task[] open;
            lock (unanswered) {
                unanswered.RemoveAll(t => t.IsCompleted);
                open = unanswered.ToArray();
            }
            if (open.Length > 0) Task.WaitAny(open, TimeSpan.FromSeconds(seconds));
        }

        /// <summary>Nothing native to release here.</summary>
        public void Dispose() { }
    }
}
