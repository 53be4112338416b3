/*
 * Runs the auto-weapon screen. It builds one grid item per level-1 auto-weapon row whose unlock
 * chapter lies between 1 and the player's top chapter, and it lets the player fill two equip
 * slots, empty them, upgrade with gold, or open the buy panel for the gems a locked series needs.
 * Slot and ownership state lives in SelfModel, and the equip, unequip and upgrade handlers write
 * it there, save it, rebuild the grid, move the highlight frame and redraw the detail panel.
 * selectedWeapon is the shared cursor that item clicks set and every handler reads. Scene models
 * at two fixed spots mirror the filled slots.
 */
using UnityEngine;
using System.Collections.Generic;
using CS.Codes.Scene;
using CS.Codes.Config;
using CS.Codes.Model;
using CS.Codes.Manager;


namespace CS.Codes.UI
{
	public class MonoAutoWeaponPanel : MonoBehaviour {
		/// <summary>
		/// Static handle to this panel's object, assigned in Start. Static Open and Close use it,
		/// so they must not run before Start.
		/// </summary>
		public static GameObject go = null;
		
		public UIGrid weaponGrid; 											// 拖拽列的UIGrid
		public Transform weaponTransGrid;									// 用于UpdateAutoWeaponItem函数
		
		public UIDraggablePanel weaponDragPanel;
		
		public GameObject autoWeaponPrefab;									// 克隆砖块item的预设
		public GameObject equipPanel;										// 砖块已解锁时的1个panel
		public GameObject unlockPanel;										// 砖块未解锁时的1个panel
		public GameObject leftArrowIcon;									// 切换砖块的左箭头
		public GameObject rightArrowIcon;									// 切换砖块的右箭头
		
		public UIButton loadBtn;											// 装备button
		public UISprite loadBtnIcon;										// 装备icon
		
		public UIButton unloadBtn;											// 卸载button
		public UISprite unloadBtnIcon;										// 卸载icon
		
		public UIButton upGradeBtn;											// 升级button
		public UISprite upGradeBtnIcon;									// 升级icon
		
		public UISprite unlockBtnIcon;										// 解锁icon
		
		public UISlider gemSlider;											// 解锁自动武器需要的宝石进度slider
		public UISprite bg;													// 水晶公国的背景
		public UISprite board;												// 升级武器面板
		public UILabel gemNumLabel;											// 宝石个数和所需个数说明文本
		public UILabel gemNameLabel;										// 宝石名字说明文本
		public UILabel weaponNameLabel;										// 武器名字
		public UILabel weaponConsumeLabel;									// 武器消耗文本
		public UILabel attackLabel1;										// 当前武器攻击力
		public UILabel attackLabel2;										// 下一级武器攻击力
		public UILabel rangeLabel1;										// 当前武器射程
		public UILabel rangeLabel2;										// 下一级武器射程
		public UILabel speedLabel1;										// 当前武器攻速
		public UILabel speedLabel2;										// 下一级武器攻速
		public UISprite autoWeaponIcon;									// 解锁自动武器面板的武器icon
		
		/// <summary>
		/// Open sets this just before it activates the object. Activation runs OnEnable at once,
		/// and OnEnable reads this flag to decide whether to build the view.
		/// </summary>
		private static bool isOpen = false;
		
		/// <summary>
		/// Set in Start, so GetInstance returns null until then.
		/// </summary>
		private static MonoAutoWeaponPanel _inst;
		
		private DataAdapter autoWeapon1; 									// 装备的自动武器1, 可点击属性
		private DataAdapter autoWeapon2; 									// 装备的自动武器2, 可点击属性
		private DataAdapter selectedWeapon; 								// 砖块列中选中的砖块
		private MonoAutoWeaponItem selectedItem; 							// 选中的砖块item, 可点击属性
		private int costNum;												// 购买宝石所需货币点数
		
		/// <summary>
		/// Goods record for the gems of the last locked item clicked. LockWeaponItemClick sets it
		/// together with costNum, and UnlockBtnClickHandle hands both to the buy panel.
		/// </summary>
		private DataAdapter cfgGood; 										// 查找砖块宝石配置文件对应的记录
		
