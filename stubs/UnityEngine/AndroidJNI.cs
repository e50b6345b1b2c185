// Stand-in for Unity's Android bridge: AndroidJavaClass finds the stand-in C# class of the same full
// name (see stubs/LorroZaJava), calls go to its members by reflection, and the Java side calls a
// listener back through AndroidJavaProxy.Invoke.
using System;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        internal readonly object target;
        internal Type type;

        internal AndroidJavaObject(object target)
        {
            this.target = target;
            type = target == null ? null : target.GetType();
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return Convert<T>(Bridge(type, target, methodName, args));
        }

        public void Call(string methodName, params object[] args)
        {
            Bridge(type, target, methodName, args);
        }

        internal static T Convert<T>(object value)
        {
            if (typeof(T) == typeof(AndroidJavaObject))
            {
                return (T)(object)new AndroidJavaObject(value);
            }
            return (T)value;
        }

        internal static object Bridge(Type type, object target, string methodName, object[] args)
        {
            BindingFlags flags = BindingFlags.Public | (target == null ? BindingFlags.Static : BindingFlags.Instance);
            foreach (MethodInfo m in type.GetMethods(flags))
            {
                ParameterInfo[] ps = m.GetParameters();
                if (m.Name != methodName || ps.Length != args.Length)
                {
                    continue;
                }
                object[] values = new object[args.Length];
                for (int i = 0; i < args.Length; i++)
                {
                    values[i] = args[i] is AndroidJavaObject o && !ps[i].ParameterType.IsInstanceOfType(o) ? o.target : args[i];
                }
                try
                {
                    return m.Invoke(target, values);
                }
                catch (TargetInvocationException e)
                {
                    throw e.InnerException;
                }
            }
            throw new MissingMethodException(type.FullName, methodName);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(null)
        {
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                type = type ?? a.GetType(className);
            }
            if (type == null)
            {
                throw new Exception("java.lang.ClassNotFoundException: " + className);
            }
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Bridge(type, null, methodName, args);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return Convert<T>(Bridge(type, null, methodName, args));
        }

        public T GetStatic<T>(string fieldName)
        {
            FieldInfo f = type.GetField(fieldName, BindingFlags.Public | BindingFlags.Static);
            return Convert<T>(f.GetValue(null));
        }
    }

    public class AndroidJavaProxy
    {
        public readonly string javaInterfaceName;

        public AndroidJavaProxy(string javaInterface)
        {
            javaInterfaceName = javaInterface;
        }

        /// <summary>The Java side calls the listener method of this name; Java objects arrive wrapped.</summary>
        public virtual AndroidJavaObject Invoke(string methodName, object[] args)
        {
            object[] wrapped = new object[args.Length];
            for (int i = 0; i < args.Length; i++)
            {
                wrapped[i] = args[i] == null || args[i] is string || args[i].GetType().IsPrimitive ? args[i] : new AndroidJavaObject(args[i]);
            }
            AndroidJavaObject.Bridge(GetType(), this, methodName, wrapped);
            // The return value of the listener method is dropped and null always goes back,
            // whereas Unity converts what the method returns and passes it back to the Java side.
            return null;
        }
    }
}
