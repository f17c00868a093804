// Stand-in for the Unity engine: the Android bridge. A Java class name is looked up as the C#
// type of the same full name (the Java side's stand-in in stubs/Android); calls go to its
// methods of the exact Java name.
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        internal readonly object target;
        internal AndroidJavaObject(object target) { this.target = target; }

        public void Call(string methodName, params object[] args) => Call<object>(methodName, args);

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            var m = target.GetType().GetMethods().FirstOrDefault(x => x.Name == methodName && x.GetParameters().Length == args.Length)
                ?? throw new Exception("java.lang.NoSuchMethodError: " + methodName);
            return (ReturnType)m.Invoke(target, args);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(AppDomain.CurrentDomain.GetAssemblies()
            .Select(a => a.GetType(className)).FirstOrDefault(t => t != null)
            ?? throw new Exception("java.lang.ClassNotFoundException: " + className)) { }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            var value = ((Type)target).GetField(fieldName, BindingFlags.Public | BindingFlags.Static).GetValue(null);
            return typeof(FieldType) == typeof(AndroidJavaObject) ? (FieldType)(object)new AndroidJavaObject(value) : (FieldType)value;
        }
    }

    /// <summary>A C# object that Java sees as an object of the named interface.</summary>
    public class AndroidJavaProxy
    {
        public readonly string javaInterface;
        public AndroidJavaProxy(string javaInterface) { this.javaInterface = javaInterface; }

        /// <summary>Calls the C# method of the exact name, as Java does.</summary>
        public virtual AndroidJavaObject Invoke(string methodName, object[] args)
        {
            var m = GetType().GetMethods().FirstOrDefault(x => x.Name == methodName && x.GetParameters().Length == args.Length)
                ?? throw new Exception("No such proxy method: " + javaInterface + "." + methodName);
            m.Invoke(this, args);
            return null;
        }
    }
}