		/// <summary>
		/// After UpdateAutoWeaponItem the equipped items sit at the front, so index 0 is the item
		/// OnEnable selects first.
		/// </summary>
		private List<MonoAutoWeaponItem> listItem = new List<MonoAutoWeaponItem>();			// 自动武器item的列表
		/// <summary>
		/// Index 0 is slot 1 and index 1 is slot 2, in step with autoPosList and autoDirList. Start
		/// gives each of these lists exactly two entries.
		/// </summary>
		private List<GameObject> autoWeaponList = new List<GameObject>();					// 砖块列下自动武器的GameObject集合
		private List<Vector3> autoPosList = new List<Vector3>();							// 砖块列下自动武器的位置
		private List<Vector3> autoDirList = new List<Vector3>();							// 砖块列下自动武器的方向
		
		void Start() 
		{
			go = this.gameObject;
			_inst = this.GetComponent<MonoAutoWeaponPanel>();
			// The panel starts hidden with isOpen false, so the first Open activates it and
			// OnEnable builds the view.
			go.SetActive(false);
			isOpen = false;
			
			autoPosList.Add(new Vector3(17, 5.3f, 1.6f));
			autoPosList.Add(new Vector3(17, 5.3f, -2.4f));
			
			autoDirList.Add(new Vector3(0, 90, 0));
			autoDirList.Add(new Vector3(0, 90, 0));
			
			// Null placeholders let InitAutoWeapon and RemoveAutoWeapon index both slots before
			// any model exists.
			autoWeaponList.Add(null);
			autoWeaponList.Add(null);
		}
		
		/// <summary>
		/// Runs on every activation. The grid is rebuilt before anything reads listItem[0], and the
		/// code assumes the rebuilt list holds at least one item.
		/// </summary>
		void OnEnable() 
		{
			if(isOpen) 
			{
				UpdateAutoWeaponItem();
				selectedWeapon = listItem[0].autoWeapCfg;
				SetFrameIconPosition();
				// A locked first item shows the unlock panel. Otherwise the detail panel is drawn,
				// models are spawned for the filled slots and the background is switched.
				if(listItem[0].isLock) 
				{
					LockWeaponItemClick(selectedWeapon);
				} else {
					EquipWeaponItemClick(selectedWeapon);
					InitAutoWeapon();
					InitCamera();
				}
			}
		}
		
		public static MonoAutoWeaponPanel GetInstance() 
		{
			return _inst;
		}
		
		// 点击了已装备的砖块icon
		public void WeaponItemTriggerArrow(bool isVisible) 
		{
			leftArrowIcon.SetActive(isVisible);
			rightArrowIcon.SetActive(isVisible);
		}
		
		// 设置已装备砖块的亮框位置
		public void SetFrameIconPosition() 
		{
			// Items of owned series carry their current-level row, so the ids only match when
			// selectedWeapon is that same row. For this reason UpGradeBtnClickHandle swaps
			// selectedWeapon to the next level before calling this.
			int selectedId = selectedWeapon.intOf("id");
			foreach(MonoAutoWeaponItem item in listItem) 
			{	
				if(selectedId == item.autoWeapCfg.intOf("id")) 
				{
					item.iconFrameLight.SetActive(true);
				} else {
					item.iconFrameLight.SetActive(false);
				}
			}
		}
		
		// 点击了未装备的砖块icon
		public void LockWeaponItemClick(DataAdapter autoWeapon) 
		{
			// Restores the normal background and brings the board back to its shown position,
			// undoing InitCamera.
			RemoveCamera();
			unlockBtnIcon.spriteName = "buttonFg";
			
			equipPanel.SetActive(false);
			unlockPanel.SetActive(true);
			selectedWeapon = autoWeapon;
			
			Dictionary<int, int> dictGoods = SelfModel.GetInstance().dictGoods;
			
			autoWeaponIcon.spriteName = autoWeapon.stringOf("icon");
			
			// The gem record is the goods row whose parameter2 equals the weapon id, and its
			// parameter1 is how many gems unlocking takes.
			cfgGood= CfgGoods.GetInstance().GetSingleBy("parameter2", autoWeapon.stringOf("id"));
			costNum = cfgGood.intOf("parameter1");
			int goodId = cfgGood.intOf("id");
			
			gemNameLabel.text = "已收集" + cfgGood.stringOf("name");
			
			if(dictGoods.ContainsKey(goodId)) {
				gemNumLabel.text = "" + dictGoods[goodId] + " / " + cfgGood.stringOf("parameter1");
				// costNum becomes the gems still missing, e.g. 10 needed and 3 owned gives 7, and
				// is passed to the buy panel. It stays at 0 when more than enough are owned.
				costNum = Mathf.Max(costNum - dictGoods[goodId], 0);
				// floatOf makes this a float division. For example, 3 owned of 10 gives 0.3, while
				// 12 of 10 gives 1.2, which the branch below clamps to a full slider.
				float percent = dictGoods[goodId] / cfgGood.floatOf("parameter1");
				if(percent > 1) 
				{
					gemSlider.sliderValue = 1;
				} else {
					gemSlider.sliderValue = percent;
				}
			} else {
				gemSlider.sliderValue = 0;
				// With no gems owned costNum stays the full requirement.
				gemNumLabel.text = "0 / " + cfgGood.stringOf("parameter1");
			}
		}
		
