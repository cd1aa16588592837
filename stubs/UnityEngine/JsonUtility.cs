// Stand-in for the Unity engine (UnityEngine): JsonUtility with Unity's rules.
// Fields that are public or [SerializeField] (not static, readonly or [NonSerialized]), base class first;
// nested [Serializable] classes and structs, arrays and List<T>; enums as numbers; no properties, no dictionaries.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	/// <summary>
	/// Fields are read and written by reflection as in Unity, except that fields holding
	/// UnityEngine.Object references are dropped and malformed input fails with System.Text.Json's
	/// exceptions.
	/// </summary>
	public static class JsonUtility
	{
		private const int MAX_DEPTH = 10;

		public static string ToJson(object obj, bool prettyPrint)
		{
			if(obj == null)
			{
				return string.Empty;
			}
			StringBuilder sb = new StringBuilder();
			writeObject(sb, obj, prettyPrint, 0);
			return sb.ToString();
		}

		public static T FromJson<T>(string json)
		{
			T obj = (T)Activator.CreateInstance(typeof(T), true);
			object boxed = obj;
			FromJsonOverwrite(json, boxed);
			return (T)boxed;
		}

		public static void FromJsonOverwrite(string json, object objectToOverwrite)
		{
			if(string.IsNullOrEmpty(json) || objectToOverwrite == null)
			{
				return;
			}
			// Malformed JSON throws JsonException from System.Text.Json here, where Unity throws
			// ArgumentException.
			using(JsonDocument document = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true }))
			{
				readObject(document.RootElement, objectToOverwrite, 0);
			}
		}

		private static IEnumerable<FieldInfo> fieldsOf(Type type)
		{
			List<Type> chain = new List<Type>();
			for(Type t = type; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
			{
				chain.Insert(0, t);
			}
			foreach(Type t in chain)
			{
				foreach(FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if(Engine.isSerialized(field) && isSerializable(field.FieldType, true))
					{
						yield return field;
					}
				}
			}
		}

		private static bool isSerializable(Type type, bool allowCollection)
		{
			if(type.IsPrimitive || type == typeof(string) || type.IsEnum)
			{
				return type != typeof(IntPtr) && type != typeof(UIntPtr);
			}
			if(type.IsArray)
			{
				return allowCollection && type.GetArrayRank() == 1 && isSerializable(type.GetElementType(), false);
			}
			if(type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				return allowCollection && isSerializable(type.GetGenericArguments()[0], false);
			}
			// Fields of UnityEngine.Object type are left out entirely, whereas Unity writes them
			// as instanceID references.
			if(typeof(Object).IsAssignableFrom(type) || type.IsAbstract || type.IsGenericType || type.IsInterface)
			{
				return false;
			}
			return type.IsDefined(typeof(SerializableAttribute), false) && (type.Namespace == null || !type.Namespace.StartsWith("System"));
		}

		// ---- writing ----

		private static void writeObject(StringBuilder sb, object obj, bool pretty, int depth)
		{
			sb.Append('{');
			bool first = true;
			foreach(FieldInfo field in fieldsOf(obj.GetType()))
			{
				if(depth >= MAX_DEPTH && !isLeaf(field.FieldType))
				{
					continue;
				}
				sb.Append(first ? "" : ",");
				first = false;
				newLine(sb, pretty, depth + 1);
				writeString(sb, field.Name);
				sb.Append(pretty ? ": " : ":");
				writeValue(sb, field.GetValue(obj), field.FieldType, pretty, depth + 1);
			}
			if(!first)
			{
				newLine(sb, pretty, depth);
			}
			sb.Append('}');
		}

		private static bool isLeaf(Type type)
		{
			return type.IsPrimitive || type == typeof(string) || type.IsEnum;
		}

		private static void writeValue(StringBuilder sb, object value, Type type, bool pretty, int depth)
		{
			if(type == typeof(string))
			{
				writeString(sb, (string)value ?? string.Empty);
			}
			else if(type == typeof(bool))
			{
				sb.Append((bool)value ? "true" : "false");
			}
			else if(type == typeof(float))
			{
				sb.Append(((float)value).ToString("R", CultureInfo.InvariantCulture));
			}
			else if(type == typeof(double))
			{
				sb.Append(((double)value).ToString("R", CultureInfo.InvariantCulture));
			}
			else if(type.IsEnum)
			{
				sb.Append(Convert.ToInt64(value, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture));
			}
			else if(type == typeof(char))
			{
				sb.Append(((int)(char)value).ToString(CultureInfo.InvariantCulture));
			}
			else if(type.IsPrimitive)
			{
				sb.Append(Convert.ToString(value, CultureInfo.InvariantCulture));
			}
			else if(type.IsArray || type.IsGenericType)
			{
				Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
				sb.Append('[');
				bool first = true;
				if(value != null)
				{
					foreach(object item in (IEnumerable)value)
					{
						sb.Append(first ? "" : ",");
						first = false;
						newLine(sb, pretty, depth + 1);
						writeValue(sb, item, element, pretty, depth + 1);
					}
				}
				if(!first)
				{
					newLine(sb, pretty, depth);
				}
				sb.Append(']');
			}
			else
			{
				writeObject(sb, value ?? Activator.CreateInstance(type, true), pretty, depth);
			}
		}

		private static void newLine(StringBuilder sb, bool pretty, int depth)
		{
			if(pretty)
			{
				sb.Append('\n').Append(' ', depth * 4);
			}
		}

		private static void writeString(StringBuilder sb, string s)
		{
			sb.Append('"');
			foreach(char c in s)
			{
				switch(c)
				{
				case '"': sb.Append("\\\""); break;
				case '\\': sb.Append("\\\\"); break;
				case '\n': sb.Append("\\n"); break;
				case '\r': sb.Append("\\r"); break;
				case '\t': sb.Append("\\t"); break;
				default:
					if(c < 0x20)
					{
						sb.Append("\\u").Append(((int)c).ToString("x4"));
					}
					else
					{
						sb.Append(c);
					}
					break;
				}
			}
			sb.Append('"');
		}

		// ---- reading ----

		private static void readObject(JsonElement element, object target, int depth)
		{
			if(element.ValueKind != JsonValueKind.Object || depth > MAX_DEPTH)
			{
				return;
			}
			foreach(FieldInfo field in fieldsOf(target.GetType()))
			{
				if(element.TryGetProperty(field.Name, out JsonElement value))
				{
					field.SetValue(target, readValue(value, field.FieldType, field.GetValue(target), depth + 1));
				}
			}
		}

		private static object readValue(JsonElement v, Type type, object existing, int depth)
		{
			try
			{
				if(type == typeof(string))
				{
					return v.ValueKind == JsonValueKind.String ? v.GetString() : existing;
				}
				if(type == typeof(bool))
				{
					return v.ValueKind == JsonValueKind.True ? true : v.ValueKind == JsonValueKind.False ? false : existing;
				}
				if(type.IsEnum)
				{
					return v.ValueKind == JsonValueKind.Number ? Enum.ToObject(type, v.GetInt64()) : existing;
				}
				if(type == typeof(float) || type == typeof(double))
				{
					return v.ValueKind == JsonValueKind.Number ? Convert.ChangeType(v.GetDouble(), type, CultureInfo.InvariantCulture) : existing;
				}
				if(type == typeof(char))
				{
					return v.ValueKind == JsonValueKind.Number ? (object)(char)v.GetInt32() : existing;
				}
				if(type.IsPrimitive)
				{
					return v.ValueKind == JsonValueKind.Number ? Convert.ChangeType(Math.Truncate(v.GetDecimal()), type, CultureInfo.InvariantCulture) : existing;
				}
				if(type.IsArray || type.IsGenericType)
				{
					if(v.ValueKind != JsonValueKind.Array)
					{
						return existing;
					}
					Type elementType = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
					List<object> items = new List<object>();
					foreach(JsonElement item in v.EnumerateArray())
					{
						items.Add(readValue(item, elementType, elementType.IsValueType ? Activator.CreateInstance(elementType) : null, depth));
					}
					if(type.IsArray)
					{
						Array array = Array.CreateInstance(elementType, items.Count);
						for(int i = 0; i < items.Count; i++)
						{
							array.SetValue(items[i], i);
						}
						return array;
					}
					IList list = (IList)Activator.CreateInstance(type);
					foreach(object item in items)
					{
						list.Add(item);
					}
					return list;
				}
				object obj = existing ?? Activator.CreateInstance(type, true);
				readObject(v, obj, depth);
				return obj;
			}
			catch(Exception exception) when(exception is FormatException || exception is OverflowException || exception is InvalidOperationException)
			{
				return existing;
			}
		}
	}
}
