// Stand-ins for UnityEngine's script attributes and Resources.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }

    public static class Resources
    {
        // nothing ships under Resources here: every path is missing, as Unity answers for an unknown path
        public static Object Load(string path) { return null; }
        public static T Load<T>(string path) where T : Object { return null; }
        public static Object Load(string path, Type systemTypeInstance) { return null; }
    }
}

namespace UnityEngine.UI
{
    // the game names the namespace in a using and calls nothing from it
    internal static class NamespaceMarker { }
}

namespace UnityEngine.SocialPlatforms
{
    // the game names the namespace in a using and calls nothing from it
    internal static class NamespaceMarker { }
}
