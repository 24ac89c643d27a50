// A plain stand-in for Unity, not Unity: a text view of the scene for the host.
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public static class SceneView
    {
        // Each active object's path and position, with what its components show, then the frame's GUI draws;
        // for the whole scene, or for one object's subtree.
        public static string Show(GameObject root = null)
        {
            var text = new StringBuilder();
            if (root != null) Write(root.transform, text, PathOf(root.transform.parent));
            else
            {
                foreach (GameObject g in Engine.Live().Where(g => g.transform.parent == null && g.activeInHierarchy))
                    Write(g.transform, text, "");
                foreach (string draw in GUI.draws) text.AppendLine("gui: " + draw);
            }
            return text.ToString();
        }

        static string PathOf(Transform t) { return t == null ? "" : PathOf(t.parent) + t.gameObject.name + "/"; }

        static void Write(Transform t, StringBuilder text, string prefix)
        {
            if (!t.gameObject.activeInHierarchy) return;
            string path = prefix + t.gameObject.name;
            text.AppendLine(path + " " + t.position + (t.gameObject.tag != "Untagged" ? " [" + t.gameObject.tag + "]" : ""));
            foreach (Component c in t.gameObject.m_Components)
            {
                string shown = c.Describe();
                if (shown != null) text.AppendLine("    " + shown);
            }
            foreach (Transform child in t.m_Children.ToList()) Write(child, text, path + "/");
        }
    }
}
