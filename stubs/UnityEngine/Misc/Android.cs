// Stand-in for Unity's Android Java bridge: AndroidJavaObject and AndroidJavaClass record every call and return plain values.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        public static readonly List<string> recordedCalls = new List<string>();
        readonly string className;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            Record("new", args);
        }

        internal AndroidJavaObject(string className, bool quiet)
        {
            this.className = className;
        }

        public void Call(string methodName, params object[] args)
        {
            Record(methodName, args);
        }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            Record(methodName, args);
            return Result<ReturnType>(methodName);
        }

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
        {
            Record(methodName, args);
            return Result<ReturnType>(methodName);
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            return Result<FieldType>(fieldName);
        }

        public override string ToString()
        {
            return className;
        }

        void Record(string methodName, object[] args)
        {
            recordedCalls.Add(className + "." + methodName + "(" + string.Join(", ", args.Select(a => a == null ? "null" : a.ToString()).ToArray()) + ")");
        }

        T Result<T>(string member)
        {
            if (typeof(T) == typeof(string))
            {
                // No Java runs. A string result is the member's own name, an AndroidJavaObject
                // result is a new object named class.member, and any other type gives its default,
                // where Unity returns what the Java member returns.
                return (T)(object)member;
            }
            if (typeof(T) == typeof(AndroidJavaObject))
            {
                return (T)(object)new AndroidJavaObject(className + "." + member, true);
            }
            return default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, true)
        {
        }
    }
}
