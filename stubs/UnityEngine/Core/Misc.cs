// Part of the headless Unity engine stand-in: small engine types the parts name (sleep timeout, gizmos, IMGUI
// events, Android bridge, social and analytics namespaces), written from the callers.
using System;

namespace UnityEngine
{
    public sealed class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    /// <summary>The Android Java bridge; the parts only call it on Android builds, which the stand-in is not.</summary>
    public class AndroidJavaObject : IDisposable
    {
        public void Dispose() { }
    }

    /// <summary>Editor drawing; nothing is drawn.</summary>
    public static class Gizmos
    {
        public static Color color = Color.white;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    /// <summary>An IMGUI event; the parts only name the type.</summary>
    public sealed class Event { }
}

namespace UnityEngine.SocialPlatforms
{
    /// <summary>The parts only import the namespace.</summary>
    public interface ISocialPlatform { }
}

namespace UnityEngine.Analytics
{
    /// <summary>The parts only import the namespace.</summary>
    public enum AnalyticsResult { Ok = 0, NotInitialized = 1, AnalyticsDisabled = 2 }
}
