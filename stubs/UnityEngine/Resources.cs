// Stand-in for the Unity engine (UnityEngine): Resources, the JSON assets under EngineHost.resourcesPath.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
namespace UnityEngine {
    /// <summary>The asset at path is the file "&lt;path&gt;.json"; each is loaded once and kept until EngineHost.Reset.</summary>
    public static class Resources {
        static readonly Dictionary<string, Object> _cache = new Dictionary<string, Object>();
        static Resources() { EngineHost.onReset += _cache.Clear; }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        /// <summary>Null when there is no such asset or it is not of the type; a prefab loaded as a component type
        /// gives its root's component.</summary>
        public static Object Load(string path, Type systemTypeInstance) {
            if (!_cache.TryGetValue(path, out var asset)) asset = AssetLoader.Load(path, a => _cache[path] = a);
            return AssetLoader.As(asset, systemTypeInstance);
        }

        /// <summary>Loads at once; the request is done (a coroutine waiting on it goes on next frame).</summary>
        public static ResourceRequest LoadAsync(string path) { return LoadAsync(path, typeof(Object)); }
        public static ResourceRequest LoadAsync<T>(string path) where T : Object { return LoadAsync(path, typeof(T)); }
        public static ResourceRequest LoadAsync(string path, Type type) {
            var request = new ResourceRequest { _asset = Load(path, type) };
            request.SetDone();
            return request;
        }

        /// <summary>Every asset of the type in the folder and its subfolders (or the one asset at path).</summary>
        public static T[] LoadAll<T>(string path) where T : Object { return LoadAll(path, typeof(T)).Cast<T>().ToArray(); }
        public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }
        public static Object[] LoadAll(string path, Type systemTypeInstance) {
            var dir = Path.Combine(EngineHost.resourcesPath, path);
            IEnumerable<string> paths = !Directory.Exists(dir) ? new[] { path } : Directory.GetFiles(dir, "*.json", SearchOption.AllDirectories)
                .Select(f => Path.GetRelativePath(EngineHost.resourcesPath, f)[..^5].Replace('\\', '/')).OrderBy(p => p, StringComparer.Ordinal);
            return paths.Select(p => Load(p, systemTypeInstance)).Where(a => a != null).ToArray();
        }

        public static AsyncOperation UnloadUnusedAssets() {
            var op = new AsyncOperation();
            op.SetDone();
            return op;
        }
    }

    public class ResourceRequest : AsyncOperation {
        internal Object _asset;
        public Object asset => _asset;
    }
}
