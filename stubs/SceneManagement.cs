// Stand-in for Unity's scene manager (UnityEngine.SceneManagement): a load is asked for here and
// done at the end of the frame, when the host builds the scene's objects.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.pendingScene = sceneBuildIndex;
        }

        public static void LoadScene(string sceneName)
        {
            int index = System.Array.IndexOf(Engine.sceneNames, sceneName);
            if (index < 0)
            {
                Debug.Log("Scene '" + sceneName + "' couldn't be loaded because it is not in the build settings");
                return;
            }
            LoadScene(index);
        }

        public static Scene GetActiveScene()
        {
            return new Scene { name = Engine.sceneNames[Engine.activeScene], buildIndex = Engine.activeScene };
        }
    }
}
