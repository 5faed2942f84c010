// Stand-in for the Unity engine (UnityEngine.SceneManagement): scenes are registered builder methods.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        static List<Action> scenes = new List<Action>();
        static int active = -1;

        public static void RegisterScene(Action build) => scenes.Add(build);
        public static Scene GetActiveScene() => new Scene { buildIndex = active };

        public static void LoadScene(int sceneBuildIndex)
        {
            if (PlayerLoop.inFrame) PlayerLoop.pendingScene = sceneBuildIndex;
            else Load(sceneBuildIndex);
        }

        internal static void Load(int i)
        {
            // An index with no registered builder throws here, where Unity logs an error and loads
            // nothing.
            var build = scenes[i];
            foreach (var g in PlayerLoop.objects.ToArray())
                if (g.transform.par is null && !g.keep) PlayerLoop.DestroyNow(g);
            active = i;
            PlayerLoop.hold++;
            try { build(); }
            finally { PlayerLoop.hold--; }
            foreach (var g in PlayerLoop.objects.ToArray())
                if (g.activeInHierarchy) g.Wake(false);
        }
    }
}
