/*
 * Runs a normal fight level. Start resets the shared fight state and shows the map and weapon
 * objects held in static fields. It places the camera and hit targets from currSceneCfg, loads the
 * level's spawn rows and lighting, starts either the fight guide or a story, and wires the UI
 * panels, aiming line and projector into currWeapon. currSceneCfg, currWeapon, goMap and goWeapon
 * must be set before the scene starts. Update spawns enemies batch by batch while no story or
 * guide runs. LateUpdate eases the camera after the thanks animation starts, and OnDestroy clears
 * the enemies and destroys the static objects.
 */
using UnityEngine;
using System.Collections.Generic;
using CS.Codes.UI;

using CS.Codes.Manager;
using CS.Codes.Model;
using CS.Codes.Bean.Weapon;
using CS.Codes.AI;
using CS.Codes.Config;
using CS.Codes.Actor;
using CS.Codes.Other;

namespace CS.Codes.Scene{
	public class GameLevel:MonoBehaviour {

		public const float GRAVITY=10;

		public static GameLevel inst;
		public static DataAdapter currSceneCfg;
		public static DataAdapter currWeaponCfg;
		public static MonoWeapon currWeapon;


		public static Vector3 weaponPosition;

		public Transform headInfoPanel;

		public List<Transform> listHit=new List<Transform>();

		public GameObject headInfoPrefab;

		public static GameObject goMap;
		public static GameObject goWeapon;
		public static GameObject goAutoWeapon1;
		public static GameObject goAutoWeapon2;

		bool hasGenerateEnemy=false;

		/// <summary>
		/// Time at which the current batch began; each spawn row's time is measured from it.
		/// </summary>
		public static float currBatcheTime;
		private float lastGenerateEnemyTime;


		/// <summary>
		/// Set to the number of spawn rows, not the number of live enemies.
		/// </summary>
		public static int remainMonsterCount;

		private DataAdapter[] arrCfgGuanKa;


		/// <summary>
		/// Ids of spawn rows already created, so that each row spawns only once.
		/// </summary>
		private List<int> recordGeneratedMonster;

		private List<DataAdapter> guankalist;

		/// <summary>
		/// While isInStory or isFightGuide is set, Update does not spawn enemies.
		/// </summary>
		public static bool isAllMonsterCreate;
		public static bool isInStory;
		public static bool isFightGuide;


		public MonoDragAreaPanel dragAreaPanel;
		public MonoWeaponCoolDownPanel weaponCoolDownPanel;
		public MonoSelectAmmoPanel selectAmmoPanel;

		public MonoLine line;
		public MonoAimProjector aimProjector;
 
		/// <summary>
		/// Batch number that is compared with each row's batches field; it starts at 1 and only
		/// grows.
		/// </summary>
		private int currBatche=1;

		public UIRoot mRoot;

		public static float manScale=1;

		public static bool isStartThanks;
		private bool smooth=false;
		public float FACE_CUSTUM_ANGLE = 270;

		private float smoothTime = 0.1f;
		/// <summary>
		/// Current velocity on each axis for SmoothDamp; it starts non-zero, so the first camera
		/// move already has speed.
		/// </summary>
		private Vector3 smoothVelocity = new Vector3(0.5f, 0.5f, 0.5f);

