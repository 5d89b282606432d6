// Stands in for Prime31's Utils (Prime31 plug-in helpers): logObject prints an object's public fields and properties.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Prime31 {

	public static class Utils {

		public static void logObject(object obj) {
			IEnumerable items = obj as IEnumerable;
			if (items == null || obj is string) {
				Debug.Log(describe(obj));
				return;
			}
			foreach (object item in items) {
				Debug.Log(describe(item));
			}
		}

		private static string describe(object obj) {
			if (obj == null || obj is string) {
				return obj == null ? "null" : (string)obj;
			}
			List<string> parts = new List<string>();
			foreach (FieldInfo field in obj.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
				parts.Add(field.Name + ": " + field.GetValue(obj));
			}
			foreach (PropertyInfo property in obj.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)) {
				if (property.GetIndexParameters().Length == 0) {
					parts.Add(property.Name + ": " + property.GetValue(obj));
				}
			}
			return obj.GetType().Name + " { " + string.Join(", ", parts) + " }";
		}
	}
}
