/*
 * Helpers shared by the post-processing code; Destroy releases an object such as a cached
 * material through Object.Destroy, ignoring null.
 */
namespace UnityEngine.PostProcessing
{
    public static class GraphicsUtils
    {
        public static void Destroy(UnityEngine.Object obj)
        {
            if (obj != null)
                Object.Destroy(obj);
        }
    }
}
