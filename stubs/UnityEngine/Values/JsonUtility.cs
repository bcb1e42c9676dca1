// Stand-in for Unity: JsonUtility and ISerializationCallbackReceiver (Unity's field rules on Newtonsoft.Json).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }

    public static class JsonUtility
    {
        public static string ToJson(object obj) => ToJson(obj, false);
        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            var sw = new StringWriter();
            bool was = writing;
            writing = true;
            try
            {
                using (var w = new JsonTextWriter(sw) { Formatting = prettyPrint ? Formatting.Indented : Formatting.None, Indentation = 4 })
                    Serializer.Serialize(w, obj);
            }
            finally { writing = was; }
            return sw.ToString();
        }

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
        /// <summary>
        /// Any type is passed on to Newtonsoft.Json here. Unity's FromJson throws ArgumentException
        /// for a type derived from UnityEngine.Object, such as a MonoBehaviour or ScriptableObject,
        /// because such objects can only be filled through FromJsonOverwrite.
        /// </summary>
        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return type.IsValueType ? Activator.CreateInstance(type) : null;
            try { return Serializer.Deserialize(new JsonTextReader(new StringReader(json)), type); }
            catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message, e); }
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (string.IsNullOrEmpty(json)) return;
            try { Serializer.Populate(new JsonTextReader(new StringReader(json)), objectToOverwrite); }
            catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message, e); }
        }

        [ThreadStatic] static bool writing;
        /// <summary>
        /// A reference loop is cut here at the repeated object. Unity's serializer instead follows
        /// plain class fields to a depth of ten levels and warns when it goes past that.
        /// </summary>
        static readonly JsonSerializer Serializer = JsonSerializer.Create(new JsonSerializerSettings
        {
            ContractResolver = new UnityFieldResolver(),
            ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
            DateParseHandling = DateParseHandling.None,
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
        });

        static bool IsList(Type t) => t.IsArray ? t.GetArrayRank() == 1 : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        static Type Element(Type t) => t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];

        // What Unity's serializer stores in a field: primitives, strings, enums, [Serializable]
        // structs/classes of user code or the engine, and one-level arrays/lists of those.
        // UnityEngine.Object references (written as instance ids by Unity) are skipped here.
        static bool CanStore(Type t, bool inList = false)
        {
            if (IsList(t)) return !inList && CanStore(Element(t), true);
            if (t.IsPrimitive || t == typeof(string) || t.IsEnum) return t != typeof(IntPtr) && t != typeof(UIntPtr);
            return !t.IsAbstract && !t.IsInterface && t.Assembly != typeof(object).Assembly
                && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
                && t.IsDefined(typeof(SerializableAttribute), false);
        }

        static object Empty(Type t)
        {
            if (t == typeof(string)) return "";
            return t.IsArray ? Array.CreateInstance(t.GetElementType(), 0) : Eng.New(t);
        }

        sealed class UnityFieldResolver : DefaultContractResolver
        {
            protected override JsonContract CreateContract(Type t) =>
                t.IsPrimitive || t == typeof(string) || t.IsEnum || IsList(t) || t == typeof(object) ? base.CreateContract(t) : CreateObjectContract(t);

            protected override JsonObjectContract CreateObjectContract(Type t)
            {
                var c = base.CreateObjectContract(t);
                if (c.DefaultCreator == null) c.DefaultCreator = () => RuntimeHelpers.GetUninitializedObject(t);
                if (typeof(ISerializationCallbackReceiver).IsAssignableFrom(t))
                {
                    c.OnSerializingCallbacks.Add((o, _) => ((ISerializationCallbackReceiver)o).OnBeforeSerialize());
                    c.OnDeserializedCallbacks.Add((o, _) => ((ISerializationCallbackReceiver)o).OnAfterDeserialize());
                }
                return c;
            }

            // Base class fields first; engine base classes (Object, Component, MonoBehaviour...) hold none.
            protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization ms)
            {
                var chain = new List<Type>();
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                    if (!(t.Assembly == typeof(Object).Assembly && typeof(Object).IsAssignableFrom(t))) chain.Insert(0, t);
                var props = new JsonPropertyCollection(type);
                foreach (Type t in chain)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if ((!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) || f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly || !CanStore(f.FieldType)) continue;
                        JsonProperty p = CreateProperty(f, ms);
                        p.Readable = p.Writable = true;
                        p.Ignored = false;
                        Type ft = f.FieldType;
                        var inner = p.ValueProvider;
                        p.ValueProvider = new NullAsEmpty(inner, ft);
                        p.ObjectCreationHandling = typeof(IList).IsAssignableFrom(ft) ? ObjectCreationHandling.Replace : ObjectCreationHandling.Reuse;
                        props.AddProperty(p);
                    }
                return props;
            }
        }

        // Unity never writes null: a null string, list or object is written as an empty one
        // (the field itself stays null).
        sealed class NullAsEmpty : IValueProvider
        {
            readonly IValueProvider inner; readonly Type type;
            public NullAsEmpty(IValueProvider inner, Type type) { this.inner = inner; this.type = type; }
            public object GetValue(object target) => inner.GetValue(target) ?? (writing ? Empty(type) : null);
            public void SetValue(object target, object value) => inner.SetValue(target, value);
        }
    }
}
