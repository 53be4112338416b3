/*
 * Defines one configuration table class per data set, each deriving from BaseCfg and handing out a
 * single lazily created instance through its static GetInstance. Most of the classes add nothing
 * beyond that accessor. CfgComplex adds key-to-value lookups, CfgScenes adds a filter over rows by
 * chapter, and CfgChapter overrides Parse only to forward to the base.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CS.Codes.Config
{
	public class CfgChapter : BaseCfg
	{
		/// <summary>
		/// Stays null until the first GetInstance call, and every later call returns this same
		/// object.
		/// </summary>
		private static CfgChapter _inst = null;
		/// <summary>
		/// The constructor is public, so an instance made with new is separate from the one
		/// GetInstance returns and does not replace it.
		/// </summary>
		public CfgChapter()
		{
			
		}
		
		public static CfgChapter GetInstance()
		{
			if(_inst == null)
			{
				_inst = new CfgChapter();
			}
			
			return _inst;
		}
		
		/// <summary>
		/// Adds nothing to the base parsing; it passes the string straight through to
		/// BaseCfg.Parse.
		/// </summary>
		protected override void Parse(string str)
		{
			base.Parse(str);
		}
	}

	/// <summary>
	/// Treats its table as key-value pairs, with a row found by its "key" column and read from its
	/// "value" column.
	/// </summary>
	public class CfgComplex : BaseCfg
	{
		private static CfgComplex _inst = null;
		public CfgComplex()
		{
			
		}
		
		public static CfgComplex GetInstance()
		{
			if(_inst == null)
			{
				_inst = new CfgComplex();
			}
			
			return _inst;
		}
		
		
		/// <summary>
		/// Finds the single row whose "key" column matches and converts that row's "value" column
		/// with floatOf, so the value cell has to hold a number.
		/// </summary>
		public float GetFloatDataByKey(string key)
		{
			DataAdapter data = GetSingleBy ("key", key);
			return data.floatOf ("value");
		}
		
		/// <summary>
		/// Does the same lookup as GetFloatDataByKey but returns the "value" cell as a string.
		/// </summary>
		public string GetDataByKey(string key)
		{
			DataAdapter data = GetSingleBy ("key", key);
			return data.stringOf ("value");
		}
		
	}

	public class CfgDrop : BaseCfg
	{
		private static CfgDrop _inst = null;
		public CfgDrop()
		{
			
		}

		public static CfgDrop GetInstance()
		{
			if(_inst == null)
			{
				_inst = new CfgDrop();
			}

			return _inst;
		}
	}

	public class CfgEnemy : BaseCfg
	{
		private static CfgEnemy _inst = null;
		public CfgEnemy()
		{

		}
		
		public static CfgEnemy GetInstance()
		{
			if(_inst == null)
			{
				_inst = new CfgEnemy();
			}

			return _inst;
		}
	}

	public class CfgFruition : BaseCfg
	{
		private static CfgFruition _inst = null;
		public CfgFruition()
		{
		}
		public static CfgFruition GetInstance()
		{
			if(_inst == null)
			{
				_inst = new CfgFruition();
			}
			
			return _inst;
		}
	}
	
	public class CfgGame : BaseCfg
	{	
		private static CfgGame _inst = null;
		public CfgGame()
		{
			
		}

		public static CfgGame GetInstance()
		{
			if(_inst == null)
			{
				_inst = new CfgGame();
			}

			return _inst;
		}
	}

	public class CfgGoods : BaseCfg
	{
		private static CfgGoods _inst = null;
		public CfgGoods()
		{
		}
		public static CfgGoods GetInstance()
		{
			if(_inst == null)
			{
				_inst = new CfgGoods();
			}
			
			return _inst;
		}
	}

	public class CfgHit : BaseCfg
	{
		private static CfgHit _inst = null;
		public CfgHit()
		{
			
		}
		public static CfgHit GetInstance()
		{
			if(_inst == null)
			{
				_inst = new CfgHit();
			}
			
			return _inst;
		}
	}

	public class CfgLevel : BaseCfg
	{
		private static CfgLevel _inst = null;
		public CfgLevel()
		{
			
		}
		
		public static CfgLevel GetInstance()
		{
			if(_inst == null)
			{
				_inst = new CfgLevel();
			}
			
			return _inst;
		}
	}

	public class CfgMonster : BaseCfg
	{
		private static CfgMonster _inst = null;
		public CfgMonster()
		{

		}

		public static CfgMonster GetInstance()
		{
			if(_inst == null)
			{
				_inst = new CfgMonster();
			}

			return _inst;
		}
	}

	public class CfgMouseList : BaseCfg
	{
		private static CfgMouseList _inst = null;
		public CfgMouseList()
		{

		}

		public static CfgMouseList GetInstance()
		{
			if(_inst == null)
			{
				_inst = new CfgMouseList();
			}

			return _inst;
		}
	}

	public class CfgMousePos : BaseCfg
	{
		private static CfgMousePos _inst = null;
		public CfgMousePos()
		{

		}

		public static CfgMousePos GetInstance()
		{
			if(_inst == null)
			{
				_inst = new CfgMousePos();
			}

			return _inst;
		}
	}

	public class CfgMultiScenes : BaseCfg
	{
		private static CfgMultiScenes _inst = null;
		public CfgMultiScenes()
		{

		}

		public static CfgMultiScenes GetInstance()
		{
			if(_inst == null)
			{
				_inst = new CfgMultiScenes();
			}

			return _inst;
		}
	}

	public class CfgName : BaseCfg
	{
		private static CfgName _inst = null;
		public CfgName()
		{

		}

		public static CfgName GetInstance()
		{
			if(_inst == null)
			{
				_inst = new CfgName();
			}

			return _inst;
		}
	}

	public class CfgNormalGoods : BaseCfg
	{
		private static CfgNormalGoods _inst = null;
		public CfgNormalGoods()
		{
			
		}
		public static CfgNormalGoods GetInstance()
		{
			if(_inst == null)
			{
				_inst = new CfgNormalGoods();
			}
			
			return _inst;
		}
	}

	public class CfgRandomDrop : BaseCfg
	{
		private static CfgRandomDrop _inst = null;
		public CfgRandomDrop()
		{
			
		}
		public static CfgRandomDrop GetInstance()
		{
			if(_inst == null)
			{
				_inst = new CfgRandomDrop();
			}
			
			return _inst;
		}
	}
	
	public class CfgRareGoods : BaseCfg
	{
		private static CfgRareGoods _inst = null;
		public CfgRareGoods()
		{
			
		}
		public static CfgRareGoods GetInstance()
		{
			if(_inst == null)
			{
				_inst = new CfgRareGoods();
			}
			
			return _inst;
		}
	}

	public class CfgScenes : BaseCfg
	{
		private static CfgScenes _inst = null;
		public CfgScenes()
		{

		}

		public static CfgScenes GetInstance()
		{
			if(_inst == null)
			{
				_inst = new CfgScenes();
			}

			return _inst;
		}

		/// <summary>
		/// Walks the raw rows from index 2 up to _count, so rows 0 and 1 are never matched. It
		/// wraps every row whose chapter cell equals the number as text in a DataAdapter. The match
		/// is an exact string comparison, so for chapter 3 a cell "3" matches but "03" or " 3" does
		/// not. If no row matches, the list is empty rather than null.
		/// </summary>
		public List<DataAdapter> GetByChapter(int chapter)
		{
			List<DataAdapter> arrData = new List<DataAdapter>();
			string ch = chapter.ToString();
			int i =0;
			// This throws KeyNotFoundException if the header map has no "chapter" column, before
			// any row is read.
			int index = dictHead["chapter"];
			for (i = 2; i < _count; i++)
			{
				if(arrCfg[i][index] == ch)
				{
					DataAdapter tmp = new DataAdapter();
					// Each adapter gets the row and the header map assigned directly, not rebuilt,
					// so a column can be read by name as in the other lookups.
					tmp.arrStrData = arrCfg[i];
					tmp.dictHead = dictHead;
					arrData.Add(tmp);
				}
			}
			return arrData;
		}
	}

	public class CfgShop : BaseCfg
	{
		private static CfgShop _inst = null;
		public CfgShop()
		{
		}
		public static CfgShop GetInstance()
		{
			if(_inst == null)
			{
				_inst = new CfgShop();
			}
			
			return _inst;
		}
	}

	public class CfgSmallGame : BaseCfg
	{
		private static CfgSmallGame _inst = null;
		public CfgSmallGame()
		{
		}
		public static CfgSmallGame GetInstance()
		{
			if(_inst == null)
			{
				_inst = new CfgSmallGame();
			}
			
			return _inst;
		}
	}

	public class CfgStar : BaseCfg
	{
		private static CfgStar _inst = null;
		public CfgStar()
		{

		}

		public static CfgStar GetInstance()
		{
			if(_inst == null)
			{
				_inst = new CfgStar();
			}

			return _inst;
		}
	}

	public class CfgStory : BaseCfg
	{
		private static CfgStory _inst = null;
		public CfgStory()
		{

		}

		public static CfgStory GetInstance()
		{
			if(_inst == null)
			{
				_inst = new CfgStory();
			}

			return _inst;
		}
	}

	public class CfgSudoku : BaseCfg
	{
		private static CfgSudoku _inst = null;
		public CfgSudoku()
		{
		}
		public static CfgSudoku GetInstance()
		{
			if(_inst == null)
			{
				_inst = new CfgSudoku();
			}
			
			return _inst;
		}
	}
	
	
	public class CfgUniqueSkill : BaseCfg
	{
		private static CfgUniqueSkill _inst = null;
		public CfgUniqueSkill()
		{
		}
		public static CfgUniqueSkill GetInstance()
		{
			if(_inst == null)
			{
				_inst = new CfgUniqueSkill();
			}
			
			return _inst;
		}
	}

	public class CfgWeapon : BaseCfg
	{
		private static CfgWeapon _inst = null;
		public CfgWeapon()
		{

		}

		public static CfgWeapon GetInstance()
		{
			if(_inst == null)
			{
				_inst = new CfgWeapon();
			}

			return _inst;
		}
	}
}
