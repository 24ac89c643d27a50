/*
 * Helpers shared by the post-processing code; Destroy releases an object such as a cached
 * material through Object.Destroy.
 */
namespace UnityEngine.PostProcessing
{
    public static class GraphicsUtils
    {
        public static void Destroy(UnityEngine.Object obj)
        {
            Object.Destroy(obj);
        }
    }
}
