/*
 * Builds JSON text by hand from nested wrappers. JsonArray renders a list of values between
 * brackets, JsonKeyValue renders one named value, and JsonObject renders a list of JsonBase
 * members between braces. When a name is set, each AsString first writes the escaped name and ":
 * ", then the contents. Strings are quoted through JsonText.Escape, and values whose declared type
 * is exactly JsonBase are rendered recursively. JsonObject.Sort orders members and puts any "mRID"
 * member first, so it must run before AsString for that order to show.
 */
using System;
using System.Collections.Generic;
using CimSyntaxGen.JsonMaster;
using EA;

namespace CimSyntaxGen
{
	// Classes supporting Json syntax side generation  

	static class JsonText
	{
		// the characters a JSON string does not take as they are
		public static string Escape(object text)
		{
			// Backslashes are doubled first so that the backslashes added by the later
			// replacements are not doubled again; null becomes empty text through the
			// concatenation, and a"b becomes a\"b.
			return (text + "").Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\n", "\\n").Replace("\r", "\\r").Replace("\t", "\\t");
		}
	}

	public class JsonArray<TValue> : JsonBase
	{
		private string name;
		readonly string QUOTES = "\"";
		readonly string COLON  = ": ";
		readonly string START  = "[";
		readonly string END    = "]";
		List<TValue> elemList = new List<TValue>();
		public JsonArray(string name)
		{ 
			// A null name is stored as empty so that the Length check in AsString never meets
			// null.
			if (name == null)
			{ this.name = "";
			}
			else
			{ this.name = name;
			}
		}
		
		public JsonArray()
		{ 
			name = "";
		}
		
		public void Append(List<TValue> otherElemList)  
		{ 
			elemList.AddRange(otherElemList);
		}
		
		public void Add(TValue value)
		{ 
			elemList.Add(value);
		}
		
		public string GetName()
		{
			return name;
		}
		
		public void SetName(string name)
		{ 
			// A null name is ignored, keeping the current name.
			if (name != null)
			{ 
				this.name = name;
			}
		}
		
		public List<TValue> GetList()
		{ 
			return elemList;
		}
		
		public string AsString()
		{ 
			string str = "";
			// With an empty name the array is written bare, as fits an array element or a
			// top-level value.
			if (name.Length > 0)
			{ 
				str = QUOTES + JsonText.Escape(name) + QUOTES + COLON;
			}
			str += START;

			System.Type elemType = typeof(TValue);
			for (int i = 0; i < elemList.Count; i++)
			{ 
				TValue value = elemList[i];
				// Null elements are dropped. For [a, null] the comma written after a is left
				// dangling and is trimmed below, giving ["a"].
				if (value == null)
				{ 
					continue;
				}
				// The test uses the declared TValue, not each element's runtime type, so only a
				// JsonArray<JsonBase> renders its elements through AsString.
				if (elemType == typeof(string))
				{ 
					str += QUOTES + JsonText.Escape(elemList[i]) + QUOTES;
				}
				else if (elemType == typeof(JsonBase))
				{ 
					str += ((JsonBase)(object)value).AsString();
				}
				else
				{ 
					str += elemList[i];
				}

				if (i < elemList.Count - 1)
				{ 
					str += ",";
				}
			}
			str = str.TrimEnd(',');
			str += END;
			return str;
		}
	}

	public class JsonKeyValue<TValue> : JsonBase
	{ private string name;
						  private TValue   value;
						  readonly string QUOTES = "\"";
						  readonly string COLON  = ": ";

						  public JsonKeyValue(
							  string key,
							  TValue value)
			  { name       = key;
						  this.value = value;
					  }
					  
					  public string GetName()
			  { return name;
					  }
					  
					  public TValue GetValue()
			  { return value;
					  }
					  
					  public string AsString()
			  { 
						  System.Type type = typeof(TValue);
						  string kv = QUOTES + JsonText.Escape(name) + QUOTES + COLON;
						  if (type == typeof(string))
				  { 
							  return kv + QUOTES + JsonText.Escape(value) + QUOTES;
						  }
						  else if (type == typeof(bool))
				  {
							  // bool prints as True or False, so it is lowercased to the JSON
							  // literals.
							  return kv + (value?.ToString() ?? "").ToLower();
						  }
						  else if (type == typeof(JsonBase))
				  { 
							  return kv + ((JsonBase)(object)value).AsString();
						  }
						  else
				  { 
							  // Other types are written unquoted through their ToString.
							  return kv + value;
						  }
					  }
				  }

	public class JsonObject<TValue> : JsonBase
	{ 
		private string name;
		readonly string QUOTES      = "\"";
		readonly string COLON       = ": ";
		readonly string START_CURLY = "{";
		readonly string END_CURLY   = "}";
		List<JsonBase> elemList = new List<JsonBase>();
		public JsonObject(string name)
		{
			if (name == null)
			{ 
				this.name = "";
			}
			else
			{ 
				this.name = name;
			}
		}
		
		public string GetName()
		{ 
			return name;
		}
		
		public void Add(JsonBase value)
		{ 
			elemList.Add(value);
		}
		
		public List<JsonBase> GetList()
		{ 
			return elemList;
		}
		
		public void Sort()
		{
			JsonComparer jsonComparer = new JsonComparer();
			elemList.Sort(jsonComparer);
			//  Always show mRID first.
			Move2Top("mRID");
		}
		
		private void Move2Top(string name)
		{ 
			// Ensure that the name (mRID) is in position zero.
			int index = -1;
			bool found = false;
			foreach (JsonBase b in elemList)
			{ 
				index++;
				if (b.GetName().Equals(name))
				{ 
					found = true;
					break;
				}
			}
			// A match at index zero is already in place, so only a later match is moved.
			if (found && index > 0)
			{ 
				JsonGeneration.JsonGenerationUtilities.MoveToTop(
					elemList,
					index);
			}
		}
		
		public string ListAsString()
		{ 
			string str = "";
			foreach (JsonBase p in elemList)
			{ 
				// Each name is followed by a comma, including the last, as in "mRID,name,".
				str = str + p.GetName().ToString() + ",";
			}

			return str;
		}
		
		public string AsString()
		{ 
			string str = "";
			if (name.Length > 0)
			{ 
				str = QUOTES + JsonText.Escape(name) + QUOTES + COLON;
			}
			str += START_CURLY;

			for (int i = 0; i < elemList.Count; i++)
			{ 
				if (elemList[i] == null)
				{ 
					// Unlike JsonArray, which drops null elements, a null member here is written
					// as the literal null.
					str += "null";
				}
				else
				{ 
					str += elemList[i].AsString();
				}
				if (i < elemList.Count - 1)
				{ 
					str += ",";
				}
			}
			str += END_CURLY;
			return str;
		}
	}
}
