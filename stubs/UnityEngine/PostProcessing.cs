// A stand-in for Unity's post-processing package, not the package itself: volumes that hold the
// effect settings the intro overrides, so that they can be read; nothing is rendered.
namespace UnityEngine.Rendering.PostProcessing
{
    public class ParameterOverride<T>
    {
        public T value;
        public bool overrideState;

        public void Override(T x)
        {
            overrideState = true;
            value = x;
        }
    }

    public sealed class FloatParameter : ParameterOverride<float> { }
    public sealed class BoolParameter : ParameterOverride<bool> { }

    public class PostProcessEffectSettings : ScriptableObject
    {
        public BoolParameter enabled = new();
    }

    public sealed class MotionBlur : PostProcessEffectSettings
    {
        public FloatParameter shutterAngle = new();
    }

    public sealed class ChromaticAberration : PostProcessEffectSettings
    {
        public FloatParameter intensity = new();
        public BoolParameter fastMode = new();
    }

    public sealed class DepthOfField : PostProcessEffectSettings
    {
        public FloatParameter focalLength = new();
    }

    public sealed class PostProcessVolume : MonoBehaviour
    {
        public float priority;
        public PostProcessEffectSettings[] settings;
    }

    public sealed class PostProcessManager
    {
        public static readonly PostProcessManager instance = new();

        public PostProcessVolume QuickVolume(int layer, float priority, params PostProcessEffectSettings[] settings)
        {
            var volume = new GameObject("Quick Volume") { layer = layer }.AddComponent<PostProcessVolume>();
            volume.priority = priority;
            volume.settings = settings;
            return volume;
        }
    }

    public static class RuntimeUtilities
    {
        /// <summary>
        /// Both flags are ignored here and the volume's whole game object is destroyed; the package
        /// destroys the profile only when asked and, with destroyGameObject false, only the volume
        /// component.
        /// </summary>
        public static void DestroyVolume(PostProcessVolume volume, bool destroyProfile, bool destroyGameObject = false) =>
            Host.Destroy(volume.gameObject);
    }
}
