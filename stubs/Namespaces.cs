// A plain stand-in for the Unity engine: the scene manager, the 2D light and the text, only as far as
// src/ and the host (example/Program.cs) use them.

namespace UnityEngine.SceneManagement
{
    public struct Scene { public int buildIndex; }

    // A load takes effect at the start of the next frame.
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Engine.pending = sceneBuildIndex;
        public static Scene GetActiveScene() => new Scene { buildIndex = Engine.scene };
    }
}

namespace UnityEngine.Audio { }

namespace UnityEngine.Rendering.Universal
{
    public class Light2D : Component { public float intensity = 1; }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.Component { public string text = ""; }
}
