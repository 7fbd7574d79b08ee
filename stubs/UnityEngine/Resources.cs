// Stand-in for Unity's Resources (UnityEngine): data assets from Resources/<path>.json, blank placeholders for art.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<(string, Type), Object> _cache = new Dictionary<(string, Type), Object>();
        private static readonly JsonSerializerSettings _settings = new JsonSerializerSettings
        {
            ContractResolver = new UnityContractResolver(),
            Converters = { new SpriteConverter() },
        };

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        public static Object Load(string path, Type type)
        {
            if (_cache.TryGetValue((path, type), out Object o)) return o;
            // Only ScriptableObject types load data here; GameObjects, components and abstract
            // types give null, unlike Unity, which can load prefabs, and any other type gets a
            // blank new instance.
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
                if (!File.Exists(file)) return null;
                o = (Object)JsonConvert.DeserializeObject(File.ReadAllText(file), type, _settings);
            }
            else if (type == typeof(Object) || type.IsAbstract || typeof(Component).IsAssignableFrom(type) || type == typeof(GameObject)) return null;
            else o = (Object)Activator.CreateInstance(type, true);
            o.name = Path.GetFileName(path);
            return _cache[(path, type)] = o;
        }

        internal static void Clear() { _cache.Clear(); }

        // Unity's serialization rules: public or [SerializeField] fields, no properties.
        private class UnityContractResolver : DefaultContractResolver
        {
            protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization)
            {
                List<JsonProperty> list = new List<JsonProperty>();
                for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (!Engine.Serialized(f) || list.Any(p => p.PropertyName == f.Name)) continue;
                        JsonProperty p = CreateProperty(f, memberSerialization);
                        p.Readable = p.Writable = true;
                        list.Add(p);
                    }
                return list;
            }
        }

        private class SpriteConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType) { return objectType == typeof(Sprite); }
            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                // A sprite becomes a blank object that carries only the JSON string as its name,
                // unlike Unity, which loads the sprite's art.
                return reader.TokenType == JsonToken.Null ? null : new Sprite { name = reader.Value?.ToString() ?? "" };
            }
            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) { writer.WriteValue(((Sprite)value).name); }
        }
    }
}
