/*
 * Keeps one settings file in memory as a dictionary. The constructor loads the file as JSON if it
 * exists. Put calls change only the dictionary and return the editor for chaining, and Commit
 * writes the whole dictionary back. Changes that are never committed stay in memory only.
 */
using System;
using System.Collections.Generic;
using System.IO;
using JsonFx.Json;

namespace library_SharePreferences
{
	public class Editor
	{
		private string filePath;

		public Dictionary<string, object> configDictionary;

		public Editor(string filePath)
		{
			this.filePath = filePath;
			if (File.Exists(filePath))
			{
				configDictionary = new JsonReader().Read<Dictionary<string, object>>(File.ReadAllText(filePath));
			}
			else
			{
				configDictionary = new Dictionary<string, object>();
			}
		}

		public Editor PutString(string key, string value)
		{
			configDictionary[key] = value;
			return this;
		}

		public Editor PutLong(string key, long value)
		{
			configDictionary[key] = value;
			return this;
		}

		public Editor PutDouble(string key, double value)
		{
			configDictionary[key] = value;
			return this;
		}

		public bool Commit()
		{
			try
			{
				// Any write failure is logged and returned as false instead of thrown.
				File.WriteAllText(filePath, new JsonWriter().Write(configDictionary));
				return true;
			}
			catch (Exception e)
			{
				Console.WriteLine("Commit exception:" + e);
				return false;
			}
		}
	}
}