		// 点击了卸载按钮
		public void UnloadBtnClickHandle() 
		{
			// Slot 1 is checked first. If neither slot holds the selection the model is left as it
			// was, yet it is still saved and RemoveAutoWeapon still runs.
			if(SelfModel.GetInstance().autoWeapon1Id == selectedWeapon.intOf("id")) 
			{
				SelfModel.GetInstance().autoWeapon1Id = 0;
				UpdateAutoWeaponItem();
				SetFrameIconPosition();
				RefreshWeapon();				
			} else if(SelfModel.GetInstance().autoWeapon2Id == selectedWeapon.intOf("id")) 
			{
				SelfModel.GetInstance().autoWeapon2Id = 0;
				UpdateAutoWeaponItem();
				SetFrameIconPosition();
				RefreshWeapon();
			}
			SelfModel.GetInstance().SaveAutoWeaponToMemory();
			// Destroys the scene model of whichever slot is now empty, so it has to come after the
			// slot id is cleared.
			RemoveAutoWeapon();
		}
		
		// 点击了装备按钮
		public void LoadBtnClickHandle() 
		{
			// Slot 1 is filled before slot 2, and when both are full a tip is shown instead.
			// RefreshWeapon disables the load button while the selection already sits in a slot.
			if(SelfModel.GetInstance().autoWeapon1Id == 0) 
			{
				SelfModel.GetInstance().autoWeapon1Id = selectedWeapon.intOf("id");
				SelfModel.GetInstance().SaveAutoWeaponToMemory();
				UpdateAutoWeaponItem();
				SetFrameIconPosition();
				RefreshWeapon();
			} else if(SelfModel.GetInstance().autoWeapon2Id == 0) 
			{
				SelfModel.GetInstance().autoWeapon2Id = selectedWeapon.intOf("id");
				SelfModel.GetInstance().SaveAutoWeaponToMemory();
				UpdateAutoWeaponItem();
				SetFrameIconPosition();
				RefreshWeapon();
			} else {
				MonoTipsPanel.GetInstance().Show("自动武器装备已满，必须先卸载！");
			}
			// Runs on every path, but it only spawns models for filled slots that have none yet,
			// so the full-slot tip changes nothing in the scene.
			InitAutoWeapon();
		}
		
		// 点击了升级按钮
		public void UpGradeBtnClickHandle() 
		{
			// Example: with 500 gold and a money_cost of 300, the slot holding the selection moves
			// to next_id, the series' owned level moves too, and 200 gold remains. With 200 gold
			// the buy-gold panel opens instead. RefreshWeapon disables this button when next_id is
			// 0.
			int selectedId = selectedWeapon.intOf("id");
			int nextId = selectedWeapon.intOf("next_id");
			
			if(SelfModel.GetInstance().gold >= selectedWeapon.intOf("money_cost")) 
			{
				if(selectedId == SelfModel.GetInstance().autoWeapon1Id) 		// 自动武器1升级
				{
					SelfModel.GetInstance().autoWeapon1Id = nextId;
					
				} else if(selectedId == SelfModel.GetInstance().autoWeapon2Id) // 砖块2升级
				{
					SelfModel.GetInstance().autoWeapon2Id = nextId;
				}
				
				// Records the new level for the series whether or not it is equipped, so its grid
				// item shows the new level after the rebuild.
				SelfModel.GetInstance().AddEquipedWeaponBySeries(selectedWeapon.intOf("series"), nextId);
				SelfModel.GetInstance().gold -= selectedWeapon.intOf("money_cost");
				
				SelfModel.GetInstance().RecordFruitionCountTypeAutoWeaponLevel();
				
				// Must come before SetFrameIconPosition, which matches by id against rebuilt items
				// that now carry the next level's row.
				selectedWeapon = CfgAutoWeapon.GetInstance().GetById(nextId);
				
				// All four stores are saved because slot ids, owned levels, gold and the
				// achievement count have all changed.
				SelfModel.GetInstance().SaveEquipedWeaponToMemory();
				SelfModel.GetInstance().SaveAutoWeaponToMemory();
				SelfModel.GetInstance().SaveBasicToMemory();
				
				SelfModel.GetInstance().SaveFruitionToMemory();
				
				MonoTopPanel.GetInstance().Refresh();
				UpdateAutoWeaponItem();
				SetFrameIconPosition();
				RefreshWeapon();
			} else {
				// 弹出购买金币面板
				MonoRemindPanel.GetInstance().SetPanelInfo(1);
			}
		}
		
