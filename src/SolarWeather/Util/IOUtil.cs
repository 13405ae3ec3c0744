using System;
using System.IO;

namespace SolarWeather
{
	public class IOUtil
	{
		private static IOUtil instance;

		public static IOUtil getInstance()
		{
			if (null == instance)
			{
				instance = new IOUtil();
			}
			return instance;
		}

		// copies the file into /Documents/ under a new name with the same extension, and answers the new path
		public string copyFileToDocuments(string path)
		{
			string newPath = "/Documents/" + DateTime.Now.Ticks + Path.GetExtension(path);
			File.Copy(path, newPath);
			return newPath;
		}
	}
}
