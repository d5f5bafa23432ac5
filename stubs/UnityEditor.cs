// Stands in for Unity's editor (UnityEditor), which is not rebuilt here: only the members that
// src/ calls, with the assets kept in memory, and MenuItem.Run for the host to choose a menu item.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Object = UnityEngine.Object;

namespace UnityEditor
{
    [AttributeUsage(AttributeTargets.Method)]
    public class MenuItem : Attribute
    {
        public readonly string path;

        public MenuItem(string itemName) { path = itemName; }

        // Runs the method marked [MenuItem(path)]; false when there is none.
        public static bool Run(string path)
        {
            MethodInfo item = AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => a.GetReferencedAssemblies().Any(n => n.Name == typeof(MenuItem).Assembly.GetName().Name))
                .SelectMany(a => a.GetTypes())
                .SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                .FirstOrDefault(m => m.GetCustomAttribute<MenuItem>()?.path == path);
            item?.Invoke(null, null);
            return item != null;
        }
    }

    public static class AssetDatabase
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        // A second asset at the same path replaces the first.
        public static void CreateAsset(Object asset, string path)
        {
            asset.name = Path.GetFileNameWithoutExtension(path);
            assets[path] = asset;
        }

        public static void SaveAssets() { }

        public static string GetAssetPath(Object asset) => assets.FirstOrDefault(a => a.Value == asset).Key ?? "";
    }

    public static class EditorUtility
    {
        public static void FocusProjectWindow() { }
    }

    public static class Selection
    {
        public static Object activeObject;
    }
}
