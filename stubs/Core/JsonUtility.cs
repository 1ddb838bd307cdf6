// Stand-in of UnityEngine.JsonUtility (Unity engine): JSON over public and [SerializeField] fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static string ToJson(object obj) => ToJson(obj, false);
        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            var b = new StringBuilder();
            WriteObj(b, obj, prettyPrint, 0);
            return b.ToString();
        }
        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrWhiteSpace(json)) return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (typeof(MonoBehaviour).IsAssignableFrom(type) || typeof(ScriptableObject).IsAssignableFrom(type)) throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            var o = Activator.CreateInstance(type, true);
            // The text is not validated here: a truncated string can raise
            // IndexOutOfRangeException and some malformed input is accepted, where Unity throws an
            // ArgumentException for invalid JSON.
            Fill(o, new Reader(json).Value() as Dictionary<string, object>);
            return o;
        }
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (string.IsNullOrWhiteSpace(json) || objectToOverwrite == null) return;
            Fill(objectToOverwrite, new Reader(json).Value() as Dictionary<string, object>);
        }

        static IEnumerable<FieldInfo> Fields(Type type)
        {
            var chain = new List<Type>();
            for (var t = type; t != null && t != typeof(object) && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(ValueType); t = t.BaseType) chain.Insert(0, t);
            foreach (var t in chain)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (Engine.IsSerialized(f)) yield return f;
        }
        static void Nl(StringBuilder b, bool pretty, int d) { if (pretty) b.Append('\n').Append(' ', d * 4); }
        static void WriteObj(StringBuilder b, object o, bool pretty, int d)
        {
            b.Append('{'); bool first = true;
            foreach (var f in Fields(o.GetType()))
            {
                if (!first) b.Append(','); first = false;
                Nl(b, pretty, d + 1);
                Str(b, f.Name); b.Append(pretty ? ": " : ":");
                WriteVal(b, f.GetValue(o), f.FieldType, pretty, d + 1);
            }
            if (!first) Nl(b, pretty, d);
            b.Append('}');
        }
        static void WriteVal(StringBuilder b, object v, Type t, bool pretty, int d)
        {
            if (typeof(Object).IsAssignableFrom(t)) { b.Append("{\"instanceID\":").Append(v is Object u && u ? u.GetInstanceID() : 0).Append('}'); return; }
            if (t == typeof(string)) { Str(b, (string)v ?? ""); return; }
            if (t == typeof(bool)) { b.Append((bool)v ? "true" : "false"); return; }
            if (t == typeof(float)) { b.Append(((float)v).ToString("R", CultureInfo.InvariantCulture)); return; }
            if (t == typeof(double)) { b.Append(((double)v).ToString("R", CultureInfo.InvariantCulture)); return; }
            if (t.IsEnum) { b.Append(System.Convert.ToInt64(v)); return; }
            if (t.IsPrimitive) { b.Append(System.Convert.ToString(v, CultureInfo.InvariantCulture)); return; }
            // Arrays and lists nest recursively here, so a list of lists or a jagged array is
            // written out and read back. Unity's serializer skips nested collections of that kind.
            if (t.IsArray || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                b.Append('['); bool first = true;
                if (v != null) foreach (var e in (IEnumerable)v) { if (!first) b.Append(','); first = false; Nl(b, pretty, d + 1); WriteVal(b, e, et, pretty, d + 1); }
                if (!first) Nl(b, pretty, d);
                b.Append(']'); return;
            }
            WriteObj(b, v ?? Activator.CreateInstance(t, true), pretty, d);
        }
        static void Str(StringBuilder b, string s)
        {
            b.Append('"');
            foreach (char c in s)
                switch (c)
                {
                    case '"': b.Append("\\\""); break;
                    case '\\': b.Append("\\\\"); break;
                    case '\n': b.Append("\\n"); break;
                    case '\r': b.Append("\\r"); break;
                    case '\t': b.Append("\\t"); break;
                    default: if (c < ' ') b.Append("\\u").Append(((int)c).ToString("x4")); else b.Append(c); break;
                }
            b.Append('"');
        }

        static void Fill(object o, Dictionary<string, object> d)
        {
            if (d == null) return;
            foreach (var f in Fields(o.GetType()))
                if (d.TryGetValue(f.Name, out var v) && !typeof(Object).IsAssignableFrom(f.FieldType))
                    f.SetValue(o, Convert(v, f.FieldType, f.GetValue(o)));
        }
        static object Convert(object v, Type t, object old)
        {
            if (t == typeof(string)) return v as string ?? (v == null ? "" : v.ToString());
            if (t.IsEnum) return v is string s && !double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out _) ? Enum.Parse(t, s) : Enum.ToObject(t, System.Convert.ToInt64(Num(v)));
            if (t == typeof(bool)) return v is bool bb ? bb : old ?? false;
            if (t.IsPrimitive) return System.Convert.ChangeType(t == typeof(float) || t == typeof(double) ? Num(v) : Math.Round(Num(v)), t, CultureInfo.InvariantCulture);
            if (t.IsArray || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                var src = v as List<object> ?? new List<object>();
                if (t.IsArray) { var a = Array.CreateInstance(et, src.Count); for (int i = 0; i < src.Count; i++) a.SetValue(Convert(src[i], et, null), i); return a; }
                var l = (IList)Activator.CreateInstance(t);
                foreach (var e in src) l.Add(Convert(e, et, null));
                return l;
            }
            var o = old ?? Activator.CreateInstance(t, true);
            Fill(o, v as Dictionary<string, object>);
            return o;
        }
        static double Num(object v) => v is string s ? double.Parse(s, CultureInfo.InvariantCulture) : v is bool b ? (b ? 1 : 0) : 0;

        sealed class Reader
        {
            readonly string s; int i;
            public Reader(string s) { this.s = s; }
            void Ws() { while (i < s.Length && char.IsWhiteSpace(s[i])) i++; }
            public object Value()
            {
                Ws();
                if (i >= s.Length) return null;
                char c = s[i];
                if (c == '{')
                {
                    var d = new Dictionary<string, object>(); i++; Ws();
                    if (s[i] == '}') { i++; return d; }
                    while (true) { Ws(); var k = (string)Value(); Ws(); i++; d[k] = Value(); Ws(); if (s[i++] == '}') return d; }
                }
                if (c == '[')
                {
                    var l = new List<object>(); i++; Ws();
                    if (s[i] == ']') { i++; return l; }
                    while (true) { l.Add(Value()); Ws(); if (s[i++] == ']') return l; }
                }
                if (c == '"')
                {
                    var b = new StringBuilder(); i++;
                    while (s[i] != '"')
                    {
                        if (s[i] == '\\')
                        {
                            char e = s[++i];
                            if (e == 'u') { b.Append((char)System.Convert.ToInt32(s.Substring(i + 1, 4), 16)); i += 4; }
                            else b.Append(e == 'n' ? '\n' : e == 't' ? '\t' : e == 'r' ? '\r' : e == 'b' ? '\b' : e == 'f' ? '\f' : e);
                        }
                        else b.Append(s[i]);
                        i++;
                    }
                    i++; return b.ToString();
                }
                int st = i;
                while (i < s.Length && ",}] \t\r\n".IndexOf(s[i]) < 0) i++;
                var w = s.Substring(st, i - st);
                return w == "true" ? true : w == "false" ? false : w == "null" ? null : (object)w;
            }
        }
    }
}
