// Stand-in for LitJson's JsonWriter (LitJson, public domain): writes JSON text, compact or pretty-printed.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace LitJson
{
	public class JsonWriter
	{
		readonly TextWriter writer;
		readonly StringBuilder builder;
		readonly Stack<int> counts = new Stack<int>();
		bool afterName;

		public bool PrettyPrint { get; set; }

		public JsonWriter() : this(new StringBuilder()) { }
		public JsonWriter(StringBuilder sb) : this(new StringWriter(sb)) { builder = sb; }
		public JsonWriter(TextWriter writer) { this.writer = writer; }

		public override string ToString() { return builder == null ? string.Empty : builder.ToString(); }

		void BeginValue()
		{
			if (afterName) { afterName = false; return; }
			if (counts.Count == 0) return;
			int n = counts.Pop();
			if (n > 0) writer.Write(',');
			counts.Push(n + 1);
			if (PrettyPrint) NewLine();
		}

		void NewLine()
		{
			writer.Write('\n');
			writer.Write(new string(' ', counts.Count * 4));
		}

		void Close(char c)
		{
			int n = counts.Pop();
			if (PrettyPrint && n > 0) NewLine();
			writer.Write(c);
		}

		public void WriteObjectStart() { BeginValue(); writer.Write('{'); counts.Push(0); }
		public void WriteObjectEnd() { Close('}'); }
		public void WriteArrayStart() { BeginValue(); writer.Write('['); counts.Push(0); }
		public void WriteArrayEnd() { Close(']'); }

		public void WritePropertyName(string name)
		{
			BeginValue();
			PutString(name);
			writer.Write(PrettyPrint ? " : " : ":");
			afterName = true;
		}

		public void Write(bool value) { BeginValue(); writer.Write(value ? "true" : "false"); }
		public void Write(int value) { BeginValue(); writer.Write(value.ToString(CultureInfo.InvariantCulture)); }
		public void Write(long value) { BeginValue(); writer.Write(value.ToString(CultureInfo.InvariantCulture)); }
		public void Write(ulong value) { BeginValue(); writer.Write(value.ToString(CultureInfo.InvariantCulture)); }
		public void Write(decimal value) { BeginValue(); writer.Write(value.ToString(CultureInfo.InvariantCulture)); }

		public void Write(double value)
		{
			BeginValue();
			string s = value.ToString("R", CultureInfo.InvariantCulture);
			writer.Write(s);
			if (s.IndexOf('.') < 0 && s.IndexOf('E') < 0) writer.Write(".0");
		}

		public void Write(string value)
		{
			BeginValue();
			if (value == null) writer.Write("null");
			else PutString(value);
		}

		void PutString(string s)
		{
			writer.Write('"');
			foreach (char c in s)
			{
				switch (c)
				{
					case '\n': writer.Write("\\n"); break;
					case '\r': writer.Write("\\r"); break;
					case '\t': writer.Write("\\t"); break;
					case '\f': writer.Write("\\f"); break;
					case '\b': writer.Write("\\b"); break;
					case '"': writer.Write("\\\""); break;
					case '\\': writer.Write("\\\\"); break;
					default:
						if (c >= ' ' && c <= '~') writer.Write(c);
						else writer.Write("\\u" + ((int)c).ToString("X4"));
						break;
				}
			}
			writer.Write('"');
		}
	}
}
