/*
 * Saves and loads single objects as BinaryFormatter files under Application.persistentDataPath;
 * both methods resolve names through GetPath and log errors instead of throwing.
 */
using UnityEngine;
using System.IO;
using System;
using System.Runtime.Serialization.Formatters.Binary;

public class CacheUtil
{
	/// <summary>
	/// Load object from given file path
	/// </summary>
	public static T Load<T>(string fileName)
	{
		// A missing file or a failed read both return the default of T, so callers cannot tell an
		// absent cache from a stored null.
		T result = default(T);
		string filePath = GetPath(fileName);
		FileInfo file = new FileInfo(filePath);
		if (file.Exists)
		{
			try
			{
				using (FileStream fileStream = File.Open(filePath, FileMode.Open, FileAccess.Read))
				{
					BinaryFormatter binaryFormatter = new BinaryFormatter();
					result = (T)binaryFormatter.Deserialize(fileStream);
				}
			}
			catch (System.Exception e)
			{
				Debug.LogError(string.Format("Cache failed: {0} => {1}", filePath, e.ToString()));
			}
		}

		return result;
	}

	public static bool Save<T>(T value, string fileName)
	{
		bool isSaveSuccess = false;

		string filePath = GetPath(fileName);

		try
		{
			// Subfolders named in fileName are created on demand.
			string dirName = Path.GetDirectoryName(filePath);
			if (!Directory.Exists(dirName))
				Directory.CreateDirectory(dirName);

			// FileMode.Create replaces any existing file; the flag turns true only after Serialize
			// returns without throwing.
			using (FileStream serializationStream = File.Open(filePath, FileMode.Create, FileAccess.Write))
			{
				BinaryFormatter binaryFormatter = new BinaryFormatter();
				binaryFormatter.Serialize(serializationStream, value);

				isSaveSuccess = true;
			}
		}
		catch (System.Exception e)
		{
			Debug.LogError(string.Format("Save cache file failed : {0} => {1}", filePath, e.ToString()));
		}

		return isSaveSuccess;
	}

	static string GetPath(string fileName)
	{
		// note: use persistentDataPath instead of streamingAssetsPath
		// or we can't save/write it anymore
		return Path.Combine(Application.persistentDataPath, fileName);
	}
}
