/*
 * Sets up the hall scene. It forces landscape, applies the saved volume and opens at most one
 * panel, chosen by static flags. It then always opens the guide reward panel, places the camera,
 * loads a fixed lightmap and light probes, and instantiates the hall map. The flags are read only
 * in Start, so other code must set them before this scene starts. Update restarts the hall
 * background track on a randomized timer.
 */
using UnityEngine;
using CS.Codes.Manager;
using CS.Codes.UI;

namespace CS.Codes.Scene{
	public class GameHall : MonoBehaviour {

		public static bool needOpenLevelPanel=false;
		public static bool needOpenChapterPanel=false;
		public static bool needOpenAutoWeaponPanel=false;
		public static bool needOpenWeaponAmmoPanel=false;


		private float lastPlayTime;

		private float deltaPlayTime;
		 
		void Start() {

			Screen.orientation=ScreenOrientation.LandscapeLeft;

			AudioListener.volume = Model.SelfModel.GetInstance().gameVolume;

			// Only the first flag that is set, in this order, is handled and cleared; any other
			// flag that is set stays true until a later Start.
			if (needOpenLevelPanel) {
				needOpenLevelPanel = false;
				MonoChapterPanel.Close ();
				MonoLevelPanel.Open();
			} else if (needOpenChapterPanel) {
				needOpenChapterPanel = false;
				MonoChapterPanel.Open ();
				MonoLevelPanel.Close();
			}else if (needOpenAutoWeaponPanel) {
				needOpenAutoWeaponPanel = false;
				MonoChapterPanel.Close ();
				MonoLevelPanel.Close();
				MonoAutoWeaponPanel.Open();
			}else if (needOpenWeaponAmmoPanel) {
				needOpenWeaponAmmoPanel = false;
				MonoChapterPanel.Close ();
				MonoLevelPanel.Close();
				MonoWeaponAmmoPanel.Open();
			}


			MonoGuideRewardPanel.Open ();
			MonoGuideRewardPanel.GetInstance ().SetNoticeInfo ();

			InitCamera ();
			InitLightData();
			InitMap ();
		}

		/// <summary>
		/// Replaces all scene lightmaps with the single loaded texture; when a resource is missing,
		/// the current settings are left unchanged.
		/// </summary>
		private void InitLightData(){
			Object objLightmap=Resources.Load("Scenes/King_ui_LightmapColor-0");
			if (objLightmap != null) {
				LightmapData[] lightmaps= new LightmapData[1];
				Texture2D texLightmap=(Texture2D)objLightmap;
				LightmapData data=new LightmapData();
				data.lightmapColor=texLightmap;
				lightmaps[0]=data;
				LightmapSettings.lightmaps=lightmaps;
			}

			objLightmap=Resources.Load("Scenes/King_ui_LightProbes");
			if (objLightmap != null) {
				LightmapSettings.lightProbes=(LightProbes)objLightmap;
			}
		}

		private void InitCamera(){
			// Rotation is reset first because Rotate turns relative to the current rotation.
			Camera.main.transform.position=new Vector3(8.7f,9.5f,-0.4f);
			Camera.main.transform.rotation=Quaternion.identity;
			Camera.main.transform.Rotate(new Vector3(20f, 90f, 0.1f));

			Camera.main.fov=18;
		
		}
		private void InitMap(){
			// The map is placed at the origin and put on the map layer.
			Object objMap=Resources.Load("Scenes/king_ui");
			GameObject goMap=(GameObject)Instantiate(objMap);
			goMap.transform.localPosition=Vector3.zero;
			goMap.transform.localRotation=Quaternion.identity;
			goMap.layer = SceneManager.MAP_LAYER;
		}
		private void InitWeapon(){
			// Loads the weapon prefab, places it at a fixed point and turns it 270 degrees about
			// Y.
			Object objWeapon=Resources.Load("Weapones/weapon02");
			GameObject goWeapon=(GameObject)Instantiate(objWeapon);
			goWeapon.transform.position=new Vector3(17f,5.3f,-0.4f);
			goWeapon.transform.Rotate(new Vector3(0f, 270f, 0f));
		}
 
		void Update() {

			// Both fields start at zero, so the track plays on the first frame where Time.time is
			// above zero. Random.Range with int bounds excludes the upper bound, so the next gap
			// is 100 to 109 seconds.
			if (Time.time - lastPlayTime > deltaPlayTime) {
				AudioManager.GetInstance ().Play (AudioManager.LAYER_BACKGROUD, "main",false);
				deltaPlayTime = Random.Range (100, 110);
				lastPlayTime = Time.time;
			}

		}
		 

	}

}
