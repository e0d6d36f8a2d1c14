// Plain stand-in for the Unity engine (not rebuilt here): the scene namespace, which the game only
// imports (CoinsPooler, MainGameDataController). A namespace without a type does not reach another
// assembly, so it holds this empty, internal type and nothing else.
namespace UnityEngine.SceneManagement
{
    internal static class SceneManager
    {
    }
}