		void Start(){
			
			Screen.orientation=ScreenOrientation.LandscapeLeft;

			// Ratio of the UI root's active height to the real screen height; for example, 640 on
			// a 1280-pixel screen gives 0.5.
			manScale = 1.0f * mRoot.activeHeight / Screen.height;
			SelfModel.GetInstance ().isMultiFight = false;
			SelfModel.GetInstance ().isGameOver = false;
			SelfModel.GetInstance ().isMouseFight = false;
			isAllMonsterCreate = false;
			isInStory = false;
	 
			Resources.UnloadUnusedAssets();
 
			inst=gameObject.GetComponent<GameLevel>();
 

			AudioListener.volume = SelfModel.GetInstance().gameVolume;
 
			goMap.SetActive(true);
			goWeapon.SetActive(true);
			if (goAutoWeapon1 != null) {
				goAutoWeapon1.SetActive (true);
			}
			if (goAutoWeapon2 != null) {
				goAutoWeapon2.SetActive (true);
			}

			InitCamera();
 
			InitHit();
 
 
			hasGenerateEnemy=false;

			currBatche = 1;
			currBatcheTime = Time.time;
			lastGenerateEnemyTime = 0;

			FightLevelModel.GetInstance ().ResetInfo ();
			MonoFightInfoPanel.GetInstance().SetHp(FightLevelModel.GetInstance().hp,FightLevelModel.GetInstance().maxHp);

			// Spawn rows load from the file named by the scene's guanka field.
			CfgLevel.GetInstance().Init("guanka/"+currSceneCfg.stringOf("guanka"));
			guankalist=CfgLevel.GetInstance().GetAll();

			remainMonsterCount=guankalist.Count;
			MonoFightInfoPanel.GetInstance().RefreshMonsterCount();

			recordGeneratedMonster=new List<int>();
 
			InitLightData();
 

			AudioManager.GetInstance().Play(AudioManager.LAYER_BACKGROUD, "chapter1",true);

			//判断战斗引导
			if (SelfModel.GetInstance ().hasFightGuide == 0) {
				// The guide is shown only on the first fight, and the saved flag sends later
				// levels straight to the story check.
				isFightGuide = true;
				SelfModel.GetInstance ().hasFightGuide = 1;
				SelfModel.GetInstance ().SaveFightGuide ();
				MonoFightGuidePanel.Open ();
			} else {
				isFightGuide = false;
				OpenStoryPanel ();
			}



			// headInfoPrefab is static, so every enemy created after this point uses this prefab.
			MonoEnemy.headInfoPrefab=headInfoPrefab;
			currWeapon.dragAreaPanel=dragAreaPanel;
			currWeapon.weaponCoolDownPanel=weaponCoolDownPanel;
			weaponCoolDownPanel.dragAreaPanel=dragAreaPanel;

			currWeapon.selectAmmoPanel=selectAmmoPanel;
			selectAmmoPanel.currWeapon=currWeapon;
			currWeapon.line=line;
			currWeapon.aimProjector=aimProjector;
		}

		/// <summary>
		/// Skips the story when the level already has at least one star; a story value of "0" means
		/// there is none. Setting isInStory stops spawning until the flag is cleared.
		/// </summary>
		public static void OpenStoryPanel(){
			if (SelfModel.GetInstance ().GetLevelStar (currSceneCfg.intOf ("id")) > 0) {
				return;
			}
			string story = currSceneCfg.stringOf ("story");
			if (story != "0") {
				isInStory = true;
				CfgStory.GetInstance ().Init ("story/" + story);
				MonoStoryPanel.Open (CfgStory.GetInstance ().GetAll ()); 
			}
		}

		private void InitLightData(){
			 
			string strMapFile = currSceneCfg.stringOf ("map_file");

			// The lightmap and probes are named after the scene's map_file; a missing resource
			// leaves the current setting unchanged.
			Object objLightmap=Resources.Load("Scenes/"+strMapFile+"_Lightmap");

			if (objLightmap != null) {
				LightmapData[] lightmaps= new LightmapData[1];
				Texture2D texLightmap=(Texture2D)objLightmap;
				LightmapData data=new LightmapData();
				data.lightmapColor=texLightmap;
 
				lightmaps[0]=data;
				LightmapSettings.lightmaps=lightmaps;
			}
			objLightmap=Resources.Load("Scenes/"+strMapFile+"_LightProbes");
			if (objLightmap != null) {
				LightmapSettings.lightProbes=(LightProbes)objLightmap;
			}
 
			RenderSettings.fog = true;
			RenderSettings.fogColor = new Color(229/255f,1f,242/255f);
			RenderSettings.fogMode = FogMode.Linear;
 
			RenderSettings.fogDensity=1f; 
			RenderSettings.fogStartDistance=215.9f;
			RenderSettings.fogEndDistance=474.9f;
 
			RenderSettings.ambientLight=new Color(168f/255,168f/255,168f/255);
		}
 
