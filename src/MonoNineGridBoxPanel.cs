/*
 * Nine-grid lucky draw. Start records each cell's home position and deals the rewards. Refresh
 * charges a fixed gold fee and deals again. Start begins a round: all cards turn face down, gather
 * at the centre and spread back out in Update. Each cell click pays the turn cost that CfgSudoku
 * gives for remainCount, grants a random remaining reward and flips the card. Quit reveals the
 * rest. The per-cell lists are indexed 0–8 in step with listTrans. listReward holds eight common
 * rewards followed by the rare one.
 */
using System;
using System.Collections.Generic;
using CS.Codes;
using CS.Codes.Config;
using CS.Codes.UI;
using CS.Codes.UI.Bean;
using UnityEngine;
using CS.Codes.Model;
using CS.Codes.Scene;

public class MonoNineGridBoxPanel : MonoBehaviour {
	private static MonoNineGridBoxPanel _inst = null;
	
	public List<UISprite> listSprite;
	public List<Transform> listTrans;
	public List<UISprite> listSpriteFg;
	public List<UILabel> listLbl;
	private static GameObject go;
	public static bool isOpen;
	private bool isInShuffle;
	private bool isOutShuffle;
	private int readyNum;
	/// <summary>
	/// Home position of each cell, captured in Start and used as the target when the cards spread
	/// back out.
	/// </summary>
	private List<Vector3> listVector3Pos = new List<Vector3>();
	/// <summary>
	/// These lists are only given a capacity of 9 here; Start adds the entries, and nothing may
	/// index them before that.
	/// </summary>
	private List<bool> listInReady= new List<bool>(9);
	private List<bool> listOutReady = new List<bool>(9);
	/// <summary>
	/// listOverTurn marks cells whose card flip is still animating in Update; listBtnClick marks
	/// cells that can still be opened this round.
	/// </summary>
	private List<bool> listOverTurn = new List<bool>(9);
	private List<bool> listBtnClick = new List<bool>(9);
	private float lastTime;
	public UIButton refreshBtn;
	public UIButton startBtn;
	public UIButton quitBtn;
	/// <summary>
	/// Number of cells not yet opened this round; it is also the CfgSudoku id used to price the
	/// next opening.
	/// </summary>
	private int remainCount = 9;
	/// <summary>
	/// Common rewards come first and the rare reward sits last. Won common rewards are removed, so
	/// the list shrinks during a round.
	/// </summary>
	private List<MonoRewardItem> listReward = new List<MonoRewardItem>();
	private Vector3 destinationPos = new Vector3(0f, 0f, 0f);
	private Vector3 myPos = new Vector3(0f, 0f, 0f);
	/// <summary>
	/// Gold charged for each refresh.
	/// </summary>
	private int REFRESH_COST = 500;
	public UILabel curCostLbl;

	void Start () {
		_inst = GetComponent<MonoNineGridBoxPanel>();
		go = gameObject;

		int i = 0;
		foreach (Transform t in listTrans) {
			listVector3Pos.Add (t.localPosition);
			listInReady.Add (false);
			listOutReady.Add (false);
			listOverTurn.Add (false);
			listBtnClick.Add (false);

			listSpriteFg [i].alpha = 0f;
			listSprite [i].transform.localScale = new Vector3 (74f, 74f, 1f);
			i++;
		}
		DispatchRewards ();

		// Only Refresh is usable at first, so a round can start only after a paid refresh.
		startBtn.isEnabled = false;
		refreshBtn.isEnabled = true;
		quitBtn.isEnabled = false;

		// Row 9 prices the first opening because remainCount starts at 9.
		DataAdapter curCfg = CfgSudoku.GetInstance().GetById(9);
		curCostLbl.text = "本轮消耗金币" + curCfg.stringOf("money_cost");

		go.SetActive(false);
		isOpen = false;
	}


	public static void Open() {
		if (isOpen) {
			return;
		}
		isOpen = true;
		go.SetActive(true);
	}
	
	public static void Close() {
		isOpen = false;
		go.SetActive(false);
	}

	/// <summary>
	/// Deducts REFRESH_COST gold when affordable, then updates the top bar, saves and returns true;
	/// otherwise it shows a tip and returns false.
	/// </summary>
	public bool isDealRefreshBtnCost() {
		DataAdapter curCfg = CfgSudoku.GetInstance().GetById(9);
		if (SelfModel.GetInstance().gold >= REFRESH_COST) {
			SelfModel.GetInstance().gold -= REFRESH_COST;
			MonoTopPanel.GetInstance().Refresh();
			SelfModel.GetInstance().SaveBasicToMemory();

			curCostLbl.text = "刷新消耗金币" + REFRESH_COST;
			return true;
		} else {
			MonoTipsPanel.GetInstance().Show("没有足够的金币");
			return false;
		}
	}