		// 点击了解锁按钮
		public void UnlockBtnClickHandle() 
		{
			// Opens the buy panel first, then hands it the gem record and missing count left by
			// the last LockWeaponItemClick.
			MonoAutoWeaponBuyPanel.Open();
			MonoAutoWeaponBuyPanel.GetInstance().SetPanelInfo(cfgGood, costNum);
		}
		
		// 点击了已解锁的砖块icon
		public void EquipWeaponItemClick(DataAdapter autoWeapon)
		{
			// Click path for owned series. It switches the background and moves the board away,
			// then draws the details for the clicked row.
			InitCamera();
			selectedWeapon = autoWeapon;
			RefreshWeapon();
		}
		
		// 刷新砖块属性
		public void RefreshWeapon() 
		{
			// Makes exactly one of the load and unload buttons usable, depending on whether the
			// selection sits in either slot, and fills the current and next-level stat columns.
			equipPanel.SetActive(true);
			unlockPanel.SetActive(false);
			
			weaponConsumeLabel.text = "消耗金币：" + selectedWeapon.stringOf("money_cost");
			
			weaponNameLabel.text = selectedWeapon.stringOf("name") + "Lv." + selectedWeapon.stringOf("level");
			
			if(selectedWeapon.intOf("id") == SelfModel.GetInstance().autoWeapon1Id ||
				selectedWeapon.intOf("id") == SelfModel.GetInstance().autoWeapon2Id) 
			{
				loadBtn.isEnabled = false;
				loadBtnIcon.spriteName = "buttonUnable";
				unloadBtn.isEnabled = true;
				unloadBtnIcon.spriteName = "buttonFg";
			} else {
				unloadBtn.isEnabled = false;
				unloadBtnIcon.spriteName = "buttonUnable";
				loadBtn.isEnabled = true;
				loadBtnIcon.spriteName = "buttonFg";
			}
			
			DataAdapter ammoCfg = CfgAmmo.GetInstance().GetById(selectedWeapon.intOf("ammo_id"));
			int[] damages = ammoCfg.intArrayOf("damage");
			// Random.Range with ints excludes the upper bound, so the +1 makes the range
			// inclusive: damage [10, 15] yields 10 to 15. Each redraw rolls a new value.
			int damage = Random.Range(damages[0], damages[1]+1);
			
			int nextId = selectedWeapon.intOf("next_id");
			// A next_id of 0 marks the top level. There both columns repeat the current stats and
			// upgrading is disabled.
			if(nextId != 0) 
			{
				upGradeBtn.isEnabled = true;
				upGradeBtnIcon.spriteName = "upGradeFg";
				
				DataAdapter nextWeaponCfg = CfgAutoWeapon.GetInstance().GetById(nextId);
				DataAdapter nextAmmoCfg = CfgAmmo.GetInstance().GetById(nextWeaponCfg.intOf("ammo_id"));
				int[] nextDamages = nextAmmoCfg.intArrayOf("damage");
				int nextDamage = Random.Range(nextDamages[0], nextDamages[1]+1);
				attackLabel1.text = damage.ToString(); 
				attackLabel2.text = nextDamage.ToString(); 
				rangeLabel1.text = selectedWeapon.stringOf("range"); 
				rangeLabel2.text = nextWeaponCfg.stringOf("range"); 
				speedLabel1.text = selectedWeapon.stringOf("attack_rate"); 
				speedLabel2.text = nextWeaponCfg.stringOf("attack_rate"); 
				
			} else {
				upGradeBtn.isEnabled = false;
				upGradeBtnIcon.spriteName = "upGradeUnable";
				
				attackLabel1.text = damage.ToString(); 
				attackLabel2.text = damage.ToString(); 
				rangeLabel1.text = selectedWeapon.stringOf("range"); 
				rangeLabel2.text = selectedWeapon.stringOf("range"); 
				speedLabel1.text = selectedWeapon.stringOf("attack_rate"); 
				speedLabel2.text = selectedWeapon.stringOf("attack_rate"); 
			}
		}
		
