// Stand-in for the I2 Localization plug-in: term lookup in the game's term sheet, and its SimpleJSON parser.
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;
using UnityEngine;

namespace I2.Loc
{
	public static class LocalizationManager
	{
		static Dictionary<string, string> sTerms;

		public static string GetTermTranslation(string term) { return GetTermTranslation(term, true); }

		/// <summary>
		/// The fixForRTL argument is ignored in this stub, unlike I2 Localization, which uses it to
		/// prepare right-to-left language text for display.
		/// </summary>
		public static string GetTermTranslation(string term, bool fixForRTL)
		{
			if (sTerms == null) sTerms = LoadTerms();
			string text;
			return term != null && sTerms.TryGetValue(term, out text) ? text : term;
		}

		// The sheet has one term a line: term, a tab, the English text.
		static Dictionary<string, string> LoadTerms()
		{
			Dictionary<string, string> terms = new Dictionary<string, string>();
			TextAsset sheet = Resources.Load<TextAsset>("I2Languages");
			if (sheet == null) return terms;
			foreach (string raw in sheet.text.Split('\n'))
			{
				string line = raw.TrimEnd('\r');
				int tab = line.IndexOf('\t');
				if (tab > 0) terms[line.Substring(0, tab)] = line.Substring(tab + 1);
			}
			return terms;
		}
	}

	public static class ScriptLocalization
	{
		public static string Get(string term) { return LocalizationManager.GetTermTranslation(term); }
	}
}

namespace I2.Loc.SimpleJSON
{
	public static class JSON
	{
		// Text that is not JSON gives a missing node.
		public static JSONNode Parse(string text)
		{
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(text))
					return new JSONNode(doc.RootElement.Clone());
			}
			catch (JsonException) { return new JSONNode(); }
		}
	}

	// A missing key or index gives a node whose string is null and whose AsInt is 0.
	public class JSONNode
	{
		readonly JsonElement mValue;
		readonly bool mExists;

		internal JSONNode() { }
		internal JSONNode(JsonElement value) { mValue = value; mExists = true; }

		JsonValueKind Kind { get { return mExists ? mValue.ValueKind : JsonValueKind.Undefined; } }

		public JSONNode this[string key]
		{
			get
			{
				JsonElement e;
				return Kind == JsonValueKind.Object && mValue.TryGetProperty(key, out e) ? new JSONNode(e) : new JSONNode();
			}
		}

		public JSONNode this[int index]
		{
			get { return index >= 0 && index < Count && Kind == JsonValueKind.Array ? new JSONNode(mValue[index]) : new JSONNode(); }
		}

		public int Count
		{
			get
			{
				if (Kind == JsonValueKind.Array) return mValue.GetArrayLength();
				int n = 0;
				if (Kind == JsonValueKind.Object) foreach (JsonProperty p in mValue.EnumerateObject()) n++;
				return n;
			}
		}

		public int AsInt
		{
			get
			{
				double d;
				return double.TryParse((string)this, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? (int)d : 0;
			}
		}

		public static implicit operator string(JSONNode node)
		{
			if (ReferenceEquals(node, null)) return null;
			switch (node.Kind)
			{
				case JsonValueKind.String: return node.mValue.GetString();
				case JsonValueKind.Undefined:
				case JsonValueKind.Null: return null;
				default: return node.mValue.GetRawText();
			}
		}
	}
}
