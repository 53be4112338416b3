/*
 * Runs a timed bonus round. Start resets the round state, marks nine stands (0 to 8) as free and
 * sets up the camera, hit targets, lighting and UI wiring. It then loads the spawn schedule and
 * the stand positions. Each Update either ends the round once the model's time limit has passed,
 * opening the result panel, or spawns the next scheduled enemy on a random free stand. OnDestroy
 * clears the enemy list and destroys the static map and weapon.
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
	public class GameMouseFightLevel:MonoBehaviour {

		public const float GRAVITY=10;

		public static GameMouseFightLevel inst;
		public static DataAdapter currSceneCfg;
		public static DataAdapter currWeaponCfg;
		public static MonoWeapon currWeapon;


		public static Vector3 weaponPosition;

		public Transform headInfoPanel;

		public List<Transform> listHit=new List<Transform>();

		public GameObject headInfoPrefab;

		public static GameObject goMap;
		public static GameObject goWeapon;

		bool hasGenerateEnemy=false;

		public static bool isAllMonsterCreate = false;

		public MonoDragAreaPanel dragAreaPanel;
		public MonoWeaponCoolDownPanel weaponCoolDownPanel;
		public MonoSelectAmmoPanel selectAmmoPanel;

		public MonoLine line;
		public MonoAimProjector aimProjector;

		private List<DataAdapter> mouseList=new List<DataAdapter>();
		private List<DataAdapter> mousePosList=new List<DataAdapter>();
 
		/// <summary>
		/// Start of the round; both the time limit and each entry's apptime are measured from it.
		/// </summary>
		public static float startTime;

		/// <summary>
		/// Indices into mousePosList of free stands; createMonster removes the stand it uses.
		/// </summary>
		public static List<int> standList=new List<int>();

		/// <summary>
		/// Index of the next mouseList entry to spawn.
		/// </summary>
		private int createdIndex;


		void Start(){
			createdIndex = 0;
			SelfModel.GetInstance ().isGameOver = false;
			SelfModel.GetInstance ().isMouseFight = true;
			FightLevelModel.GetInstance().damageRate=1;
			// Each bonus round pays and shows only its own rewards.
			MouseFightLevelModel.GetInstance().totalMoney=0;
			MouseFightLevelModel.GetInstance().totalTreasure=0;

			startTime = Time.time;
			isAllMonsterCreate=false;
			Resources.UnloadUnusedAssets();
			inst=gameObject.GetComponent<GameMouseFightLevel>();

			goMap.SetActive(true);
			goWeapon.SetActive(true);

			InitCamera();

			InitHit();
 
			hasGenerateEnemy=false;

			standList.Clear ();
			// There are nine stands, so mousePosList needs at least nine rows.
			for (int i = 0; i < 9; i++) {
				standList.Add (i);
			}

			InitLightData();
 
			AudioManager.GetInstance().Play(AudioManager.LAYER_BACKGROUD, "chapter1",false);
 
			MonoEnemy.headInfoPrefab=headInfoPrefab;
			currWeapon.dragAreaPanel=dragAreaPanel;
			currWeapon.weaponCoolDownPanel=weaponCoolDownPanel;
			weaponCoolDownPanel.dragAreaPanel=dragAreaPanel;

			currWeapon.selectAmmoPanel=selectAmmoPanel;
			selectAmmoPanel.currWeapon=currWeapon;

			currWeapon.line=line;
			currWeapon.aimProjector=aimProjector;


			// GenerateEnemy and createMonster read this schedule and these stand positions.
			mouseList = CfgMouseList.GetInstance ().GetAll ();
			mousePosList = CfgMousePos.GetInstance ().GetAll ();

		}

		private void OpenStoryPanel(){
			if (SelfModel.GetInstance ().GetLevelStar (currSceneCfg.intOf ("id")) > 0) {
				return;
			}
			string story = currSceneCfg.stringOf ("story");
		}

		private void InitLightData(){
			 
			// The map file comes from scene config id 0, not from currSceneCfg.
			string strMapFile = (Config.CfgScenes.GetInstance().GetById(0).stringOf ("map_file"));

			Object objLightmap=Resources.Load("Scenes/"+strMapFile+"_Lightmap");
			Object objLightmapScale=Resources.Load("Scenes/mouse_fighting_LightmapScale-0");
			// The lightmap is set only when both textures load; the second texture becomes the
			// directional map, to match the CombinedDirectional mode set below.
			if (objLightmap != null && objLightmapScale != null) {
				LightmapData[] lightmaps= new LightmapData[1];
				Texture2D texLightmap=(Texture2D)objLightmap;
				Texture2D texLightmapScale=(Texture2D)objLightmapScale;
				LightmapData data=new LightmapData();
				data.lightmapColor=texLightmap;
				data.lightmapDir = texLightmapScale;
				lightmaps[0]=data;
				LightmapSettings.lightmaps=lightmaps;
			}
			Object objLightProbes=Resources.Load("Scenes/"+strMapFile+"_LightProbes");
			if (objLightProbes != null) {
				LightmapSettings.lightProbes=(LightProbes)objLightProbes;
			}

			LightmapSettings.lightmapsMode = LightmapsMode.CombinedDirectional;
 
			RenderSettings.fog = true;
			RenderSettings.fogColor = new Color(122f/255,232/255f,191/255f);
			RenderSettings.fogMode = FogMode.Linear;
 
			RenderSettings.fogDensity=0.16f; 
			RenderSettings.fogStartDistance=52.7f;
			RenderSettings.fogEndDistance=187.8f;
 

		}
 
		void InitHit(){
	 
			List<DataAdapter> list=CfgHit.GetInstance().GetByIds(currSceneCfg.stringOf("hit_id"));
 
			foreach (DataAdapter hitAdapter in list) {
	 
				Object objHit=Resources.Load("Hit/"+hitAdapter.stringOf("model"));
				GameObject goHit;
				if (objHit == null) {
					goHit=new GameObject("hit target");
				} else {
					goHit = (GameObject)Instantiate (objHit);	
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

			GenerateEnemy ();


		}

		/// <summary>
		/// Skipped while GameManager.isGameQuit is set; otherwise it clears the shared enemy list
		/// and the static instance and destroys the map and weapon.
		/// </summary>
		void OnDestroy(){
			if (GameManager.isGameQuit) {
				return;
			}
			GameManager. GetInstance().listEnemy.Clear();
			inst=null;
			DestroyImmediate(goMap);
			DestroyImmediate(goWeapon);
 
		}
 
 
		/// <summary>
		/// Creates the enemy for entry createdIndex on a random free stand; the caller then
		/// advances createdIndex.
		/// </summary>
		private void createMonster(){

			// Int bounds exclude 8, so one of the first eight ids in the entry's monsters array is
			// chosen, and the array needs at least eight.
			int monsterIndex=Random.Range(0,8);
			int monsterId = mouseList [createdIndex].intArrayOf ("monsters") [monsterIndex];
			DataAdapter cfgMonster = CfgMonster.GetInstance ().GetById (monsterId);

			string name = cfgMonster.stringOf ("name");
			string model = cfgMonster.stringOf ("model");
			int life = cfgMonster.intOf ("life");
			int[] damage = cfgMonster.intArrayOf ("damage");
			int defense = cfgMonster.intOf ("defense");
			float range = cfgMonster.floatOf ("range");
			float habitus = cfgMonster.floatOf ("habitus");

			Object objEnemy = Resources.Load ("Enemy/" + model);
			GameObject goEnemy = (GameObject)Instantiate (objEnemy);
			goEnemy.layer = GameManager.ACTOR_LAYER;

			// randomIndex is a position in standList, and the value stored there is the stand
			// index into mousePosList. For example, standList [0,3,7] with randomIndex 1 gives
			// stand 3.
			int randomIndex=Random.Range(0,standList.Count);
			goEnemy.transform.position = mousePosList [standList[randomIndex]].vector3Of ("pos");
			goEnemy.transform.localScale = Vector3.one * habitus;

			goEnemy.transform.Rotate (cfgMonster.vector3Of ("dir"));

			MonoEnemy actorController = goEnemy.AddComponent<MonoEnemy> ();

			// The smog effect appears 10 units (GRAVITY) above the enemy.
			Vector3 pos=goEnemy.transform.localPosition+new Vector3(0,GRAVITY,0);
			EffectManager.CreateMouseEffect("smog",pos);

			actorController.cfg = cfgMonster;
			actorController.actorName = name;
			actorController.maxHp = life;
			actorController.hp = actorController.maxHp;
			actorController.damage = damage;
			actorController.speed = cfgMonster.floatOf ("speed");
			actorController.atk_speed = cfgMonster.floatOf ("atk_speed");
			actorController.defense = defense;
			actorController.range = range;
			actorController.score = cfgMonster.intOf ("score");
			actorController.strDeathAudio = cfgMonster.stringOf ("death_sound");

			actorController.ammoModel=cfgMonster.stringOf("fly_model");
			actorController.ammoFlyType=cfgMonster.intOf("fly_type");

			actorController.cfgSpecialIntervalTime=cfgMonster.floatArrayOf("interval_time");
			actorController.specialRate=cfgMonster.intOf("rate");
			actorController.hitAniRate=cfgMonster.intOf("hit_recover");


			actorController.ai = new SmartEnemyAI (actorController);

			actorController.headInfoPanel = headInfoPanel;
			actorController.listTargetHit = listHit;

			// The enemy keeps its stand, its creation time and the entry's distime.
			actorController.standPos=standList[randomIndex];
			actorController.createTime = Time.time;

			actorController.delayTime = mouseList [createdIndex].floatOf("distime");

			GameManager.GetInstance ().listEnemy.Add (actorController);

			// Removed last, because the line setting standPos still reads standList[randomIndex].
			standList.RemoveAt (randomIndex);
		}
		 
		private void GenerateEnemy(){
			// Once more seconds than GetMouseTime have passed since startTime, the round is marked
			// over, the result panel opens and spawning stops.
			if (Time.time - startTime > MouseFightLevelModel.GetInstance ().GetMouseTime ()) {
				SelfModel.GetInstance ().isGameOver = true;
				MonoMouseResultPanel.Open ();
				return;
			}

			// With all stands taken, nothing spawns and createdIndex waits, so a due entry spawns
			// once a stand is added back to standList.
			if (standList.Count <= 0) {
				return;
			}
			Debug.Log ("standList.count=="+standList.Count);
			
			// Spawns the next scheduled entry once its apptime in seconds since start has passed;
			// at most one spawn per frame, only while a stand is free and an entry is left.
			if (createdIndex < mouseList.Count && Time.time - startTime > mouseList [createdIndex].floatOf ("apptime")) {
				createMonster ();
 
				createdIndex++;
			}
 


		}








	}

}
