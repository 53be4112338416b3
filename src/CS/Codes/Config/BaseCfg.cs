/*
 * Loads a tab-separated text asset into rows and finds them by id, by column values or all at
 * once. Parse fills the header map, the row list and the id index that every lookup reads, and all
 * rows share the one header map.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CS.Codes.Config
{
	/// <summary>
	/// A table loaded from the text asset Config/&lt;name&gt;: tab-separated rows, row 0 the column
	/// names, row 1 a description row, data from row 2.
	/// </summary>
	public class BaseCfg
	{
		protected Dictionary<string, int> dictHead = new Dictionary<string, int>();
		protected List<string[]> arrCfg = new List<string[]>();
		protected int _count = 0;
		public int count = 0;

		private Dictionary<int, DataAdapter> dictById = new Dictionary<int, DataAdapter>();
		private List<DataAdapter> listData = new List<DataAdapter>();

		public void Init(string name)
		{
			TextAsset asset = Resources.Load("Config/" + name) as TextAsset;
			Parse(asset.text);
			Debug.Log("config " + name + ": " + count + " rows");
		}

		protected virtual void Parse(string str)
		{
			// Everything is rebuilt here, so a second Init replaces the table rather than adding
			// to it.
			dictHead = new Dictionary<string, int>();
			arrCfg = new List<string[]>();
			dictById = new Dictionary<int, DataAdapter>();
			listData = new List<DataAdapter>();

			string[] lines = str.Split('\n');
			foreach (string line in lines)
			{
				// Trimming '\r' reads files with \r\n line ends; blank lines are dropped, so they
				// do not count as rows.
				string row = line.TrimEnd('\r');
				if (row.Trim().Length == 0)
				{
					continue;
				}
				arrCfg.Add(row.Split('\t'));
			}
			_count = arrCfg.Count;
			// Five non-blank lines give _count 5 and count 3; fewer than three lines give 0.
			count = Math.Max(_count - 2, 0);

			if (_count > 0)
			{
				for (int i = 0; i < arrCfg[0].Length; i++)
				{
					dictHead[arrCfg[0][i]] = i;
				}
			}
			for (int i = 2; i < _count; i++)
			{
				DataAdapter data = new DataAdapter();
				data.arrStrData = arrCfg[i];
				data.dictHead = dictHead;
				listData.Add(data);
				if (dictHead.ContainsKey("id"))
				{
					// A repeated id leaves the later row in the index, while listData keeps both
					// rows.
					dictById[data.intOf("id")] = data;
				}
			}
		}

		public DataAdapter GetById(int id)
		{
			DataAdapter data;
			dictById.TryGetValue(id, out data);
			return data;
		}

		public List<DataAdapter> GetAll()
		{
			return new List<DataAdapter>(listData);
		}

		public DataAdapter GetSingleBy(string key, string value)
		{
			foreach (DataAdapter data in listData)
			{
				if (data.stringOf(key) == value)
				{
					return data;
				}
			}
			return null;
		}

		public List<DataAdapter> GetMultiBy(string key1, string value1, string key2, string value2)
		{
			List<DataAdapter> list = new List<DataAdapter>();
			foreach (DataAdapter data in listData)
			{
				if (data.stringOf(key1) == value1 && data.stringOf(key2) == value2)
				{
					list.Add(data);
				}
			}
			return list;
		}

		public List<DataAdapter> GetByIds(string ids)
		{
			List<DataAdapter> list = new List<DataAdapter>();
			// "3|9" gives the rows with ids 3 and 9 in that order and skips unknown ids; an empty
			// piece makes int.Parse throw.
			foreach (string id in ids.Split('|'))
			{
				DataAdapter data = GetById(int.Parse(id));
				if (data != null)
				{
					list.Add(data);
				}
			}
			return list;
		}
	}
}
