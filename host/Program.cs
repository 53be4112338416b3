// The start: does the engine's part. Each scene N is a "Main Camera" object plus a root object N that
// carries the game's scene script CS.Codes.Scene.N; the first scene is GameStart. Runs the given
// number of frames (default 10), prints the scenes loaded and the errors, exits 1 if there were any.
using System;
using CS.Codes.Scene;
using UnityEngine;

static class Program
{
	static GameObject BuildScene(string name)
	{
		Console.WriteLine("scene: " + name);
		GameObject cam = new GameObject("Main Camera");
		cam.AddComponent<Camera>();
		cam.AddComponent<AudioListener>();
		GameObject root = new GameObject(name);
		Type script = typeof(GameStart).Assembly.GetType("CS.Codes.Scene." + name);
		if (script != null) root.AddComponent(script);
		else Console.WriteLine("no scene script CS.Codes.Scene." + name);
		return root;
	}

	static int Main(string[] args)
	{
		int frames = args.Length > 0 ? int.Parse(args[0]) : 10;
		Engine.SceneBuilder = name => BuildScene(name);
		// The turret models' animator controller tags their attack state (4) "attack".
		Animator.stateTags[4] = "attack";

		GameStart gameStart = BuildScene("GameStart").GetComponent<GameStart>();
		gameStart.texLogo = new Texture2D(128, 128);
		// The shared font is an asset, not part of a scene, so it outlives scene loads.
		GameObject font = new GameObject("UIFont");
		UnityEngine.Object.DontDestroyOnLoad(font);
		gameStart.uiFont = font.AddComponent<UIFont>();

		Engine.Run(frames);

		Console.WriteLine("frames: " + frames + ", scene: " + Application.loadedLevelName);
		Console.WriteLine("objects: " + string.Join(", ", Engine.Roots.ConvertAll(o => o.name)));
		Console.WriteLine("errors: " + Engine.Errors.Count);
		foreach (Exception e in Engine.Errors) Console.WriteLine(e);
		return Engine.Errors.Count > 0 ? 1 : 0;
	}
}