	/// <summary>
	/// Charges for one opening with the CfgSudoku row for remainCount: gold if that row's
	/// money_cost is nonzero, otherwise crystal. On success the label shows the next row's price.
	/// For example, remainCount 9 charges row 9 and then shows row 8.
	/// </summary>
	public bool IsDealCurTurnCost() {
		// The last cell costs nothing and clears the cost label.
		if (remainCount == 1) {
			curCostLbl.text = string.Empty;
			return true;
		}

		DataAdapter curCfg = CfgSudoku.GetInstance().GetById(remainCount);
		DataAdapter nextCfg = CfgSudoku.GetInstance().GetById(remainCount - 1);
		if (curCfg.intOf("money_cost") != 0) {
			if (SelfModel.GetInstance().gold >= curCfg.intOf("money_cost")) {
				SelfModel.GetInstance().gold -= curCfg.intOf("money_cost");
				MonoTopPanel.GetInstance().Refresh();
				SelfModel.GetInstance().SaveBasicToMemory();
				if (nextCfg.intOf("money_cost") > 0) {
					curCostLbl.text = "本轮消耗金币" + nextCfg.stringOf("money_cost");
				} else {
					curCostLbl.text = "本轮消耗水晶" + nextCfg.stringOf("treasure_cost");
				}
			} else {
				MonoTipsPanel.GetInstance().Show("没有足够的金币");
				return false;
			}
		} else {
			if (SelfModel.GetInstance().treasure >= curCfg.intOf("treasure_cost")) {
				SelfModel.GetInstance().treasure -= curCfg.intOf("treasure_cost");
				MonoTopPanel.GetInstance().Refresh();
				SelfModel.GetInstance().SaveBasicToMemory();

				curCostLbl.text = "本轮消耗水晶" + nextCfg.stringOf("treasure_cost");
			} else {
				MonoTipsPanel.GetInstance().Show("没有足够的水晶");
				return false;
			}
		}
		
		return true;
	}

	public void DispatchRewards() {
		listReward.Clear();
		List<DataAdapter> listCfg = CfgNormalGoods.GetInstance().GetAll();
		int count = listCfg.Count;
		int id = 0;
		// The eight common picks are independent, so the same goods id can appear more than once.
		for (int i = 0; i < 8; i++) {
			// Range(int, int) excludes its upper bound, hence the +1: the id runs from 1 to count.
			id = UnityEngine.Random.Range(1, count + 1);

			DataAdapter dataItem = CfgNormalGoods.GetInstance().GetById(id);
			MonoRewardItem reward = new MonoRewardItem();
			reward.InitData(dataItem);
			
			listReward.Add(reward);
			
			listSprite[i].spriteName = reward.iconName;
			listLbl[i].text = reward.goodName;
		}

		//稀有礼包单独处理
		id = UnityEngine.Random.Range(1, CfgRareGoods.GetInstance().count + 1);
		MonoRewardItem rareReward = new MonoRewardItem ();
		DataAdapter rareCfg = CfgRareGoods.GetInstance().GetById(id);
		rareReward.InitData(rareCfg);
		
		listReward.Add(rareReward);
		
		listSprite[8].spriteName = rareReward.iconName;
		listLbl[8].text = rareReward.goodName;
	}

	/// <summary>
	/// Needs listReward to still hold all nine entries.
	/// </summary>
	public void DispatchAllRewardsIcon() {
		for (int i = 0; i < 9; i++) {
			listSprite[i].spriteName = listReward[i].iconName;
		}
	}

	void StartBtnClickHandle() {
		isInShuffle = true;
		isOutShuffle = false;
		lastTime = Time.time;
		// Cell 4 is the centre the cards gather at.
		destinationPos = listTrans[4].transform.localPosition;

		int i = 0;
		for (i = 0; i < 9; i ++) {
			listInReady[i] = false;
			listOutReady[i] = false;
			// Face down means the main sprite has zero width and the cover sprite is shown; the
			// flip in Update reverses this.
			listSprite[i].transform.localScale = new Vector3(0f, 74f, 1f);
			listSpriteFg[i].alpha = 1f;
			listSpriteFg[i].transform.localScale = new Vector3(74f, 74f, 1f);

			listBtnClick[i] = true;
			listLbl[i].text = string.Empty;
		}

		quitBtn.isEnabled = true;
		refreshBtn.isEnabled = false;
		startBtn.isEnabled = false;

		DataAdapter curCfg = CfgSudoku.GetInstance().GetById(9);
		curCostLbl.text = "本轮消耗金币" + curCfg.stringOf("money_cost");
	}

	void RefreshBtnClickHandle() {
		// remainCount is reset even when the payment fails.
		remainCount = 9;

		if (!isDealRefreshBtnCost()) {
			return;
		}

		refreshBtn.isEnabled = true;
		startBtn.isEnabled = true;
		quitBtn.isEnabled = false;

		DispatchRewards();
	}

