using System;
using System.Linq;
using System.Reflection;
using CS.Codes.Config;
using CS.Codes.Manager;
using CS.Codes.Scene;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class StartTests : GameTest
    {
        static FieldInfo Inst(Type t) => t.GetField("_inst", BindingFlags.Static | BindingFlags.NonPublic);

        GameObject root;

        // As the host builds a scene: a camera and a root object carrying the scene script of that name.
        GameObject BuildScene(string name)
        {
            new GameObject("Main Camera").AddComponent<Camera>();
            root = new GameObject(name);
            root.AddComponent(typeof(GameStart).Assembly.GetType("CS.Codes.Scene." + name));
            return root;
        }

        [Fact]
        public void GameStartCreatesTheManagersLoadsEveryTableAndGoesToLogin()
        {
            // The kit loaded the tables already: forget them so that the start loads them itself.
            Type[] tables = typeof(BaseCfg).Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(BaseCfg))).ToArray();
            foreach (Type t in tables.Append(typeof(ConfigManager))) Inst(t).SetValue(null, null);

            Engine.SceneBuilder = name => BuildScene(name);
            GameStart start = BuildScene("GameStart").GetComponent<GameStart>();
            start.texLogo = new Texture2D(128, 128);
            GameObject font = new GameObject("UIFont");
            UnityEngine.Object.DontDestroyOnLoad(font);
            start.uiFont = font.AddComponent<UIFont>();

            Engine.Run(3);

            Assert.Equal("GameLogin", Application.loadedLevelName);
            Assert.NotNull(root.GetComponent<GameLogin>());
            Assert.True(start == null); // the start scene is gone
            foreach (Type t in new[] { typeof(GameManager), typeof(CameraManager), typeof(UIManager), typeof(EffectManager) })
                Assert.True((UnityEngine.Object)Inst(t).GetValue(null) != null, t.Name + " did not outlive the scene load");
            Assert.Same(start.uiFont, UIManager.GetInstance().uiFont);
            // Every table but the per-level ones (guanka/story) and the two no file fills is loaded, and the tables read
            // below have rows.
            foreach (Type t in tables.Except(new[] { typeof(CfgLevel), typeof(CfgStory), typeof(CfgEnemy), typeof(CfgGame) }))
                Assert.True(Inst(t).GetValue(null) != null, t.Name + " not loaded");
            Assert.Equal(5, CfgScenes.GetInstance().count);
            Assert.NotNull(CfgWeapon.GetInstance().GetById(10001));
            Assert.Equal(3, CfgFruition.GetInstance().count);
        }
    }
}
