// Stand-in for Unity's AndroidJavaClass/AndroidJavaObject (UnityEngine): a logging activity that plays the ad and billing services.
using System;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        protected readonly string _className;

        public AndroidJavaObject(string className, params object[] args) { _className = className; }

        public void Call(string methodName, params object[] args)
        {
            Console.WriteLine("Android " + _className + "." + methodName + "(" + string.Join(", ", args.Select(Show)) + ")");
            // The ad service answers on the next frame; billing answers nothing (unpaid).
            if (methodName == "RewardVideoIsLoad") Engine.PostMessage("UnityCallAndroid", "RewardVideoIsLoad", "true");
            else if (methodName == "RewardVideoShow") Engine.PostMessage("UnityCallAndroid", "RewardVideoIsPlay", "true");
        }

        public T GetStatic<T>(string fieldName)
        {
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(_className + "." + fieldName);
            return default(T);
        }

        private static string Show(object a) { return a is Array arr ? "[" + string.Join(", ", arr.Cast<object>()) + "]" : a + ""; }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
