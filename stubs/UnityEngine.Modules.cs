// Stand-in for Unity's modules that the scripts use beside UnityEngine: UI (Image, Text),
// SceneManagement (SceneManager), AI (NavMeshAgent, no path finding), Events (UnityEvent for the
// hooks a scene sets in the editor) and Advertisements (Unity Ads: not rebuilt, no ad is ready unless
// a test's own call says so).
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
        public float fillAmount = 1;
    }

    public class Text : Behaviour
    {
        public string text = "";
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The host's scene builders by build index.</summary>
        public static Dictionary<int, Action> builders = new Dictionary<int, Action>();

        /// <summary>Loads at the end of the frame.</summary>
        public static void LoadScene(int sceneBuildIndex) => Engine.nextScene = sceneBuildIndex;

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            LoadScene(sceneBuildIndex);
            var load = new AsyncOperation();
            Engine.loads.Add(load);
            return load;
        }
    }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public Vector3 destination;
        public bool SetDestination(Vector3 target) { destination = target; return true; }
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        internal List<(Object target, string method)> calls = new List<(Object, string)>();

        /// <summary>A hook as the editor saves it: the target script and its method's name.</summary>
        public void AddPersistentListener(MonoBehaviour target, string method) => calls.Add((target, method));

        public void Invoke()
        {
            foreach (var (target, method) in calls)
                if (target != null) Engine.Call((MonoBehaviour)target, method);
        }
    }
}

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static bool isSupported = true, isInitialized;
        /// <summary>Whether a video is ready: only a test's own call sets it.</summary>
        public static bool ready;

        public static void Initialize(string gameId, bool testMode) => isInitialized = true;
        public static bool IsReady() => ready;
        public static void Show() { ready = false; Console.WriteLine("Unity Ads shows a video"); }
    }
}
