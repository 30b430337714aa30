// Stand-in for Unity's Android Java bridge: AndroidJavaObject/AndroidJavaClass dispatch by Java class name to the
// C# device stand-ins in UnityEngine.Devices (by method name, through reflection); AndroidJavaProxy receives
// Java interface calls through Invoke, as in Unity.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Devices;

namespace UnityEngine
{
    public sealed class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message) : base(message)
        {
        }
    }

    public class AndroidJavaObject
    {
        /// <summary>Java class name to its stand-in; a class without members to call maps to object.</summary>
        private static readonly Dictionary<string, Type> classes = new Dictionary<string, Type>
        {
            ["com.unity3d.player.UnityPlayer"] = typeof(UnityPlayer),
            ["com.example.hoinprinterlib.HoinPrinter"] = typeof(HoinPrinter),
            ["com.example.hoinprinterlib.module.PrinterEvent"] = typeof(object),
            ["android.bluetooth.BluetoothAdapter"] = typeof(BluetoothAdapter),
        };

        private readonly Type type;
        private readonly object instance;

        public AndroidJavaObject(string className, params object[] args)
        {
            type = ClassOf(className);
            instance = Activator.CreateInstance(type, args.Select(Unwrap).ToArray());
        }

        /// <summary>For AndroidJavaClass: the class itself, no instance.</summary>
        internal AndroidJavaObject(string className, bool classOnly)
        {
            type = ClassOf(className);
        }

        internal AndroidJavaObject(object device)
        {
            instance = device;
            type = device.GetType();
        }

        private static Type ClassOf(string className)
        {
            return classes.TryGetValue(className, out var t) ? t : throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);
        }

        private static object Unwrap(object arg)
        {
            return arg is AndroidJavaObject o && o.instance != null ? o.instance : arg;
        }

        private static ReturnType Wrap<ReturnType>(object result)
        {
            if (result == null)
            {
                return default;
            }
            if (typeof(ReturnType) == typeof(AndroidJavaObject))
            {
                return (ReturnType)(object)(result as AndroidJavaObject ?? new AndroidJavaObject(result));
            }
            if (typeof(ReturnType) == typeof(AndroidJavaObject[]))
            {
                return (ReturnType)(object)((Array)result).Cast<object>().Select(o => new AndroidJavaObject(o)).ToArray();
            }
            return (ReturnType)result;
        }

        private object Invoke(bool isStatic, string methodName, object[] args)
        {
            var flags = BindingFlags.Public | (isStatic ? BindingFlags.Static : BindingFlags.Instance);
            // Takes the first public method with that name and argument count, whereas Unity picks
            // the Java overload by argument types.
            var m = type.GetMethods(flags).FirstOrDefault(x => x.Name == methodName && x.GetParameters().Length == args.Length);
            if (m == null || (!isStatic && instance == null))
            {
                throw new AndroidJavaException("java.lang.NoSuchMethodError: " + methodName);
            }
            try
            {
                return m.Invoke(isStatic ? null : instance, args.Select(Unwrap).ToArray());
            }
            catch (TargetInvocationException e)
            {
                // The called method's own exception surfaces unchanged, where Unity reports Java
                // exceptions as AndroidJavaException.
                throw e.InnerException;
            }
        }

        public void Call(string methodName, params object[] args)
        {
            Invoke(false, methodName, args);
        }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            return Wrap<ReturnType>(Invoke(false, methodName, args));
        }

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
        {
            return Wrap<ReturnType>(Invoke(true, methodName, args));
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            // Reads a public static C# property, where Unity reads a Java static field.
            var p = type.GetProperty(fieldName, BindingFlags.Public | BindingFlags.Static);
            if (p == null)
            {
                throw new AndroidJavaException("java.lang.NoSuchFieldError: " + fieldName);
            }
            return Wrap<FieldType>(p.GetValue(null));
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, true)
        {
        }
    }

    /// <summary>A C# implementation of a Java interface; the Java side calls it through Invoke.</summary>
    public class AndroidJavaProxy
    {
        /// <summary>
        /// The interface name is ignored, unlike Unity, which uses it to build the Java proxy.
        /// </summary>
        public AndroidJavaProxy(string javaInterface)
        {
        }

        /// <summary>Calls this object's public method of that name and argument count, as Unity does.</summary>
        public virtual AndroidJavaObject Invoke(string methodName, object[] args)
        {
            var m = GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .FirstOrDefault(x => x.Name == methodName && x.GetParameters().Length == args.Length);
            if (m == null)
            {
                throw new AndroidJavaException("No such proxy method: " + methodName);
            }
            try
            {
                return m.Invoke(this, args) as AndroidJavaObject;
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }
    }
}
