/*
 * Lazily builds one Material per shader name and keeps it in a dictionary, so repeated Get calls
 * with the same name return the same instance; Dispose passes every cached material to
 * GraphicsUtils.Destroy and empties the cache, after which Get builds fresh ones.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine.PostProcessing
{
    public sealed class MaterialFactory : IDisposable
    {
        Dictionary<string, Material> m_Materials;

        public MaterialFactory()
        {
            m_Materials = new Dictionary<string, Material>();
        }

        public Material Get(string shaderName)
        {
            Material material;

            // Only a cache miss looks the shader up; a name Shader.Find cannot resolve throws
            // ArgumentException and nothing is cached.
            if (!m_Materials.TryGetValue(shaderName, out material))
            {
                var shader = Shader.Find(shaderName);

                if (shader == null)
                    throw new ArgumentException(String.Format("Shader not found ({0})", shaderName));

                // The name keeps only the text after the last slash, e.g. "Hidden/Post FX/Uber"
                // becomes "PostFX - Uber"; DontSave keeps the material out of saved scenes, so
                // Dispose must release it.
                material = new Material(shader)
                {
                    name = String.Format("PostFX - {0}", shaderName.Substring(shaderName.LastIndexOf("/") + 1)),
                    hideFlags = HideFlags.DontSave
                };
                m_Materials.Add(shaderName, material);
            }

            return material;
        }

        public void Dispose()
        {
            foreach (var material in m_Materials)
                GraphicsUtils.Destroy(material.Value);
            m_Materials.Clear();
        }
    }
}
