// Stand-in for the outside JSON library System.Net.Json (not served on any registry): only the members
// the program calls. Parsing and writing are handed on to Newtonsoft.Json.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace System.Net.Json
{
    /// <summary>A named JSON value; collections return their items from GetValue.</summary>
    public abstract class JsonObject
    {
        public string Name { get; set; }

        public abstract object GetValue();

        internal abstract void Write(JsonWriter writer);

        public override string ToString()
        {
            StringWriter text = new StringWriter(CultureInfo.InvariantCulture);
            using (JsonTextWriter writer = new JsonTextWriter(text))
            {
                writer.Formatting = JsonUtility.GenerateIndentedJsonText ? Formatting.Indented : Formatting.None;
                Write(writer);
            }
            return text.ToString();
        }
    }

    public class JsonStringValue : JsonObject
    {
        public string Value { get; set; }

        public JsonStringValue(string name, string value) { Name = name; Value = value; }

        public override object GetValue() { return Value; }

        internal override void Write(JsonWriter writer) { writer.WriteValue(Value); }
    }

    public class JsonNumericValue : JsonObject
    {
        public double Value { get; set; }

        public JsonNumericValue(string name, double value) { Name = name; Value = value; }

        public override object GetValue() { return Value; }

        internal override void Write(JsonWriter writer) { writer.WriteValue(Value); }
    }

    public class JsonBooleanValue : JsonObject
    {
        public bool? Value { get; set; }

        public JsonBooleanValue(string name, bool? value) { Name = name; Value = value; }

        public override object GetValue() { return Value; }

        internal override void Write(JsonWriter writer) { writer.WriteValue(Value); }
    }

    public class JsonNullValue : JsonObject
    {
        public JsonNullValue(string name) { Name = name; }

        public override object GetValue() { return null; }

        internal override void Write(JsonWriter writer) { writer.WriteNull(); }
    }

    /// <summary>A JSON object or array: an ordered list of named values.</summary>
    public abstract class JsonCollection : JsonObject, IEnumerable<JsonObject>
    {
        protected readonly List<JsonObject> items = new List<JsonObject>();

        public int Count { get { return items.Count; } }

        public void Add(JsonObject item) { items.Add(item); }

        public override object GetValue() { return items; }

        public IEnumerator<JsonObject> GetEnumerator() { return items.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return items.GetEnumerator(); }
    }

    public class JsonObjectCollection : JsonCollection
    {
        public JsonObjectCollection() { }

        public JsonObjectCollection(string name) { Name = name; }

        /// <summary>The member of that name, or null.</summary>
        public JsonObject this[string name]
        {
            get { return items.Find(o => o.Name == name); }
        }

        internal override void Write(JsonWriter writer)
        {
            writer.WriteStartObject();
            foreach (JsonObject o in items)
            {
                writer.WritePropertyName(o.Name ?? "");
                o.Write(writer);
            }
            writer.WriteEndObject();
        }
    }

    public class JsonArrayCollection : JsonCollection
    {
        public JsonArrayCollection() { }

        public JsonArrayCollection(string name) { Name = name; }

        internal override void Write(JsonWriter writer)
        {
            writer.WriteStartArray();
            foreach (JsonObject o in items)
                o.Write(writer);
            writer.WriteEndArray();
        }
    }

    public static class JsonUtility
    {
        /// <summary>Whether ToString writes indented text.</summary>
        public static bool GenerateIndentedJsonText { get; set; }
    }

    public class JsonTextParser
    {
        public JsonObject Parse(string text)
        {
            JsonTextReader reader = new JsonTextReader(new StringReader(text)) { DateParseHandling = DateParseHandling.None };
            return Convert(null, JToken.ReadFrom(reader));
        }

        private static JsonObject Convert(string name, JToken token)
        {
            switch (token.Type)
            {
                case JTokenType.Object:
                    JsonObjectCollection obj = new JsonObjectCollection(name);
                    foreach (JProperty p in ((JObject)token).Properties())
                        obj.Add(Convert(p.Name, p.Value));
                    return obj;
                case JTokenType.Array:
                    JsonArrayCollection array = new JsonArrayCollection(name);
                    foreach (JToken t in (JArray)token)
                        array.Add(Convert(null, t));
                    return array;
                case JTokenType.Integer:
                case JTokenType.Float:
                    return new JsonNumericValue(name, token.Value<double>());
                case JTokenType.Boolean:
                    return new JsonBooleanValue(name, token.Value<bool>());
                case JTokenType.Null:
                case JTokenType.Undefined:
                    return new JsonNullValue(name);
                default:
                    return new JsonStringValue(name, token.ToString());
            }
        }
    }
}
