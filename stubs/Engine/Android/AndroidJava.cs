// Stand-in for Unity's Android bridge (UnityEngine): AndroidJavaObject, AndroidJavaClass and
// AndroidJavaProxy. A Java class is the C# type whose full name is the Java class name (the
// Java-side stand-ins); methods, fields and proxy callbacks are found by name by reflection.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine {
    public class AndroidJavaObject : IDisposable {
        internal Type type;
        internal object obj;

        public AndroidJavaObject(string className, params object[] args) {
            type = FindClass(className);
            obj = Call(type.GetConstructors(), null, Unwrap(args), className);
        }

        protected AndroidJavaObject() {
        }

        /// <summary>Host-facing: wraps a Java-side object; null stays null.</summary>
        public static AndroidJavaObject Wrap(object javaObject) {
            return javaObject == null ? null : javaObject as AndroidJavaObject ?? new AndroidJavaObject { obj = javaObject, type = javaObject.GetType() };
        }

        public void Call(string methodName, params object[] args) {
            CallMethod(methodName, BindingFlags.Instance, args);
        }

        public T Call<T>(string methodName, params object[] args) {
            return (T)Convert(CallMethod(methodName, BindingFlags.Instance, args), typeof(T));
        }

        /// <summary>
        /// Dispose does nothing in this stub, whereas Unity's releases the object's Java reference.
        /// </summary>
        public virtual void Dispose() {
        }

        internal object CallMethod(string methodName, BindingFlags kind, object[] args) {
            MethodInfo[] methods = type.GetMethods(BindingFlags.Public | kind).Where(m => m.Name == methodName).ToArray();
            return Call(methods, kind == BindingFlags.Static ? null : obj, Unwrap(args), methodName);
        }

        internal static Type FindClass(string className) {
            Type found = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(className)).FirstOrDefault(t => t != null);
            if (found == null) {
                // A missing class, like a missing method below, throws a plain Exception here,
                // whereas Unity throws AndroidJavaException.
                throw new Exception("java.lang.ClassNotFoundException: " + className);
            }
            return found;
        }

        private static object[] Unwrap(object[] args) {
            return (args ?? new object[0]).Select(a => a is AndroidJavaObject ? ((AndroidJavaObject)a).obj : a).ToArray();
        }

        /// <summary>Calls the method (or constructor) that best takes the arguments, converted to its parameter types.</summary>
        internal static object Call(MethodBase[] candidates, object target, object[] args, string name) {
            // Overloads are picked here by argument count and by how many arguments fit each
            // parameter type, whereas Unity builds a JNI signature from the argument types.
            MethodBase method = candidates.Where(m => m.GetParameters().Length == args.Length)
                .OrderByDescending(m => m.GetParameters().Zip(args, (p, a) => a == null || p.ParameterType.IsInstanceOfType(a)).Count(fits => fits))
                .FirstOrDefault();
            if (method == null) {
                throw new Exception("java.lang.NoSuchMethodError: " + name);
            }
            ParameterInfo[] parameters = method.GetParameters();
            object[] converted = args.Select((a, i) => Convert(a, parameters[i].ParameterType)).ToArray();
            try {
                return method is ConstructorInfo ? ((ConstructorInfo)method).Invoke(converted) : method.Invoke(target, converted);
            } catch (TargetInvocationException e) {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        internal static object Convert(object value, Type type) {
            if (value == null) {
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            if (type.IsInstanceOfType(value)) {
                return value;
            }
            if (type == typeof(AndroidJavaObject)) {
                return Wrap(value);
            }
            AndroidJavaObject wrapped = value as AndroidJavaObject;
            if (wrapped != null && type.IsInstanceOfType(wrapped.obj)) {
                return wrapped.obj;
            }
            return type == typeof(string) ? value.ToString() : System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject {
        public AndroidJavaClass(string className) {
            type = FindClass(className);
        }

        public T GetStatic<T>(string fieldName) {
            FieldInfo field = type.GetField(fieldName, BindingFlags.Public | BindingFlags.Static);
            PropertyInfo property = type.GetProperty(fieldName, BindingFlags.Public | BindingFlags.Static);
            if (field == null && property == null) {
                throw new Exception("java.lang.NoSuchFieldError: " + fieldName);
            }
            return (T)Convert(field != null ? field.GetValue(null) : property.GetValue(null), typeof(T));
        }

        public void CallStatic(string methodName, params object[] args) {
            CallMethod(methodName, BindingFlags.Static, args);
        }

        public T CallStatic<T>(string methodName, params object[] args) {
            return (T)Convert(CallMethod(methodName, BindingFlags.Static, args), typeof(T));
        }
    }

    /// <summary>A Java interface implemented in C#: the Java side calls its methods by name.</summary>
    public class AndroidJavaProxy : IDisposable {
        public readonly string javaInterface;

        public AndroidJavaProxy(string javaInterface) {
            this.javaInterface = javaInterface;
        }

        /// <summary>
        /// Calls the (possibly private) method of that name, each Java object argument wrapped in
        /// an AndroidJavaObject; a returned object comes back wrapped.
        /// </summary>
        public virtual AndroidJavaObject Invoke(string methodName, object[] args) {
            List<MethodBase> methods = new List<MethodBase>();
            for (Type t = GetType(); t != typeof(AndroidJavaProxy); t = t.BaseType) {
                methods.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == methodName));
            }
            object[] wrapped = (args ?? new object[0]).Select(a => a == null || a is string || a.GetType().IsPrimitive ? a : AndroidJavaObject.Wrap(a)).ToArray();
            return AndroidJavaObject.Wrap(AndroidJavaObject.Call(methods.ToArray(), this, wrapped, methodName));
        }

        public virtual void Dispose() {
        }
    }
}
