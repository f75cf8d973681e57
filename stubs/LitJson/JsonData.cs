// Stand-in for LitJson's JsonData (LitJson, public domain): a JSON value; objects keep their keys in insertion order.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;

namespace LitJson
{
	public class JsonData : IJsonWrapper
	{
		JsonType type;
		object value;
		List<JsonData> list;
		OrderedDictionary dict;

		public JsonData() { }
		public JsonData(bool boolean) { type = JsonType.Boolean; value = boolean; }
		public JsonData(int number) { type = JsonType.Int; value = number; }
		public JsonData(long number) { type = JsonType.Long; value = number; }
		public JsonData(double number) { type = JsonType.Double; value = number; }
		public JsonData(string str) { type = JsonType.String; value = str; }

		public static implicit operator JsonData(string data) { return new JsonData(data); }

		public JsonType GetJsonType() { return type; }

		public void SetJsonType(JsonType type)
		{
			if (this.type == type) return;
			this.type = type;
			list = type == JsonType.Array ? new List<JsonData>() : null;
			dict = type == JsonType.Object ? new OrderedDictionary() : null;
			value = type switch
			{
				JsonType.Boolean => false,
				JsonType.Int => 0,
				JsonType.Long => 0L,
				JsonType.Double => 0.0,
				_ => null,
			};
		}

		OrderedDictionary Dict()
		{
			if (type == JsonType.None) SetJsonType(JsonType.Object);
			if (type != JsonType.Object) throw new InvalidOperationException("Instance of JsonData is not a dictionary");
			return dict;
		}

		List<JsonData> List()
		{
			if (type == JsonType.None) SetJsonType(JsonType.Array);
			if (type != JsonType.Array) throw new InvalidOperationException("Instance of JsonData is not a list");
			return list;
		}

		ICollection Collection()
		{
			if (type == JsonType.Array) return list;
			if (type == JsonType.Object) return dict;
			throw new InvalidOperationException("The JsonData instance has to be initialized first");
		}

		static JsonData ToJsonData(object obj)
		{
			return obj switch
			{
				null => null,
				JsonData d => d,
				bool b => new JsonData(b),
				int i => new JsonData(i),
				long l => new JsonData(l),
				string s => new JsonData(s),
				_ => new JsonData(Convert.ToDouble(obj, CultureInfo.InvariantCulture)),
			};
		}

		public JsonData this[string prop_name]
		{
			get
			{
				OrderedDictionary d = Dict();
				if (!d.Contains(prop_name)) throw new KeyNotFoundException("The given key '" + prop_name + "' was not present in the dictionary.");
				return (JsonData)d[prop_name];
			}
			set { Dict()[prop_name] = value; }
		}

		public JsonData this[int index]
		{
			get { Collection(); return type == JsonType.Array ? list[index] : (JsonData)dict[index]; }
			set { Collection(); if (type == JsonType.Array) list[index] = value; else dict[index] = value; }
		}

		public int Count { get { return Collection().Count; } }

		public int Add(object value) { List<JsonData> l = List(); l.Add(ToJsonData(value)); return l.Count - 1; }
		public void Clear() { if (type == JsonType.Array) list.Clear(); else if (type == JsonType.Object) dict.Clear(); }

		public void ToJson(JsonWriter writer)
		{
			switch (type)
			{
				case JsonType.String: writer.Write((string)value); break;
				case JsonType.Boolean: writer.Write((bool)value); break;
				case JsonType.Int: writer.Write((int)value); break;
				case JsonType.Long: writer.Write((long)value); break;
				case JsonType.Double: writer.Write((double)value); break;
				case JsonType.Array:
					writer.WriteArrayStart();
					foreach (JsonData item in list) Write(item, writer);
					writer.WriteArrayEnd();
					break;
				case JsonType.Object:
					writer.WriteObjectStart();
					foreach (DictionaryEntry e in dict)
					{
						writer.WritePropertyName((string)e.Key);
						Write((JsonData)e.Value, writer);
					}
					writer.WriteObjectEnd();
					break;
			}
		}

		static void Write(JsonData data, JsonWriter writer)
		{
			if (data == null) writer.Write((string)null);
			else data.ToJson(writer);
		}

		public override string ToString()
		{
			return type switch
			{
				JsonType.Array => "JsonData array",
				JsonType.Object => "JsonData object",
				JsonType.None => "Uninitialized JsonData",
				_ => value.ToString(),
			};
		}

		bool ICollection.IsSynchronized { get { return false; } }
		object ICollection.SyncRoot { get { return this; } }
		void ICollection.CopyTo(Array array, int index) { Collection().CopyTo(array, index); }
		IEnumerator IEnumerable.GetEnumerator() { return Collection().GetEnumerator(); }

		bool IList.IsFixedSize { get { return false; } }
		bool IList.IsReadOnly { get { return false; } }
		object IList.this[int index] { get { return this[index]; } set { this[index] = ToJsonData(value); } }
		bool IList.Contains(object value) { return List().Contains(ToJsonData(value)); }
		int IList.IndexOf(object value) { return List().IndexOf(ToJsonData(value)); }
		void IList.Insert(int index, object value) { List().Insert(index, ToJsonData(value)); }
		void IList.Remove(object value) { List().Remove(ToJsonData(value)); }
		void IList.RemoveAt(int index) { List().RemoveAt(index); }

		bool IDictionary.IsFixedSize { get { return false; } }
		bool IDictionary.IsReadOnly { get { return false; } }
		ICollection IDictionary.Keys { get { return Dict().Keys; } }
		ICollection IDictionary.Values { get { return Dict().Values; } }
		object IDictionary.this[object key] { get { return Dict()[key]; } set { Dict()[key] = ToJsonData(value); } }
		void IDictionary.Add(object key, object value) { Dict().Add((string)key, ToJsonData(value)); }
		bool IDictionary.Contains(object key) { return Dict().Contains(key); }
		void IDictionary.Remove(object key) { Dict().Remove(key); }
		IDictionaryEnumerator IDictionary.GetEnumerator() { return Dict().GetEnumerator(); }

		object IOrderedDictionary.this[int index] { get { return Dict()[index]; } set { Dict()[index] = ToJsonData(value); } }
		void IOrderedDictionary.Insert(int index, object key, object value) { Dict().Insert(index, (string)key, ToJsonData(value)); }
		void IOrderedDictionary.RemoveAt(int index) { Dict().RemoveAt(index); }
		IDictionaryEnumerator IOrderedDictionary.GetEnumerator() { return Dict().GetEnumerator(); }
	}
}