		/// <summary>
		/// 自动武器的配置表中获取startIndex-endIndex章节的信息
		/// </summary>
		public List<DataAdapter> getUnlockChapterAutoWeaponCfg(int startIndex, int endIndex)
		{
			// Gathers level-1 rows whose chapter_unlock lies in the inclusive range, chapter by
			// chapter. A start above the end gives an empty list.
			List<DataAdapter> unlockWeaponCfg = new List<DataAdapter>();
			for(int i = startIndex; i <= endIndex; i++)
			{
				List<DataAdapter> unlockWeaponCfgTemp = CfgAutoWeapon.GetInstance().GetMultiBy("chapter_unlock", i.ToString(), "level", "1");
				for ( int j = 0; j < unlockWeaponCfgTemp.Count; j++)
				{
					unlockWeaponCfg.Add(unlockWeaponCfgTemp[j]);
				}
			}
			return unlockWeaponCfg;
		}
		
		// 加载砖块item。
		public void UpdateAutoWeaponItem()
		{
			foreach(MonoAutoWeaponItem item in listItem)
			{
				// DestroyImmediate removes the old items at once, so they are no longer children
				// of the grid when Reposition runs later in this call.
				DestroyImmediate(item.gameObject);
			}
			listItem.Clear();
			
			List<DataAdapter> unlockWeaponCfg = getUnlockChapterAutoWeaponCfg(1, SelfModel.GetInstance().getMaxChapter());
			
			Dictionary<int, int> equipedWeapon = SelfModel.GetInstance().dictEquipedWeapon;
			
			foreach(DataAdapter autoWeapCfg in unlockWeaponCfg) 
			{
				GameObject weaponGo = Instantiate(autoWeaponPrefab) as GameObject;
				weaponGo.transform.localScale = Vector3.one;
				weaponGo.transform.localPosition = Vector3.back;
				
				MonoAutoWeaponItem weaponCom = weaponGo.GetComponent<MonoAutoWeaponItem>();
				
				int series = autoWeapCfg.intOf("series");
				
				// dictEquipedWeapon maps a series to the owned row's id, so an owned series shows
				// its current level rather than level 1. Equipped items are inserted at the front:
				// rows A, B, C with C equipped give C, A, B, and two equipped rows end up in
				// reverse order.
				if(equipedWeapon.ContainsKey(series)) {
					
					DataAdapter nowCfg = CfgAutoWeapon.GetInstance().GetById(equipedWeapon[series]);
					weaponCom.SetIcon(nowCfg.stringOf("icon"));
					weaponCom.autoWeapCfg = nowCfg;
					weaponCom.iconLock.SetActive(false);
					weaponCom.isLock = false;
					
					if(nowCfg.intOf("id") == SelfModel.GetInstance().autoWeapon1Id || 
						nowCfg.intOf("id") == SelfModel.GetInstance().autoWeapon2Id) 
					{
						weaponCom.iconSelected.SetActive(true);
						listItem.Insert(0, weaponCom);
					} else {
						weaponCom.iconSelected.SetActive(false);
						listItem.Add(weaponCom);
					}
				} else {
					weaponCom.SetIcon(autoWeapCfg.stringOf("icon"));
					weaponCom.iconLock.SetActive(true);
					weaponCom.iconSelected.SetActive(false);
					weaponCom.isLock = true;
					weaponCom.autoWeapCfg = autoWeapCfg;
					
					listItem.Add(weaponCom);
				}
				weaponCom.eventReceiver = this.gameObject;
			}
			
			foreach(MonoAutoWeaponItem item in listItem) {
				// Items are parented only once the order is final. Scale and position are reset
				// afterwards because assigning a parent keeps the world transform.
				item.transform.parent = weaponTransGrid;
				item.transform.localScale = Vector3.one;
				item.transform.localPosition = Vector3.back;
			}
			
			if(unlockWeaponCfg.Count > 0) {
				weaponGrid.Reposition();
				weaponDragPanel.RestrictWithinBounds(true);
			}
		}
		
