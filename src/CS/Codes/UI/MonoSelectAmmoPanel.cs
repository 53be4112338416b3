/*
 * Horizontal ammo picker for currWeapon. ResetAll rebuilds one item per ammo id in the weapon
 * config and selects the first one. Update runs only while isInertia is set: with currSpeed
 * nonzero the grid coasts with decay and is pulled back past xBounds, then snaps endPosition to
 * the nearest cell; with currSpeed zero it eases to endPosition. Selecting an item, by click or by
 * snapping, sets the weapon's currAmmoCfg and calls its ResetAmmo.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using CS.Codes.Bean.Weapon;
using CS.Codes.Config;
using CS.Codes.Model;
using CS.Codes.Scene;
using CS.Codes.UI.Bean;


namespace CS.Codes.UI
{
	public class MonoSelectAmmoPanel : MonoBehaviour 
	{
		/// <summary>
		/// Once a coasting step would cross a bound, the grid is eased toward a point this far
		/// beyond that bound instead.
		/// </summary>
		private const float MAX_INERTIA_DIS = 100f;
		public GameObject ammoPrefab;
		public GameObject frameIcon;
		public MonoWeapon currWeapon;
		private Transform gridTrans;
		private float currSpeed;
		private bool isInertia;
		private float endPosition;
		private List<MonoAmmoItem> listAmmo = new List<MonoAmmoItem>();
		/// <summary>
		/// x is the grid offset that centres the last item and y the offset that centres the first;
		/// InitAmmoItem sets both.
		/// </summary>
		private Vector2 xBounds = new Vector2();
		public UIGrid grid;

		void Start () {
			gridTrans = grid.transform;
            ResetAll();
        }

		public void ResetAll() {
			// DestroyImmediate removes the old children within this frame, before grid.Reposition
			// lays out the new ones.
			foreach (MonoAmmoItem item in listAmmo) {
				DestroyImmediate(item.gameObject);
			}
			listAmmo.Clear();
			
			InitAmmoItem();
			currSpeed = 0f;
			isInertia = false;
			// Starts two and a half cells to the left; for example, a cellWidth of 100 gives -250.
			endPosition = -grid.cellWidth * 2.5f;
			SetSelected(0);
			UpdateAmmoNum(0);
			gridTrans.localPosition = new Vector3(endPosition, gridTrans.localPosition.y, 0);

			//处理背景
			UISprite[] sprites = gameObject.GetComponentsInChildren<UISprite>();
			foreach (UISprite sprite in sprites) {
				if (sprite.spriteName == "selectAmmoBg") {
					// Stretches the background sprite's x scale to the screen width times
					// GameLevel.manScale.
					sprite.transform.localScale = new Vector3(Screen.width*GameLevel.manScale, sprite.transform.localScale.y, 1f);
					break;
				}
			}
		}

		public void ResetToStartPos() {
			currSpeed = 0f;
			isInertia = false;
			SetSelected(0);
		}
		
		private void InitAmmoItem() {
			int[] ids = currWeapon.cfg.intArrayOf("ammo_id");
			int index = 0;
			foreach (int id in ids) {
				DataAdapter cfgAmmo = CfgAmmo.GetInstance().GetById(id);
				if (cfgAmmo == null) {
					Debug.Log("not find ammo:"+id);
					continue;
				}

				// Outside multiplayer fights, ammo with a gold or crystal cost is listed only
				// while the player owns at least one; free ammo is always listed.
				if (!SelfModel.GetInstance().isMultiFight && (cfgAmmo.intOf("money_cost") > 0 || cfgAmmo.intOf("treasure_cost") > 0) && SelfModel.GetInstance().GetAmmoNumById(id) == 0) {
					continue;
				}
				
				GameObject go = Instantiate(ammoPrefab) as GameObject;
				go.transform.parent = grid.transform;
				go.transform.localScale = Vector3.one;
				
				MonoAmmoItem ammoItem = go.GetComponent<MonoAmmoItem>();
				// index counts only the items that were added, so it stays contiguous when ids are
				// skipped and matches each item's position in listAmmo.
				ammoItem.index = index;
				ammoItem.ammoIcon.spriteName = cfgAmmo.stringOf("icon");
				ammoItem.id = id;
				ammoItem.goEventReceiver = gameObject;
				
				listAmmo.Add(ammoItem);
				index ++;
			}
			
			grid.Reposition();
			// For example, 4 items with a cellWidth of 100 give -300, the offset that brings the
			// last item to the first item's place.
			xBounds.x = -grid.cellWidth * (index-1);
			xBounds.y = 0;
		}
		
		//0为全部更新
		public void UpdateCoolDown(int id) {
			foreach (MonoAmmoItem ammoItem in listAmmo) {
				if (id == 0 || ammoItem.id == id) {
					ammoItem.StartCooling();
				}
			}
		}

		public void UpdateAmmoNum(int id) {
			foreach (MonoAmmoItem ammoItem in listAmmo) {
				if (id == 0 || ammoItem.id == id) {
					ammoItem.UpdateNum();
				}
			}
		}

		void Update () {
			if (Time.timeScale == 0) {
				return;
			}
			if (isInertia) {
				Vector3 myPosition = gridTrans.localPosition;
				if (currSpeed == 0) {
					float value = endPosition - myPosition.x;
					value = Math.Min(Math.Max(-400, value), 400);
					value = Math.Abs(value);
					// The snap speed grows as the gap closes. The gap is clamped to 400, so a gap
					// of 400 or more moves at 100 units/s and a gap near 0 at about 900 units/s.
					float speed = (450 - value) * 2;
					// Finishes when the gap is smaller than one frame's step: the grid is placed
					// exactly on endPosition and the frame icon is restored.
					if (Math.Abs(myPosition.x - endPosition) < speed*Time.deltaTime) {
						frameIcon.transform.localPosition = new Vector3(0, 30, 0);
						myPosition.x = endPosition;
						isInertia = false;
					} else if(myPosition.x > endPosition) {
						myPosition.x -= speed*Time.deltaTime;
					} else {
						myPosition.x += speed*Time.deltaTime;
					}
					gridTrans.localPosition = myPosition;
				} else {
					// Damps the speed by 7 × deltaTime of itself each frame, roughly an
					// exponential decay.
					currSpeed = currSpeed - currSpeed*Time.deltaTime*7;
					float value = currSpeed*Time.deltaTime;
					if (currSpeed > 0) {
						if (myPosition.x+value < xBounds.y) {
							myPosition.x += value;
						} else {
							value = (xBounds.y+MAX_INERTIA_DIS - myPosition.x);
							myPosition.x += value*Time.deltaTime*20;
						}
					} else {
						if (myPosition.x+value > xBounds.x) {
							myPosition.x += value;
						} else {
							value = (xBounds.x-MAX_INERTIA_DIS - myPosition.x);
							myPosition.x += value*Time.deltaTime*20;
						}
					}
					gridTrans.localPosition = myPosition;
					// Coasting ends when the speed falls under 400 or the step under 10 units.
					// endPosition is primed to 99999 so that cell 0 always wins the first
					// comparison of the nearest-cell search.
					if (Math.Abs(currSpeed) < 400 || Math.Abs(value) < 10f) {
						currSpeed = 0;
						endPosition = 99999;
						int index = 0;
						for (int i = 0; i < listAmmo.Count; i ++) {
							// Cell i is centred when the grid sits at -cellWidth × i; for example,
							// a position of -230 with width 100 picks i = 2 at -200.
							float x = -grid.cellWidth * i;
							if (Math.Abs(myPosition.x - x) < Math.Abs(myPosition.x - endPosition)) {
								endPosition = x;
								index = i;
							}
						}
						SetSelected(index);
					}
				}
			}
		}
		
		private void OnItemClick(int index) {
			if (Time.timeScale == 0) {
				return;
			}
			// Moves the frame far off screen; SetSelected places it back on the chosen item when
			// the selection changes.
			frameIcon.transform.Translate(new Vector3(-2000, -2000, 0));
			SetSelected(index);
		}
		
		private void SetSelected(int index) {
			if (Time.timeScale == 0) {
				return;
			}
			// Choosing the item that is already selected does nothing, so the weapon's ammo is not
			// reset again.
			if (listAmmo[index].selected) {
				return;
			}
			foreach (MonoAmmoItem ammoItem in listAmmo) {
				ammoItem.selected = (ammoItem.index == index);
				if (ammoItem.selected) {
					// The frame's y position drops one scaled cell width per index, starting from
					// 551.
					frameIcon.transform.localPosition = new Vector3(-162, 551-grid.cellWidth*grid.transform.localScale.x*index, 0);
					currWeapon.currAmmoCfg = CfgAmmo.GetInstance().GetById(ammoItem.id);
					currWeapon.ResetAmmo();
				}
			}
		}
	}
}
