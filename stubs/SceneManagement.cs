// Stand-in for UnityEngine.SceneManagement: the one scene is built anew at the start of the next frame.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => PlayerLoop.sceneToLoad = true;
        public static Scene GetActiveScene() => new Scene();
    }
}
