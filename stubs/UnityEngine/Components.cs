// Stands in for the Unity engine: its assets, and the components that show, sound and touch.
namespace UnityEngine
{
    public class AudioClip : Object { }
    public class Sprite : Object { }
    public class Material : Object { public Color color = Color.white; }
    public class Renderer : Component { public Material material; }
    public class ParticleSystem : Component { }
    public class Canvas : Component { }

    /// <summary>A sphere: two colliders touch when their positions are closer than their radii added.</summary>
    public class Collider : Component { public float radius = 0.5f; }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool loop, isPlaying;
        float vol = 1;
        public float volume { get => vol; set => vol = Mathf.Clamp01(value); }
        public void Play() => isPlaying = true;
        public void Pause() => isPlaying = false;
        public void PlayOneShot(AudioClip clip, float volumeScale = 1) { }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component { public string text = ""; }
    public class Image : Component { public Sprite sprite; public Color color = Color.white; }
    public class Button : Component { }

    public class Slider : Component
    {
        public float minValue, maxValue = 1;
        public Transform fillRect;
        float v;
        public float value { get => v; set => v = Mathf.Clamp(value, minValue, maxValue); }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>At the end of the frame the scene that the host built under this name takes the live objects' place.</summary>
        public static void LoadScene(string sceneName) => Engine.Load(sceneName);
        public static AsyncOperation LoadSceneAsync(string sceneName) => Engine.LoadAsync(sceneName);
    }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions { public System.Action<ShowResult> resultCallback; }

    /// <summary>No ad network exists here: no ad is ever ready, unless a test's own call sets testReady.</summary>
    public static class Advertisement
    {
        public static bool testReady;
        public static bool IsReady() => testReady;
        /// <summary>The ad's result comes on the next frame, once the ad is over.</summary>
        public static void Show(string placementId, ShowOptions showOptions) => Engine.later.Add(() => showOptions.resultCallback(testReady ? ShowResult.Finished : ShowResult.Failed));
    }
}
