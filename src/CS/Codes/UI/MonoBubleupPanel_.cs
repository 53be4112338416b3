/*
 * Animates one bubble label. It fades in over its first half second and each frame follows a
 * target object, sitting above and left of the target's mesh. When Duration is positive it fades
 * out in its last second and then destroys itself. MonoBubleup_ sets FollowObject, Duration and
 * SpriteSize, and OnDestroy drops the bubble from that class's list.
 */
using UnityEngine;

namespace CS.Codes.UI
{
	public class MonoBubleupPanel_ : MonoBehaviour {
	
		float 				currAlpha;
		float 				fStartTime;
		float 				fDuration;
		MonoBehaviour		goFollow;
		UILabel 			lbl;
		UISprite			spr;
		Vector2				vSpriteSize;
		MeshFilter			mfMeshFilter;
		
		// Use this for initialization
		void Start () 
		{
			fStartTime 		= Time.time;
			lbl 				= this.gameObject.GetComponentInChildren<UILabel>();
			spr				= this.gameObject.GetComponentInChildren<UISprite>();

		}
		
		public float StartTime
		{
			get { return fStartTime; }
		}
		
		public Vector2 SpriteSize 
		{
			set{ vSpriteSize = value;}
		}
		
		public MonoBehaviour FollowObject
		{
			get { return goFollow; }
			set
			{ 
				goFollow = value;
				// Caches the target's first child MeshFilter, whose bounds place the bubble in
				// Update. With none found, the bubble stays where it is.
				mfMeshFilter = goFollow.GetComponentInChildren<MeshFilter>();
			}
		}
		
		public float Duration
		{
			get { return fDuration; }
			set { fDuration = value; }
		}
		
		void OnDestroy()
		{
			MonoBubleup_.RemoveBubleup(this.gameObject);
		}
		
		// Update is called once per frame
		void Update () 
		{
			if(Time.time - fStartTime < 0.5f)
			{
				// currAlpha starts at 0 and gains deltaTime / 0.5 each frame, so it nears 1 at
				// half a second.
				currAlpha += Time.deltaTime / 0.5f * 1f;
				lbl.color = new Color(lbl.color.r, lbl.color.g, lbl.color.b, currAlpha); 
				spr.color = new Color(spr.color.r, spr.color.g, spr.color.b, currAlpha);
			}
			
			if(goFollow != null && mfMeshFilter != null)
			{
				// Mesh bounds times lossy scale give the world size: bounds 2 wide at scale 1.5
				// make 3.
				float fItemWidth 	= mfMeshFilter.sharedMesh.bounds.size.x * mfMeshFilter.gameObject.transform.lossyScale.x;         

				float fItemHeight 	= mfMeshFilter.sharedMesh.bounds.size.y * mfMeshFilter.gameObject.transform.lossyScale.y;       
				
				float fItemDepth 	= mfMeshFilter.sharedMesh.bounds.size.z * mfMeshFilter.gameObject.transform.lossyScale.z;       
				
				Vector3 vWorldPos 	= goFollow.transform.position + new Vector3(-fItemWidth, fItemHeight, fItemDepth);
				
				Vector2 vScreenPos 	= Camera.main.WorldToScreenPoint(vWorldPos);
				
				// Shifts screen coordinates so the screen centre becomes the origin. The bubble
				// then sits left by half its sprite width and up by one sprite height.
				vScreenPos 			= new Vector2(vScreenPos.x - Screen.width * 0.5f, vScreenPos.y - Screen.height * 0.5f);
			
				this.gameObject.transform.localPosition = new Vector3(vScreenPos.x - vSpriteSize.x / 2, vScreenPos.y + vSpriteSize.y, this.gameObject.transform.localPosition.z);
			}
			
			// A Duration of 0 or less keeps the bubble until something else destroys it. With a
			// Duration of 3, it fades from 2 s to 3 s and is then destroyed.
			if(fDuration > 0)
			{
				if(Time.time - fStartTime >= fDuration)
				{
					GameObject.Destroy(gameObject);
				}
				else if(fDuration - (Time.time - fStartTime) < 1)
				{ 
					currAlpha -= Time.deltaTime / 1f * 1f;
					lbl.color = new Color(lbl.color.r, lbl.color.g, lbl.color.b, currAlpha); 
					spr.color = new Color(spr.color.r, spr.color.g, spr.color.b, currAlpha);
				}
			}
		}
	}
}
