using System.Collections.Generic;

namespace library_SharePreferences
{
	// One store of key/values per name, kept in PSM's writable folder so that it lasts across runs.
	public class SharedPreference
	{
		private static SharedPreference instance;

		private Dictionary<string, Editor> editors = new Dictionary<string, Editor>();

		public static SharedPreference getInstance()
		{
			if (null == instance)
			{
				instance = new SharedPreference();
			}
			return instance;
		}

		public Editor editor(string name)
		{
			lock (editors)
			{
				Editor editor;
				if (!editors.TryGetValue(name, out editor))
				{
					editor = new Editor("/Documents/" + name + ".json");
					editors.Add(name, editor);
				}
				return editor;
			}
		}
	}
}
