/*
 * Keeps a list of favourite preset names as JSON in FavoritePresets.json under the remote folder.
 * Add and Remove each read the whole list, change it and write it back. Read returns null when the
 * file is absent or cannot be read or parsed, and both writers then start from an empty list;
 * write errors are ignored.
 */
using INextimage.Pipes;
using System;
using System.Collections.Generic;
using System.IO;

namespace Nextimage.Remote.Helpers
{
	public static class FavoritePresetStorage
	{
		static private string StoragePath { get { return Path.Combine(IxnoRel.Primitives.LogicPaths.Remote, "FavoritePresets.json"); } }
		static public List<string> Read()
		{
			if (!File.Exists(StoragePath))
				return null;
			try
			{
				var content = File.ReadAllText(StoragePath);
				var result = SerializeHelper.Deserialize<List<string>>(content);
				return result;
			}
			catch (Exception)
			{
				return null;
			}
		}

		static private void Write(List<string> presets)
		{
			try
			{
				var content = SerializeHelper.Serialize(presets);
				File.WriteAllText(StoragePath, content);
			}
			catch (Exception)
			{
			}
		}

		static public void Add(string preset)
		{
			if (string.IsNullOrEmpty(preset))
				return;
			var list = Read() ?? new List<string>();
			// Duplicates are skipped, yet the list is written back even when nothing changed.
			if (!list.Contains(preset))
			{
				list.Add(preset);
			}
			Write(list);
		}

		static public void Remove(string preset)
		{
			if (string.IsNullOrEmpty(preset))
				return;
			var list = Read() ?? new List<string>();
			list.Remove(preset);
			Write(list);
		}
	}
}
