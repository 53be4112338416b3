/*
 * Persistent game-loop component that handles platform quit keys, slowly refills the player's
 * force over time, and decides level victory as enemies are removed. RemoveEnemy is the win check:
 * each call removes one actor from listEnemy, and once the list is empty after all monsters were
 * spawned it either opens the two-player end panel or grants the single-player award, records
 * progress and saves. isGameQuit is raised when the application quits.
 */
using System.Collections.Generic;
using CS.Codes.Actor;
using CS.Codes.Model;
using CS.Codes.Scene;
using CS.Codes.UI;
using UnityEngine;
using CS.Codes.Game;

namespace CS.Codes.Manager
{
    public class GameManager : MonoBehaviour
    {
        public const int ACTOR_LAYER = 18;

        public static bool isGameQuit = false;
        static GameManager _inst;
        /// <summary>
        /// Live enemies of the current level; victory depends on this list becoming empty, and both
        /// fight models walk it to set enemies cheering on defeat.
        /// </summary>
        public List<MonoActor> listEnemy = new List<MonoActor>();

        float lastTime;
        public static GameManager GetInstance()
        {
            if (_inst == null)
            {
                GameObject go = new GameObject("_GameManager");
                _inst = go.AddComponent<GameManager>();
                GameObject.DontDestroyOnLoad(go);
            }
            return _inst;
        }

        void Start(){
            Screen.sleepTimeout=SleepTimeout.NeverSleep;
        }

        void Update()
        {
            // The Android back button arrives as Escape; on Windows players Left Alt plus Q quits.
            if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
            {
                Application.Quit();
            }
            if (Application.platform == RuntimePlatform.WindowsPlayer && Input.GetKey(KeyCode.LeftAlt) && Input.GetKey(KeyCode.Q))
            {
                Application.Quit();
            }
            // Every 600 seconds of play time, force rises by 2 and is saved; the limit is checked
            // before adding, so 99 becomes 101, and since lastTime starts at 0 the first refill
            // comes 600 seconds after start.
            if (Time.time - lastTime > 600 && SelfModel.GetInstance().force < 100)
            {
                SelfModel.GetInstance().force += 2;
                SelfModel.GetInstance().SaveForceToMemory();
                lastTime = Time.time;
            }
        }

        public void RemoveEnemy(MonoActor actor)
        {
            listEnemy.Remove(actor);
            if (SelfModel.GetInstance().isMultiFight)
            {
                MultiFightLevelModel.GetInstance().AddMonsterSocre(actor);
                // Two-player victory needs every monster spawned and none left alive.
                if (listEnemy.Count == 0 && GameMultiLevel.isAllMonsterCreate) //胜利条件
                {
                    MonoMultiFightEndPanel.Open();
                    SelfModel.GetInstance().isGameOver = true;
                }
            }
            else
            {
                SelfModel.GetInstance().RecordFruitionCountTypeKillMonster(1);
                // The isGameOver check keeps a kill after a defeat from also counting as a win,
                // and setting it at the end keeps this block from running again.
                if (listEnemy.Count == 0 && GameLevel.isAllMonsterCreate && !SelfModel.GetInstance().isGameOver)  //胜利条件
                {
                    AudioManager.GetInstance().Play(AudioManager.LAYER_SOUND_EFFECT, "victory", false);
                    // The award is granted before the save calls below run, and star is read while
                    // FightLevelModel still holds this level's counters.
                    FightLevelModel.GetInstance().GrantAward();
                    SelfModel.GetInstance().hasDoneScene = GameLevel.currSceneCfg.intOf("id");
                    SelfModel.GetInstance().RecordPassedLevel(GameLevel.currSceneCfg.intOf("id"), FightLevelModel.GetInstance().star);
                    SelfModel.GetInstance().RecordFruitionCountTypeStar();
                    SelfModel.GetInstance().SaveToMemory();
                    SelfModel.GetInstance().SaveAmmoToMemory();
                    if (!SelfModel.GetInstance().isMouseFight && !SelfModel.GetInstance().isMultiFight)
                    {
                        MonoWinResultPanel.Open();
                        GameLevel.isStartThanks = true;
                    }
                    SelfModel.GetInstance().isGameOver = true;
                    
                }
            }
        }

        void OnApplicationQuit()
        {
            isGameQuit = true;
        }
    }
}
