// Stand-in for Unity's UnityEngine.SceneManagement.SceneManager: loads a host-registered scene at the end of the frame.
using System;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            if (!Host.scenes.ContainsKey(sceneName))
            {
                Console.WriteLine("no scene " + sceneName + " is built");
                return;
            }
            Host.pendingScene = sceneName;
        }
    }
}
