// Stand-in for Unity's Application, Debug and the Android bridge (AndroidJavaObject/AndroidJavaClass) of the phone.
using System;
using System.Globalization;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        Android = 11
    }

    public static class Application
    {
        public static int targetFrameRate;

        public static RuntimePlatform platform
        {
            // Always Android here, whatever machine runs the code.
            get { return RuntimePlatform.Android; }
        }

        public static void OpenURL(string url)
        {
            // Only printed; no browser is opened.
            Console.WriteLine("open url: " + url);
        }

        public static void Quit()
        {
            Host.QuitRequested = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration)
        {
        }
    }

    // The phone's Java side: every call is printed as `android: NAME(args)`.
    public class AndroidJavaObject : IDisposable
    {
        // Only ever asked for the activity.
        public T GetStatic<T>(string fieldName)
        {
            return (T)(object)new AndroidJavaObject();
        }

        public void Call(string methodName, params object[] args)
        {
            Console.WriteLine("android: " + methodName + "(" + string.Join(", ", Array.ConvertAll(args ?? new object[0], Show)) + ")");
            if (methodName == "UQuitGame")
            {
                Application.Quit();
            }
        }

        public T Call<T>(string methodName, params object[] args)
        {
            Call(methodName, args);
            // Always default(T) here, where Unity returns the Java method's result.
            return default(T);
        }

        static string Show(object arg)
        {
            if (arg is AndroidJavaObject)
            {
                return "activity";
            }
            if (arg is string[] items)
            {
                return string.Join("|", items);
            }
            return Convert.ToString(arg, CultureInfo.InvariantCulture);
        }

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
        }
    }
}
