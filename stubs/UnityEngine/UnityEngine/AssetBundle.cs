using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AssetBundle : Object
    {
        private readonly Dictionary<string, Object> m_Assets = new Dictionary<string, Object>();
        internal string m_Hint;

        internal AssetBundle(string name)
        {
            this.name = name;
            m_IsPlaceholder = true;
        }

        public Object mainAsset => Get("", null);

        /// <summary>
        /// Missing names are filled from Placeholders.Asset; Unity returns null for assets not in
        /// the bundle.
        /// </summary>
        public Object Load(string name) => Get(name, null);
        public Object Load(string name, Type type) => Get(name, type);
        public Object[] LoadAll() => new[] { mainAsset };
        public void Unload(bool unloadAllLoadedObjects) { m_Destroyed = true; }

        private Object Get(string asset, Type type)
        {
            string key = asset + "|" + type;
            if (!m_Assets.TryGetValue(key, out Object o) || o == null)
            {
                o = Placeholders.Asset(asset.Length > 0 ? asset : name, type, m_Hint ?? name);
                m_Assets[key] = o;
            }
            return o;
        }
    }
}