		/// <summary>
		/// Clears isOpen so the next Open activates the panel again and OnEnable rebuilds it.
		/// </summary>
		public static void Close()
		{
			Camera.main.depth = -1;
			isOpen = false;
			go.SetActive(false);
		}
		
		public static void Open() 
		{
			// Returns early when the panel is already open, so OnEnable does not rerun and the
			// view is not rebuilt.
			if(isOpen) 
				return;
			
			isOpen = true;
			go.SetActive(true);
		}
		
		private void BtnBackClick() 
		{
			// Restores the background and board before hiding, then returns to the level and
			// bottom panels.
			RemoveCamera();
			Close();
			MonoLevelPanel.Open();
			MonoBottomPanel.Open();
		}
		
		
		/// <summary>
		/// For each empty slot that still holds a model, destroys it and plays a smog effect at its
		/// spot. Destroyed objects compare equal to null in Unity, so InitAutoWeapon later reads
		/// the stale entry as empty.
		/// </summary>
		public void RemoveAutoWeapon() 
		{
			for(int i = 1; i <= 2; i++)
			{
				int autoId = (i==1) ? SelfModel.GetInstance().autoWeapon1Id : SelfModel.GetInstance().autoWeapon2Id;
				
				if(autoId == 0 && autoWeaponList[i - 1] != null) 
				{
					Destroy(autoWeaponList[i - 1]);
					EffectManager.CreateBombEffect("smog", autoPosList[i - 1]);
				}
			}
		}
		
		/// <summary>
		/// For each filled slot without a model, loads the prefab named by the row's model field
		/// under Resources "Enemy/". It places the prefab at the slot's spot, scales it by habitus,
		/// turns it toward a fixed point and plays a smog effect. A slot whose model already exists
		/// is skipped.
		/// </summary>
		private void InitAutoWeapon() 
		{
			for(int i = 1; i <= 2; i++)
			{
				int autoId = (i==1) ? SelfModel.GetInstance().autoWeapon1Id : SelfModel.GetInstance().autoWeapon2Id;
				
				if(autoId == 0) {
					Destroy(autoWeaponList[i - 1]);
				} else {
					if(autoWeaponList[i - 1] != null)
						continue;
					
					DataAdapter autoWeapCfg = CfgAutoWeapon.GetInstance().GetById(autoId);
					
					UnityEngine.Object autoWeapObj = Resources.Load("Enemy/" + autoWeapCfg.stringOf("model"));
					GameObject autoWeapon = Instantiate(autoWeapObj) as GameObject;
					autoWeapon.transform.position = autoPosList[i - 1];
					autoWeapon.transform.Rotate(autoDirList[i - 1]);
					autoWeapon.transform.localScale = Vector3.one * autoWeapCfg.floatOf("habitus");
					autoWeapon.transform.LookAt(new Vector3(1000, 5.3f, -0.4f));
					autoWeaponList[i - 1] = autoWeapon;
					
					EffectManager.CreateBombEffect("smog", autoPosList[i - 1]);
				}
			}
		}
		
		/// <summary>
		/// InitCamera and RemoveCamera are a pair. This one sets the alternate background and moves
		/// the board far from its shown spot, and RemoveCamera reverses both.
		/// </summary>
		public void InitCamera() 
		{
			bg.spriteName = "guanka_background3";
			board.transform.localPosition = new Vector3(1000, 1000, 0);
		}
		
		public void RemoveCamera() 
		{
			bg.spriteName = "guanka_background";
			board.transform.localPosition = new Vector3(-3.0f, -13.0f, 0);
		}
		
		private void UnloadBtnPress() 
		{
		}
		
		private void LoadBtnPress()
		{
		}
		
		/// <summary>
		/// Press handlers show the pressed sprite, and RefreshWeapon and LockWeaponItemClick set
		/// the normal sprites back.
		/// </summary>
		private void UpGradeBtnPress() 
		{
			upGradeBtnIcon.spriteName = "upGradeBg";
		}
		
		private void UnlockBtnPress() 
		{
			unlockBtnIcon.spriteName = "buttonBg";
		}
	}
}