		void InitHit(){
	 
			List<DataAdapter> list=CfgHit.GetInstance().GetByIds(currSceneCfg.stringOf("hit_id"));
 
			foreach (DataAdapter hitAdapter in list) {
	 
				Object objHit=Resources.Load("Hit/"+hitAdapter.stringOf("model"));
				GameObject goHit;
				// A missing model still yields an empty object, so the position stays in listHit,
				// which every enemy receives as its targets.
				if (objHit == null) {
					goHit=new GameObject("hit target");
				} else {
					goHit=(GameObject)Instantiate(objHit);	
				}
				goHit.transform.localPosition=hitAdapter.vector3Of("pos");
 
				listHit.Add(goHit.transform);

			}
 
 

		}
 
		private void InitCamera(){
		 
			Camera.main.transform.position=currSceneCfg.vector3Of("camera_pos");
			Camera.main.transform.rotation=Quaternion.identity;
			Camera.main.transform.Rotate(currSceneCfg.vector3Of("camera_dir"));
 
			Camera.main.fov=currSceneCfg.floatOf("fov");
		
		}
 
		void Update () {

			if (!isInStory && !isFightGuide) {
				GenerateEnemy ();
			}

			// isStartThanks is a one-shot trigger: the thanks animation starts at 1% of its
			// length, and camera smoothing is switched on.
			if (isStartThanks) {
				currWeapon.myAnimation.Play (MonoWeapon.THANKS_ANI_NAME);
				currWeapon.myAnimation [MonoWeapon.THANKS_ANI_NAME].normalizedTime = 0.01f;
				isStartThanks = false;
				smooth = true;
			}
		}

		void LateUpdate(){
			// Once switched on, smooth stays on, and the camera eases toward the fixed focus point
			// every frame.
			if (smooth) {
				Vector3 focus = new Vector3 (13.9f, 11.2f, -0.2f);
				// Each axis keeps its own velocity.
				float x = Mathf.SmoothDamp (Camera.main.transform.position.x, focus.x, ref smoothVelocity.x, smoothTime);
				float y = Mathf.SmoothDamp (Camera.main.transform.position.y, focus.y, ref smoothVelocity.y, smoothTime);
				float z = Mathf.SmoothDamp (Camera.main.transform.position.z, focus.z, ref smoothVelocity.z, smoothTime);
				Camera.main.transform.position = new Vector3 (x, y, z);
			}
		}
 
