/*
 * Creates and tracks bubble labels. AddBubleup loads the Resources prefab once and destroys the
 * bubble already following the same target. It then instantiates a new bubble under the parent,
 * sizes its background sprite around the text and records it. Each bubble removes itself from the
 * list through RemoveBubleup when destroyed.
 */
using UnityEngine;
using System.Collections.Generic;

namespace CS.Codes.UI
{
	public static class MonoBubleup_ 
	{
		static UnityEngine.Object 		_objPrefab 	= null;			//对象	
		/// <summary>
		/// Drops by 2 per bubble and is never reset, so each new bubble gets a lower local z than
		/// the earlier ones.
		/// </summary>
		static int						_iZAxes		= 0;			//Z轴
		static Vector2					_vOffPosLabelAndSprite =  new Vector2(27, 27);	//偏移量(800x480)
		
		static List<GameObject> 		_listBubleup = new List<GameObject>();              //弹出框集合
		
		public static void AddBubleup(GameObject parent, Vector3 pos, string text, MonoBehaviour objFollow, float duration) 
		{
			if(_objPrefab == null)
			{  
				_objPrefab = Resources.Load("UI/Bubleup");
			}
			
			// Only the first match is removed, so a target keeps a single bubble as long as every
			// bubble comes through this method.
			DestroyBubleup(objFollow);
			
			GameObject obj 		= GameObject.Instantiate(_objPrefab) as GameObject;
			obj.transform.parent = parent.transform;
			_iZAxes -= 2;
			obj.transform.localPosition = pos + new Vector3(0, 0, _iZAxes);
			obj.transform.localScale = Vector3.one;
		
			
			MonoBubleupPanel_ bubleupPanelScr = obj.GetComponent<MonoBubleupPanel_>();
			bubleupPanelScr.FollowObject = objFollow;
			bubleupPanelScr.Duration = duration;

			UILabel label = obj.GetComponentInChildren<UILabel>();
			label.text = text;
			
			UISprite sprite = obj.GetComponentInChildren<UISprite>();
			sprite.gameObject.transform.localPosition += new Vector3(-_vOffPosLabelAndSprite.x, _vOffPosLabelAndSprite.y, 0);
			
			// The sprite covers the label plus the offset on both sides, so a 100 x 40 label gives
			// 154 x 94. Dividing by the sprite's relative size turns that into a scale.
			float fSpriteWidth = label.relativeSize.x * label.gameObject.transform.localScale.x + 2 * _vOffPosLabelAndSprite.x;
			float fSpriteHeight = label.relativeSize.y * label.gameObject.transform.localScale.y + 2 * _vOffPosLabelAndSprite.y;
			
			float fRelativeSpriteWidth = fSpriteWidth / sprite.relativeSize.x;
			float fRelativeSpriteHeight = fSpriteHeight / sprite.relativeSize.y;
			
			sprite.gameObject.transform.localScale = new Vector3(fRelativeSpriteWidth, fRelativeSpriteHeight, 0);
			
			bubleupPanelScr.SpriteSize = new Vector2(fSpriteWidth, fSpriteHeight);
			
			_listBubleup.Add(obj);
		}

		/// <summary>
		/// Returns right after Remove, since continuing a foreach over a changed list would throw.
		/// </summary>
		public static bool RemoveBubleup(GameObject obj)
		{
			foreach(GameObject buble in _listBubleup)
			{
				if(buble == obj)
				{
					_listBubleup.Remove(buble);
					return true;
				}
			}
			return false;
		}
		
		public static bool DestroyBubleup(MonoBehaviour objFollow)
		{
			foreach(GameObject buble in _listBubleup)
			{
				MonoBubleupPanel_ item = buble.GetComponent<MonoBubleupPanel_>();
				if(item == null)
					continue;
				
				if(item.FollowObject == objFollow)
				{
					// Destroy takes effect at the end of the frame, so the bubble leaves the list
					// now and a second call in the same frame finds the newer one.
					_listBubleup.Remove(buble);
					GameObject.Destroy(buble);
					return true;
				}
			}
			
			return false;
		}
		
		/// <summary>
		/// The list keeps its entries here. Each is removed later, when its bubble's OnDestroy
		/// calls RemoveBubleup.
		/// </summary>
		public static void ClearBubleup()
		{
			foreach(GameObject buble in _listBubleup)
			{
				GameObject.Destroy(buble);
			}
		}
	}
}
