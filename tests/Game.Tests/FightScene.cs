using System;
using System.Collections.Generic;
using CS.Codes.Actor;
using CS.Codes.Bean.Weapon;
using CS.Codes.Manager;
using CS.Codes.Other;
using CS.Codes.UI;
using CS.Codes.UI.Bean;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>What the tests of the fight scenes (level, bonus round, two-player) share: each scene built on its
    /// load as its scene file would hold it, the pieces every fight scene holds, and the player's finger on a weapon.</summary>
    public abstract class FightScene : GameTest
    {
        protected readonly List<string> loaded = new List<string>();

        protected FightScene()
        {
            Engine.SceneBuilder = name =>
            {
                loaded.Add(name);
                new GameObject("Main Camera").AddComponent<Camera>();
                BuildScene(name);
            };
        }

        /// <summary>Builds the objects of the scene just loaded.</summary>
        protected abstract void BuildScene(string name);

        protected static List<MonoActor> Enemies => GameManager.GetInstance().listEnemy;

        /// <summary>A loading scene: its loader and the loading panel (returned) that shows its progress.</summary>
        protected static MonoBehaviour BuildLoading<TLoader>() where TLoader : Component
        {
            Make<TLoader>();
            return Make<MonoLoadingPanel>();
        }

        /// <summary>The panels an enemy's hurt and drops reach through GetInstance.</summary>
        protected static void MakeEnemyPanels()
        {
            Make<MonoBloodPanel>();
            Make<MonoSoulCoinCollectPanel>();
        }

        /// <summary>The panels a fight scene gives a weapon (its Start wires them together) and the line and landing
        /// marker of its aim; to be made after the scene's level object, which starts first.</summary>
        protected static (MonoDragAreaPanel, MonoWeaponCoolDownPanel, MonoSelectAmmoPanel, MonoLine, MonoAimProjector) WeaponPanels()
        {
            var panels = (Make<MonoDragAreaPanel>(), Make<MonoWeaponCoolDownPanel>(), ammoStrip: Make<MonoSelectAmmoPanel>(),
                Make<MonoLine>(), Make<MonoAimProjector>());
            panels.ammoStrip.ammoPrefab = Template<MonoAmmoItem>();
            return panels;
        }

        protected static void RunUntil(Func<bool> done, int maxFrames = 900)
        {
            for (int i = 0; i < maxFrames && !done(); i++) Engine.Step();
            Assert.True(done(), "not reached within " + maxFrames + " frames");
        }

        /// <summary>
        /// A player's shot: the finger presses on the weapon and drags (turned toward the target)
        /// until the weapon's landing marker reaches the target's distance, then lets go.
        /// </summary>
        protected static void Shoot(MonoWeapon w, Vector3 target)
        {
            for (int i = 0; i < 60 && w.weaponCoolDownPanel.isCooling; i++) Engine.Step();
            Vector2 start = w.oldScreenPoint;
            Vector3 from = w.touchPoint;
            float aim = (target.x - from.x) / (target.z - from.z);
            float want = Flat(target - from), lo = 0, hi = w.maxPullDisY;
            Vector2 finger = start;
            Touch(TouchPhase.Began, start);
            for (int i = 0; i < 14; i++)
            {
                float dy = (lo + hi) / 2;
                finger = start - new Vector2(dy * aim, dy);
                Touch(TouchPhase.Moved, finger);
                if (Flat(w.aimProjector.transform.position - from) < want) lo = dy; else hi = dy;
            }
            Touch(TouchPhase.Ended, finger);
            Input.SetTouches();
        }

        static float Flat(Vector3 v) => new Vector2(v.x, v.z).magnitude;

        /// <summary>One frame with a finger touching the screen at a point.</summary>
        protected static void Touch(TouchPhase phase, Vector2 at)
        {
            Input.SetTouches(new Touch { fingerId = 1, position = at, phase = phase });
            Engine.Step();
        }
    }
}
