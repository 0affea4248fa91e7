// Plain stand-in for the Unity engine (AndroidJavaObject/Class/Proxy): the Java side is C# stand-in classes registered by Java class name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message, Exception inner = null) : base(message, inner) { }
    }

    // Calls go by reflection (name matched ignoring case) to the registered stand-in type: instance members
    // on the object made by the constructor, static ones on the type. Stand-in objects passed in are
    // unwrapped; returned ones are wrapped when the caller asks for AndroidJavaObject(s).
    public class AndroidJavaObject
    {
        static readonly Dictionary<string, Type> classes = new Dictionary<string, Type>();
        internal object target;
        internal Type type;

        // Host: the C# stand-in for a Java class.
        public static void Register(string className, Type standIn) => classes[className] = standIn;

        internal AndroidJavaObject() { }
        public AndroidJavaObject(string className, params object[] args)
        {
            type = Find(className);
            try { target = Activator.CreateInstance(type, Unwrap(args)); }
            catch (TargetInvocationException e) { throw new AndroidJavaException(e.InnerException.Message, e.InnerException); }
            catch (MissingMethodException e) { throw new AndroidJavaException("java.lang.NoSuchMethodError: <init> of " + className, e); }
        }

        internal static Type Find(string className) =>
            classes.TryGetValue(className, out var t) ? t : throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);

        internal static AndroidJavaObject Wrap(object o) => o == null ? null : o as AndroidJavaObject ?? new AndroidJavaObject { target = o, type = o.GetType() };

        static object[] Unwrap(object[] args) => (args ?? new object[0]).Select(a => a is AndroidJavaObject j && j.target != null ? j.target : a).ToArray();

        object Member(string name, BindingFlags kind, object[] args, bool isStatic)
        {
            // Names match ignoring case in this stub, unlike Unity, where looking up a Java method
            // through JNI is case-sensitive.
            var flags = kind | BindingFlags.Public | BindingFlags.IgnoreCase | (isStatic ? BindingFlags.Static : BindingFlags.Instance);
            try { return type.InvokeMember(name, flags, null, isStatic ? null : target, Unwrap(args)); }
            catch (TargetInvocationException e) { throw new AndroidJavaException(e.InnerException.Message, e.InnerException); }
            catch (MissingMemberException e) { throw new AndroidJavaException("java.lang.NoSuchMethodError: " + name, e); }
        }

        static T As<T>(object r)
        {
            if (r == null) return default;
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)Wrap(r);
            if (typeof(T) == typeof(AndroidJavaObject[])) return (T)(object)((IEnumerable)r).Cast<object>().Select(Wrap).ToArray();
            return r is T t ? t : (T)Convert.ChangeType(r, typeof(T));
        }

        public void Call(string methodName, params object[] args) => Member(methodName, BindingFlags.InvokeMethod, args, false);
        public T Call<T>(string methodName, params object[] args) => As<T>(Member(methodName, BindingFlags.InvokeMethod, args, false));
        public T CallStatic<T>(string methodName, params object[] args) => As<T>(Member(methodName, BindingFlags.InvokeMethod, args, true));
        /// <summary>
        /// This stub also reads public static properties of the C# class, while Unity reads only a
        /// static field of the Java class.
        /// </summary>
        public T GetStatic<T>(string fieldName) => As<T>(Member(fieldName, BindingFlags.GetField | BindingFlags.GetProperty, null, true));
    }

    // Static members of a registered stand-in type.
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { type = Find(className); }
    }

    // The C# side of a Java interface; the Java stand-in calls back with proxy.Invoke(methodName, args).
    public class AndroidJavaProxy
    {
        /// <summary>
        /// The interface name is ignored in this stub, unlike Unity, which uses it to build a Java
        /// object that implements that interface.
        /// </summary>
        public AndroidJavaProxy(string javaInterface) { }

        public virtual object Invoke(string methodName, object[] args)
        {
            args = args ?? new object[0];
            var m = GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(x => x.Name == methodName && x.DeclaringType != typeof(AndroidJavaProxy) && x.GetParameters().Length == args.Length);
            if (m == null) throw new AndroidJavaException("No such proxy method: " + GetType().Name + "." + methodName);
            var ps = m.GetParameters();
            var values = args.Select((a, i) =>
                a == null || ps[i].ParameterType.IsInstanceOfType(a) ? a
                : ps[i].ParameterType == typeof(AndroidJavaObject) ? AndroidJavaObject.Wrap(a)
                : a is IConvertible ? Convert.ChangeType(a, ps[i].ParameterType) : a).ToArray();
            try { return m.Invoke(this, values); }
            catch (TargetInvocationException e) { throw new AndroidJavaException(e.InnerException.Message, e.InnerException); }
        }
    }
}
