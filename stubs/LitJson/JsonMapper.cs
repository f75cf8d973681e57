// Stand-in for LitJson's JsonMapper (LitJson, public domain): maps objects to JSON and back by reflection; parsing is System.Text.Json's.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace LitJson
{
	public class JsonMapper
	{
		static readonly JsonDocumentOptions options = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };

		public static string ToJson(object obj)
		{
			JsonWriter writer = new JsonWriter();
			WriteValue(obj, writer);
			return writer.ToString();
		}

		public static void ToJson(object obj, JsonWriter writer)
		{
			WriteValue(obj, writer);
		}

		public static JsonData ToObject(string json) { return (JsonData)Parse(json, typeof(JsonData)); }
		public static T ToObject<T>(TextReader reader) { return (T)Parse(reader.ReadToEnd(), typeof(T)); }

		static object Parse(string json, Type type)
		{
			using (JsonDocument doc = JsonDocument.Parse(json, options))
				return Import(doc.RootElement, type);
		}

		static object Import(JsonElement e, Type type)
		{
			Type t = Nullable.GetUnderlyingType(type) ?? type;
			if (e.ValueKind == JsonValueKind.Null) return null;
			if (t == typeof(JsonData)) return ToData(e);
			switch (e.ValueKind)
			{
				case JsonValueKind.String:
					if (t.IsEnum) return Enum.Parse(t, e.GetString());
					return t == typeof(object) ? e.GetString() : Convert.ChangeType(e.GetString(), t, CultureInfo.InvariantCulture);
				case JsonValueKind.True:
				case JsonValueKind.False:
					return Convert.ChangeType(e.GetBoolean(), t == typeof(object) ? typeof(bool) : t);
				case JsonValueKind.Number:
					object n = Number(e);
					if (t.IsEnum) return Enum.ToObject(t, n);
					return t == typeof(object) ? n : Convert.ChangeType(n, t, CultureInfo.InvariantCulture);
				case JsonValueKind.Array:
					if (t.IsArray)
					{
						Type elem = t.GetElementType();
						Array array = Array.CreateInstance(elem, e.GetArrayLength());
						int i = 0;
						foreach (JsonElement item in e.EnumerateArray()) array.SetValue(Import(item, elem), i++);
						return array;
					}
					IList list = (IList)Activator.CreateInstance(t);
					Type itemType = t.IsGenericType ? t.GetGenericArguments()[0] : typeof(object);
					foreach (JsonElement item in e.EnumerateArray()) list.Add(Import(item, itemType));
					return list;
				default:
					object obj = Activator.CreateInstance(t);
					if (obj is IDictionary dict)
					{
						Type[] args = t.IsGenericType ? t.GetGenericArguments() : new[] { typeof(string), typeof(object) };
						foreach (JsonProperty p in e.EnumerateObject())
							dict[args[0].IsEnum ? Enum.Parse(args[0], p.Name) : Convert.ChangeType(p.Name, args[0], CultureInfo.InvariantCulture)] = Import(p.Value, args[1]);
						return obj;
					}
					foreach (JsonProperty p in e.EnumerateObject())
					{
						FieldInfo f = t.GetField(p.Name, BindingFlags.Public | BindingFlags.Instance);
						PropertyInfo pi = f == null ? t.GetProperty(p.Name, BindingFlags.Public | BindingFlags.Instance) : null;
						if (f != null) f.SetValue(obj, Import(p.Value, f.FieldType));
						else if (pi != null && pi.CanWrite) pi.SetValue(obj, Import(p.Value, pi.PropertyType));
					}
					return obj;
			}
		}

		static object Number(JsonElement e)
		{
			if (e.TryGetInt32(out int i)) return i;
			if (e.TryGetInt64(out long l)) return l;
			return e.GetDouble();
		}

		static JsonData ToData(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					JsonData obj = new JsonData();
					obj.SetJsonType(JsonType.Object);
					foreach (JsonProperty p in e.EnumerateObject()) obj[p.Name] = ToData(p.Value);
					return obj;
				case JsonValueKind.Array:
					JsonData array = new JsonData();
					array.SetJsonType(JsonType.Array);
					foreach (JsonElement item in e.EnumerateArray()) array.Add(ToData(item));
					return array;
				case JsonValueKind.String: return new JsonData(e.GetString());
				case JsonValueKind.True: return new JsonData(true);
				case JsonValueKind.False: return new JsonData(false);
				case JsonValueKind.Number:
					object n = Number(e);
					return n is int i ? new JsonData(i) : n is long l ? new JsonData(l) : new JsonData((double)n);
				default: return null;
			}
		}

		static void WriteValue(object obj, JsonWriter writer)
		{
			switch (obj)
			{
				case null: writer.Write((string)null); return;
				case IJsonWrapper w: w.ToJson(writer); return;
				case string s: writer.Write(s); return;
				case bool b: writer.Write(b); return;
				case char c: writer.Write(c.ToString()); return;
				case double or float: writer.Write(Convert.ToDouble(obj)); return;
				case decimal m: writer.Write(m); return;
				case ulong u: writer.Write(u); return;
				case Enum: writer.Write(Convert.ToInt64(obj)); return;
				case IConvertible when obj is int or long or short or ushort or uint or byte or sbyte: writer.Write(Convert.ToInt64(obj)); return;
				case IDictionary dict:
					writer.WriteObjectStart();
					foreach (DictionaryEntry entry in dict)
					{
						writer.WritePropertyName(Convert.ToString(entry.Key, CultureInfo.InvariantCulture));
						WriteValue(entry.Value, writer);
					}
					writer.WriteObjectEnd();
					return;
				case IEnumerable list:
					writer.WriteArrayStart();
					foreach (object item in list) WriteValue(item, writer);
					writer.WriteArrayEnd();
					return;
			}
			Type t = obj.GetType();
			writer.WriteObjectStart();
			foreach (PropertyInfo p in t.GetProperties(BindingFlags.Public | BindingFlags.Instance))
			{
				if (!p.CanRead || p.GetIndexParameters().Length > 0) continue;
				writer.WritePropertyName(p.Name);
				WriteValue(p.GetValue(obj), writer);
			}
			foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				writer.WritePropertyName(f.Name);
				WriteValue(f.GetValue(obj), writer);
			}
			writer.WriteObjectEnd();
		}
	}
}
