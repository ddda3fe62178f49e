// Stand-in for the Unity engine (UnityEngine core module): assets, camera, canvas group, cursor, math, logging and attributes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            T instance = (T)Activator.CreateInstance(typeof(T), true);
            instance.name = typeof(T).Name;
            return instance;
        }
    }

    public class Sprite : Object
    {
    }

    public class Animator : Behaviour
    {
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// Cameras stay in this list for good, and main picks the last tagged one even if it is
        /// disabled; Unity picks the first enabled camera tagged MainCamera.
        /// </summary>
        private static readonly List<Camera> s_cameras = new List<Camera>();

        public Camera()
        {
            s_cameras.Add(this);
        }

        /// <summary>The last created camera whose game object is tagged "MainCamera".</summary>
        public static Camera main => s_cameras.FindLast(p_camera => p_camera.gameObject?.tag == "MainCamera");
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool blocksRaycasts = true;
    }

    public enum CursorLockMode
    {
        None,
        Locked
    }

    public static class Cursor
    {
        /// <summary>
        /// Setting these only stores a value; no system cursor changes, unlike Unity.
        /// </summary>
        public static bool visible;
        public static CursorLockMode lockState;
    }

    public struct RaycastHit
    {
    }

    public struct Rect
    {
    }

    public static class Mathf
    {
        public static int RoundToInt(float p_value) => (int)Math.Round(p_value);
        public static int CeilToInt(float p_value) => (int)Math.Ceiling(p_value);
        public static float Ceil(float p_value) => (float)Math.Ceiling(p_value);
        public static int Clamp(int p_value, int p_min, int p_max) => Math.Clamp(p_value, p_min, p_max);
        public static float Clamp(float p_value, float p_min, float p_max) => Math.Clamp(p_value, p_min, p_max);
    }

    public static class Debug
    {
        public static void Log(object p_message) => Console.WriteLine(p_message);
        public static void LogError(object p_message) => Console.WriteLine("ERROR: " + p_message);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string menuName { get; set; }
        public string fileName { get; set; }
        public int order { get; set; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string p_tooltip) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public RangeAttribute(float p_min, float p_max) { }
    }
}
