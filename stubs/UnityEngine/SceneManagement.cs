// Stand-in for Unity's UnityEngine.SceneManagement. The scripts only name the namespace; no scene is loaded here
// (the host builds the one scene in code), so SceneManager is plain and offers nothing.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager { }
}
