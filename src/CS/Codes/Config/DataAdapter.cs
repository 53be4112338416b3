/*
 * Converts the text cells of one table row into ints, floats, vectors and arrays, looked up by
 * column name through the header map it shares with its table.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace CS.Codes.Config
{
	/// <summary>
	/// One row of a table, read by column name. Numbers are parsed loosely ("" is 0, an int read of
	/// "2.5" gives 2); vectors and arrays are '|'-separated, such as "1.5|0|-3".
	/// </summary>
	public class DataAdapter
	{
		public string[] arrStrData;
		public Dictionary<string, int> dictHead;

		public DataAdapter()
		{
		}

		public string stringOf(string key)
		{
			// An unknown key throws KeyNotFoundException; a row shorter than the header throws for
			// its missing columns.
			return arrStrData[dictHead[key]];
		}

		public int intOf(string key)
		{
			return ToInt(stringOf(key));
		}

		public float floatOf(string key)
		{
			return ToFloat(stringOf(key));
		}

		public Vector2 vector2Of(string key)
		{
			float[] arr = floatArrayOf(key);
			return new Vector2(arr[0], arr[1]);
		}

		public Vector3 vector3Of(string key)
		{
			float[] arr = floatArrayOf(key);
			return new Vector3(arr[0], arr[1], arr[2]);
		}

		public int[] intArrayOf(string key)
		{
			return Array.ConvertAll(stringArrayOf(key), ToInt);
		}

		public float[] floatArrayOf(string key)
		{
			return Array.ConvertAll(stringArrayOf(key), ToFloat);
		}

		public string[] stringArrayOf(string key)
		{
			// An empty cell gives one empty piece, so intArrayOf reads it as [0], and "1||3" read
			// as a vector is (1, 0, 3).
			return stringOf(key).Split('|');
		}

		private static int ToInt(string str)
		{
			int value;
			if (int.TryParse(str, NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
			{
				return value;
			}
			// The cast truncates toward zero: "-2.7" gives -2.
			return (int)ToFloat(str);
		}

		private static float ToFloat(string str)
		{
			if (str.Trim().Length == 0)
			{
				return 0;
			}
			// Invariant culture reads "1.5" the same on any system locale; text that is no number
			// throws FormatException.
			return float.Parse(str, NumberStyles.Float, CultureInfo.InvariantCulture);
		}
	}
}
