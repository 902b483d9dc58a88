// Stand-in for the game server's client library: the typed key/value
// objects and arrays the program sends and reads, carried on the wire as plain JSON (LitJson).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using LitJson;

namespace Sfs2X.Entities.Data
{
	public interface ISFSObject
	{
		int GetInt (string key);
		long GetLong (string key);
		bool GetBool (string key);
		string GetText (string key);
		ISFSArray GetSFSArray (string key);
		ISFSObject GetSFSObject (string key);
		bool ContainsKey (string key);
		void PutLong (string key, long value);
		void PutUtfString (string key, string value);
		string ToJson ();
	}

	public interface ISFSArray : IEnumerable
	{
		int Count { get; }
	}

	public class SFSObject : ISFSObject
	{
		readonly Dictionary<string, object> values = new Dictionary<string, object> ();

		// Numbers convert between kinds (an int read as a float is fine); a missing key throws.
		public int GetInt (string key) { return Convert.ToInt32 (values [key], CultureInfo.InvariantCulture); }
		public long GetLong (string key) { return Convert.ToInt64 (values [key], CultureInfo.InvariantCulture); }
		public bool GetBool (string key) { return (bool)values [key]; }
		public float GetFloat (string key) { return Convert.ToSingle (values [key], CultureInfo.InvariantCulture); }
		// Text, arrays and objects of a missing key are null.
		public string GetText (string key) { return Find (key) as string; }
		public string GetUtfString (string key) { return Find (key) as string; }
		public ISFSArray GetSFSArray (string key) { return Find (key) as ISFSArray; }
		public ISFSObject GetSFSObject (string key) { return Find (key) as ISFSObject; }
		public bool ContainsKey (string key) { return values.ContainsKey (key); }
		public void PutInt (string key, int value) { values [key] = value; }
		public void PutLong (string key, long value) { values [key] = value; }
		public void PutBool (string key, bool value) { values [key] = value; }
		public void PutFloat (string key, float value) { values [key] = value; }
		public void PutDouble (string key, double value) { values [key] = value; }
		public void PutUtfString (string key, string value) { values [key] = value; }
		public void PutText (string key, string value) { values [key] = value; }
		public void PutSFSArray (string key, ISFSArray value) { values [key] = value; }
		public void PutSFSObject (string key, ISFSObject value) { values [key] = value; }

		object Find (string key)
		{
			object value;
			return values.TryGetValue (key, out value) ? value : null;
		}

		public string ToJson ()
		{
			JsonWriter writer = new JsonWriter ();
			Json.Write (writer, this);
			return writer.ToString ();
		}

		public static SFSObject FromJson (string json)
		{
			return (SFSObject)Json.Read (JsonMapper.ToObject (json));
		}

		internal IEnumerable<KeyValuePair<string, object>> Entries { get { return values; } }
		internal void Set (string key, object value) { values [key] = value; }
	}

	public class SFSArray : ISFSArray
	{
		readonly List<object> items = new List<object> ();

		public int Count { get { return items.Count; } }
		public void AddSFSObject (ISFSObject value) { items.Add (value); }
		public IEnumerator GetEnumerator () { return items.GetEnumerator (); }

		internal void Add (object value) { items.Add (value); }
	}

	// Plain JSON both ways: whole numbers, numbers with a decimal point, text, bools, objects, arrays.
	static class Json
	{
		public static void Write (JsonWriter writer, object value)
		{
			if (value == null) {
				writer.Write (null);
			} else if (value is SFSObject) {
				writer.WriteObjectStart ();
				foreach (KeyValuePair<string, object> entry in ((SFSObject)value).Entries) {
					writer.WritePropertyName (entry.Key);
					Write (writer, entry.Value);
				}
				writer.WriteObjectEnd ();
			} else if (value is SFSArray) {
				writer.WriteArrayStart ();
				foreach (object item in (SFSArray)value) {
					Write (writer, item);
				}
				writer.WriteArrayEnd ();
			} else if (value is int) {
				writer.Write ((int)value);
			} else if (value is long) {
				writer.Write ((long)value);
			} else if (value is float || value is double) {
				writer.Write (Convert.ToDouble (value, CultureInfo.InvariantCulture));
			} else if (value is bool) {
				writer.Write ((bool)value);
			} else {
				writer.Write (value.ToString ());
			}
		}

		public static object Read (JsonData data)
		{
			if (data == null) {
				return null;
			}
			if (data.IsObject) {
				SFSObject obj = new SFSObject ();
				foreach (string key in data.Keys) {
					object value = Read (data [key]);
					if (value != null) {
						obj.Set (key, value);
					}
				}
				return obj;
			}
			if (data.IsArray) {
				SFSArray arr = new SFSArray ();
				for (int i = 0; i < data.Count; i++) {
					arr.Add (Read (data [i]));
				}
				return arr;
			}
			if (data.IsInt) return (int)data;
			if (data.IsLong) return (long)data;
			if (data.IsDouble) return (double)data;
			if (data.IsBoolean) return (bool)data;
			if (data.IsString) return (string)data;
			return null;
		}
	}
}