		void OnDestroy(){
			// When the game is not quitting, this clears the shared enemy list and the static
			// instance and destroys the map and weapon objects that Start activated.
			if (GameManager.isGameQuit) {
				return;
			}
			MonoBubleup_.ClearBubleup ();
			GameManager. GetInstance().listEnemy.Clear();
			inst=null;
			DestroyImmediate(goMap);
			DestroyImmediate(goWeapon);

			if (goAutoWeapon1 != null) {
				DestroyImmediate(goAutoWeapon1);
			}
			if (goAutoWeapon2 != null) {
				DestroyImmediate(goAutoWeapon2);
			}
		}
 
 
		/// <summary>
		/// Builds one enemy from a spawn row. The monster config supplies the model, stats and
		/// scale, and the row supplies the position. The enemy goes into GameManager's listEnemy,
		/// which GenerateEnemy checks before it moves to the next batch.
		/// </summary>
		private void createMonster(DataAdapter guankaAdapter){
 
			int monsterId=guankaAdapter.intOf("monster");

			DataAdapter cfgMonster=CfgMonster.GetInstance().GetById(monsterId);
 
			string name=cfgMonster.stringOf("name");
			string model=cfgMonster.stringOf("model");
			int life=cfgMonster.intOf("life");
			int[] damage=cfgMonster.intArrayOf("damage");
			int defense=cfgMonster.intOf("defense");
			float range=cfgMonster.floatOf("range");
			float habitus=cfgMonster.floatOf("habitus");
			int[] idleTime=cfgMonster.intArrayOf("idle_time");
 
			Object objEnemy=Resources.Load("Enemy/"+model);
			GameObject goEnemy=(GameObject)Instantiate(objEnemy);
			goEnemy.layer = GameManager.ACTOR_LAYER;
			goEnemy.transform.position=guankaAdapter.vector3Of("pos");
			goEnemy.transform.localScale=Vector3.one*habitus;

			goEnemy.transform.Rotate(cfgMonster.vector3Of("dir"));
 
			MonoEnemy actorController=goEnemy.AddComponent<MonoEnemy>();
			actorController.cfg=cfgMonster;
			actorController.actorName=name;
			actorController.maxHp=life;
			actorController.hp=actorController.maxHp;
			actorController.damage=damage;
			actorController.speed=cfgMonster.floatOf("speed");
			actorController.atk_speed=cfgMonster.floatOf("atk_speed");
			actorController.defense=defense;
			actorController.range=range;
			actorController.score=cfgMonster.intOf("score");
			actorController.strDeathAudio=cfgMonster.stringOf("death_sound");

			actorController.ammoModel=cfgMonster.stringOf("fly_model");
			actorController.ammoFlyType=cfgMonster.intOf("fly_type");

			actorController.cfgSpecialIntervalTime=cfgMonster.floatArrayOf("interval_time");
			actorController.specialRate=cfgMonster.intOf("rate");
			actorController.hitAniRate=cfgMonster.intOf("hit_recover");

			// idle_time needs at least two entries; int bounds exclude the upper value, so [2,5]
			// gives 2, 3 or 4.
			actorController.idleTime=Random.Range(idleTime[0], idleTime[1]);
 
			actorController.ai=new SmartEnemyAI(actorController);
 
			actorController.headInfoPanel=headInfoPanel;
			actorController.listTargetHit=listHit;
 
			GameManager.GetInstance().listEnemy.Add(actorController);

			EffectManager.CreateMouseEffect ("smog", goEnemy.transform.position);
		}





		 
		/// <summary>
		/// Runs at most every 0.5 seconds and spawns at most one row per run: the first unspawned
		/// row of the current batch whose time has passed. Example: batch 1 rows at 0 and 3 seconds
		/// spawn on the first run and on the first run 3 or more seconds later.
		/// </summary>
		private void GenerateEnemy(){

			if (isAllMonsterCreate) {
				return;
			}
			if (Time.time - lastGenerateEnemyTime < 0.5f) {
				return;
			}
			lastGenerateEnemyTime = Time.time;
			float intervalTime = Time.time - currBatcheTime;

			bool isExistBatch = false;
			// Assumed finished until an unspawned row turns up; once a scan finds none, later
			// calls return at once.
			isAllMonsterCreate = true;
			foreach (DataAdapter da in guankalist) {
				int dataId=da.intOf("id");
				if (recordGeneratedMonster.Contains(dataId)) {
					continue;
				} else {
					isAllMonsterCreate = false;
				}
 
				int batch=da.intOf("batches");

				if (currBatche != batch) {
					continue;
				}
				// A pending row of this batch blocks the batch change even when its time has not
				// yet come.
				isExistBatch = true;

				float time=da.floatOf("time");
 

				if (intervalTime >= time) {
					//生成怪物
					createMonster(da);
					recordGeneratedMonster.Add(dataId);
					break;
				}
			}
			// The batch advances only when it has no unspawned rows and no enemies remain; a batch
			// number with no rows is skipped on the next run.
			if (!isExistBatch) {
				if (GameManager.GetInstance ().listEnemy.Count == 0) {
					currBatche++;
					currBatcheTime = Time.time;
				}
			}


		}








	}

}
