using System;

namespace UnityEngine
{
    public sealed class AssetBundle : Object
    {
        internal AssetBundle(string name)
        {
            this.name = name;
            m_IsPlaceholder = true;
        }

        public Object mainAsset => Placeholders.Asset(name, null);

        public Object Load(string name) => Placeholders.Asset(name, null, this.name);
        public Object Load(string name, Type type) => Placeholders.Asset(name, type);
        public Object[] LoadAll() => new[] { mainAsset };
        public Object[] LoadAll(Type type) => new[] { Placeholders.Asset(name, type) };
        public bool Contains(string name) => true;
        public void Unload(bool unloadAllLoadedObjects) { m_Destroyed = true; }
    }
}