	/// <summary>
	/// Ends a round: every unopened cell is revealed and queued for the flip animation, and only
	/// Refresh stays usable.
	/// </summary>
	void QuitBtnClickHandle() {
		curCostLbl.text = "刷新消耗金币" + REFRESH_COST;
		for (int i = 0; i < 9; i ++) {
			listSpriteFg [i].alpha = 0f;
			listSprite [i].transform.localScale = new Vector3 (74f, 74f, 1f);
		}

		startBtn.isEnabled = false;
		quitBtn.isEnabled = false;
		refreshBtn.isEnabled = true;

		//没点的补齐了
		int tempIndex = 0;
		for (int i = 0; i < 9; i ++) {
			if (listBtnClick[i]) {
				listBtnClick[i] = false;
				listOverTurn[i] = true;
				listSprite[i].spriteName = listReward[tempIndex].iconName;
				listLbl[i].text = listReward[tempIndex].goodName;
				tempIndex++;
			}
		}
	}

	void BackBtnClickHandle() {
		isOpen = false;
		go.SetActive(false);
		MonoLevelPanel.Open();
		MonoBottomPanel.Open();
	}

	/// <summary>
	/// Applies a reward by type and saves the matching part of SelfModel; types other than 1 to 5
	/// change nothing.
	/// </summary>
	private void RefreshRewardGoods(int type, int rewardId, int num) {
		switch(type) {
		case 1:	//金币
			SelfModel.GetInstance().gold += num;
			MonoTopPanel.GetInstance().Refresh();
			SelfModel.GetInstance().SaveBasicToMemory();
			break;
		case 2:	//水晶
			SelfModel.GetInstance().treasure += num;
			MonoTopPanel.GetInstance().Refresh();
			SelfModel.GetInstance().SaveBasicToMemory();
			break;
		case 3: //体力
			SelfModel.GetInstance().force += num;
			SelfModel.GetInstance().SaveForceToMemory();
			MonoTopPanel.GetInstance().RefreshForce();
			break;
		case 4:	//子弹
			SelfModel.GetInstance().AddAmmoNumById(rewardId, num);
			SelfModel.GetInstance().SaveAmmoToMemory();
			break;
		case 5:	//道具
			SelfModel.GetInstance().AddGoodsNumById(rewardId, num);
			SelfModel.GetInstance().SaveGoodsToMemory();
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// A roll in [0, 10000) below the rare reward's rate grants the rare reward and ends the round
	/// at once. Otherwise a common reward is granted and then removed from the list, so it cannot
	/// come up again this round.
	/// </summary>
	private void GetRewardByClickHandle(int curIndex) {
		listBtnClick [curIndex] = false;

		int roll = UnityEngine.Random.Range(0, 10000);
		string tipString = string.Empty;
		int lastIndex = listReward.Count - 1;
		if (roll < listReward [lastIndex].rate) {
			//获得特殊的奖励
			listSprite [curIndex].spriteName = listReward [lastIndex].iconName;
			listLbl [curIndex].text = listReward [lastIndex].goodName;
			// The rare reward is granted and stays in the list; the Quit handler then reveals the
			// other cells and ends the round.
			RefreshRewardGoods(listReward [lastIndex].type, listReward [lastIndex].goodId, listReward [lastIndex].num);

			QuitBtnClickHandle();
			tipString = "恭喜你获得" + listReward [lastIndex].num + "个" + listReward [lastIndex].goodName;
			MonoTipsPanel.GetInstance().Show(tipString);
			return;
		}

		int randItem = 0;
		//0~7
		if (lastIndex >= 1) {
			// roll % lastIndex picks among the common entries 0 to lastIndex − 1. For example,
			// with 8 common rewards left and a roll of 5003, 5003 % 8 = 3. When only the rare
			// entry remains, randItem stays 0, which is that entry.
			randItem = roll % (lastIndex);
		}

		listSprite[curIndex].spriteName = listReward[randItem].iconName;
		listLbl[curIndex].text = listReward[randItem].goodName;
		RefreshRewardGoods(listReward[randItem].type, listReward[randItem].goodId, listReward[randItem].num);

		tipString = "恭喜你获得" + listReward[randItem].num + "个" + listReward[randItem].goodName;
		Debug.Log(listReward[randItem].goodName + listReward[randItem].type);
		MonoTipsPanel.GetInstance().Show(tipString);
		listReward.RemoveAt(randItem);
	}

	/// <summary>
	/// The nine cell handlers differ only in their index. Only a clickable cell is charged; a
	/// failed charge leaves it clickable. After a successful charge, the reward is granted,
	/// remainCount drops and the flip is queued.
	/// </summary>
	void GridBox0ClidkHandle() {
		if (listBtnClick[0]) {
			if (!IsDealCurTurnCost()) {
				return;
			}

			GetRewardByClickHandle(0);
			remainCount--;
			listOverTurn[0] = true;
		}
	}
	void GridBox1ClidkHandle() {
		if (listBtnClick[1]) {
			if (!IsDealCurTurnCost()) {
				return;
			}

			GetRewardByClickHandle(1);
			remainCount--;
			listOverTurn[1] = true;
		}
	}
	void GridBox2ClidkHandle() {
		if (listBtnClick[2]) {
			if (!IsDealCurTurnCost()) {
				return;
			}

			GetRewardByClickHandle(2);
			remainCount--;
			listOverTurn[2] = true;
		}
	}
	void GridBox3ClidkHandle() {
		if (listBtnClick[3]) {
			if (!IsDealCurTurnCost()) {
				return;
			}
			
			GetRewardByClickHandle(3);
			remainCount--;
			listOverTurn[3] = true;
		}
	}
	void GridBox4ClidkHandle() {
		if (listBtnClick[4]) {
			if (!IsDealCurTurnCost()) {
				return;
			}
			
			GetRewardByClickHandle(4);
			remainCount--;
			listOverTurn[4] = true;
		}
	}
	void GridBox5ClidkHandle() {
		if (listBtnClick[5]) {
			if (!IsDealCurTurnCost()) {
				return;
			}
			
			GetRewardByClickHandle(5);
			remainCount--;
			listOverTurn[5] = true;
		}
	}
	void GridBox6ClidkHandle() {
		if (listBtnClick[6]) {
			if (!IsDealCurTurnCost()) {
				return;
			}
			
			GetRewardByClickHandle(6);
			remainCount--;
			listOverTurn[6] = true;
		}
	}
	void GridBox7ClidkHandle() {
		if (listBtnClick[7]) {
			if (!IsDealCurTurnCost()) {
				return;
			}
			
			GetRewardByClickHandle(7);
			remainCount--;
			listOverTurn[7] = true;
		}
	}
	void GridBox8ClidkHandle() {
		if (listBtnClick[8]) {
			if (!IsDealCurTurnCost()) {
				return;
			}

			GetRewardByClickHandle(8);
			remainCount--;
			listOverTurn[8] = true;
		}
	}

	void Update () {
		// Gathering phase: each frame a cell moves 6 × deltaTime of its remaining gap toward the
		// centre (about 10% at 60 fps) and counts as ready within 0.1 units. Returning while any
		// cell is not ready skips the flip animation and the button check for that frame.
		if (isInShuffle) {
			int i = 0;
			foreach (Transform t in listTrans) {
				myPos = t.localPosition;
				if ((t.localPosition - destinationPos).magnitude > 0.1f) {
					t.localPosition = myPos + Time.deltaTime * 6 * (destinationPos - myPos);
				} else {
					listInReady[i] = true;
				}
				i++;
			}

			foreach (bool isReady in listInReady) {
				if (!isReady) {
					return;
				}
			}
			isInShuffle = false;
			isOutShuffle = true;
		} else if (isOutShuffle) {
			int i = 0;
			foreach (Transform t in listTrans) {
				myPos = t.localPosition;
				if ((t.localPosition - listVector3Pos[i]).magnitude > 0.1f) {
					t.localPosition = myPos + Time.deltaTime * 6 * (listVector3Pos[i] - myPos);
				} else {
					listOutReady[i] = true;
				}
				i++;
			}

			foreach (bool isReady in listOutReady) {
				if (!isReady) {
					return;
				}
			}
			isOutShuffle = false;
		}

		// Flip animation: the cover shrinks in x at 200/s and is hidden at zero width, then the
		// main sprite widens at 200/s until it reaches 60, snaps to 74 and is unqueued. The break
		// lets only one card finish per frame.
		int index = 0;
		foreach (bool flag in listOverTurn) {
			if (flag) {
				if (listSpriteFg[index].transform.localScale.x <= 0) {
					listSpriteFg[index].alpha = 0f;
				}

				if (listSprite[index].transform.localScale.x >= 60) {
					listSprite[index].transform.localScale = new Vector3(74f, 74f, 1f);
					listOverTurn[index] = false;
					index++;
					break;
				} else if(listSpriteFg[index].alpha == 0) {
					listSprite[index].transform.localScale += new Vector3(Time.deltaTime * 200, 0, 0);
				} else {
					listSpriteFg[index].transform.localScale += new Vector3(-Time.deltaTime * 200, 0, 0);
				}
			}
			index++;
		}

		// Once every cell is opened, only Refresh stays usable.
		if (remainCount == 0) {
			quitBtn.isEnabled = false;
			refreshBtn.isEnabled = true;
			startBtn.isEnabled = false;
		}
	}
}
