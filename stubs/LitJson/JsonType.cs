// Stand-in for LitJson's JsonType and IJsonWrapper (LitJson, public domain): the kinds of JSON value and the interface JsonData implements.
using System.Collections;
using System.Collections.Specialized;

namespace LitJson
{
	public enum JsonType { None, Object, Array, String, Int, Long, Double, Boolean }

	public interface IJsonWrapper : IList, IOrderedDictionary
	{
		void ToJson(JsonWriter writer);
	}
}
