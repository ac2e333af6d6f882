// Stand-in for UnityEngine's Application: level loading (carried out by EngineHost at the end of the frame), URLs,
// quitting and the save-data folder.
using System.IO;

namespace UnityEngine
{
    public sealed class Application
    {
        static string m_persistentDataPath = Path.Combine(Path.GetTempPath(), "unity-persistent");

        public static bool isPlaying { get { return true; } }
        public static string loadedLevelName { get; internal set; }
        public static int targetFrameRate { get; set; }

        // Settable hook; the folder is created when asked for, as Unity guarantees it exists.
        public static string persistentDataPath
        {
            get { Directory.CreateDirectory(m_persistentDataPath); return m_persistentDataPath; }
            set { m_persistentDataPath = value; }
        }

        public static void LoadLevel(string name)
        {
            EngineHost.Log("LoadLevel " + name);
            EngineHost.pendingLoad = name;
        }

        public static void OpenURL(string url)
        {
            EngineHost.Log("OpenURL " + url);
        }

        public static void Quit() { EngineHost.QuitRequested = true; }
    }
}
