// Stands in for the MiniJSON plug-in (MiniJSON.Json): JSON text to and from Dictionary<string,object>/List<object>, parsed with System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Json;

namespace MiniJSON {

	public static class Json {

		/// <summary>
		/// Objects become Dictionary&lt;string,object&gt;, arrays List&lt;object&gt;, integers long, reals double.
		/// Null or malformed text gives null.
		/// </summary>
		public static object Deserialize(string json) {
			if (json == null) {
				return null;
			}
			try {
				// JsonDocument.Parse throws on any text that is not exactly one valid JSON value,
				// so text with extra characters after the value gives null here. MiniJSON's own
				// parser reads the first value and stops.
				using (JsonDocument document = JsonDocument.Parse(json)) {
					return toObject(document.RootElement);
				}
			} catch (JsonException) {
				return null;
			}
		}

		private static object toObject(JsonElement element) {
			switch (element.ValueKind) {
			case JsonValueKind.Object:
				Dictionary<string, object> table = new Dictionary<string, object>();
				foreach (JsonProperty property in element.EnumerateObject()) {
					table[property.Name] = toObject(property.Value);
				}
				return table;
			case JsonValueKind.Array:
				List<object> array = new List<object>();
				foreach (JsonElement item in element.EnumerateArray()) {
					array.Add(toObject(item));
				}
				return array;
			case JsonValueKind.String:
				return element.GetString();
			case JsonValueKind.Number:
				long integer;
				// An integer outside long's range fails TryGetInt64 and comes back as a double
				// here, where MiniJSON's Int64.TryParse gives 0.
				if (element.TryGetInt64(out integer)) {
					return integer;
				}
				return element.GetDouble();
			case JsonValueKind.True:
				return true;
			case JsonValueKind.False:
				return false;
			default:
				return null;
			}
		}

		public static string Serialize(object obj) {
			StringBuilder builder = new StringBuilder();
			write(builder, obj);
			return builder.ToString();
		}

		private static void write(StringBuilder builder, object value) {
			if (value == null) {
				builder.Append("null");
			} else if (value is string) {
				writeString(builder, (string)value);
			} else if (value is bool) {
				builder.Append((bool)value ? "true" : "false");
			} else if (value is IDictionary) {
				IDictionary table = (IDictionary)value;
				bool first = true;
				builder.Append('{');
				foreach (DictionaryEntry entry in table) {
					if (!first) {
						builder.Append(',');
					}
					writeString(builder, entry.Key.ToString());
					builder.Append(':');
					write(builder, entry.Value);
					first = false;
				}
				builder.Append('}');
			} else if (value is IList) {
				bool first = true;
				builder.Append('[');
				foreach (object item in (IList)value) {
					if (!first) {
						builder.Append(',');
					}
					write(builder, item);
					first = false;
				}
				builder.Append(']');
			} else if (value is char) {
				writeString(builder, value.ToString());
			} else if (value is float) {
				builder.Append(((float)value).ToString("R", CultureInfo.InvariantCulture));
			} else if (value is double || value is decimal) {
				builder.Append(Convert.ToDouble(value).ToString("R", CultureInfo.InvariantCulture));
			} else if (value is int || value is uint || value is long || value is ulong
					|| value is short || value is ushort || value is sbyte || value is byte) {
				builder.Append(Convert.ToString(value, CultureInfo.InvariantCulture));
			} else {
				// As the plug-in does: anything else (enums included) is written as its ToString text.
				writeString(builder, value.ToString());
			}
		}

		private static void writeString(StringBuilder builder, string text) {
			builder.Append('"');
			foreach (char c in text) {
				switch (c) {
				case '"': builder.Append("\\\""); break;
				case '\\': builder.Append("\\\\"); break;
				case '\b': builder.Append("\\b"); break;
				case '\f': builder.Append("\\f"); break;
				case '\n': builder.Append("\\n"); break;
				case '\r': builder.Append("\\r"); break;
				case '\t': builder.Append("\\t"); break;
				default:
					if (c >= 32 && c <= 126) {
						builder.Append(c);
					} else {
						builder.Append("\\u").Append(((int)c).ToString("x4"));
					}
					break;
				}
			}
			builder.Append('"');
		}
	}
}
