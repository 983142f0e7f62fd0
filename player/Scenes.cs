using UnityEngine;

// The scene table: for each scene the code loads, the objects its Unity scene held, as the code
// looks them up (GameObject.Find, GetComponent) and never creates itself. Everything else a screen
// shows is built by the scene's *Base component at run time.
static class Scenes
{
	// Scene name -> the component on its root object "Base". ("Circle" has no scene class: the code
	// names it, but no scene of that name is built, as in the game.)
	static readonly (string name, System.Type root)[] table = {
		("Start", typeof(StartBase)),
		("Title", typeof(TitleBase)),
		("UserEntry", typeof(UserEntryBase)),
		("Tutorial", typeof(TutorialBase)),
		("MainFarm", typeof(MainFarmBase)),
		("myHome", typeof(myHomeBase)),
		("Friend", typeof(FriendBase)),
		("Living", typeof(LivingBase)),
		("Shop", typeof(ShopBase)),
		("Gacha", typeof(GachaBase)),
		("Ranking", typeof(RankingBase)),
		("BBS", typeof(BBSBase)),
		("Notice", typeof(NoticeBase)),
		("Help", typeof(HelpBase)),
		("Quest", typeof(QuestBase)),
		("Debug", typeof(DebugBase)),
		("MarriageError", typeof(MarriageErrorBase)),
		("SandBox", typeof(SandBox)),
	};

	// The Start scene's cameras, kept across scenes by GameCameraBase (EffCamera also by the EffCamera
	// component StartBase adds). StartBase.Start gives them Main Camera's position, rect and size;
	// they differ in the layers they draw and take touches for, and in depth (a higher one is drawn
	// and hit-tested above). Layers by what the code puts on them: 0/2 screens and farm (2 = Unity's
	// Ignore Raycast: drawn, never touched), 10 farm GUI and its popups, 12 friend popups, 15 short
	// menu and its windows, 20 error window and load mask, 25 download view, 28 loading icon,
	// 31 letterbox curtains, 9 the tap effect (EffPush).
	static readonly int drawnByOthers = Layers(9, 10, 12, 15, 20, 25, 28, 31);
	static readonly (string name, int depth, int cullingMask)[] cameras = {
		("Main Camera", 0, ~drawnByOthers),
		("GUICamera", 1, Layers(10)),
		("PopupCamera", 2, Layers(12)),
		("ShortMenuCamera", 3, Layers(15)),
		("ErrorCamera", 4, Layers(20)),
		("LoadingCamera", 5, Layers(25, 28)),
		("EffCamera", 6, Layers(9)),
		("AspectCamera", 7, Layers(31)),	// keeps its full-screen rect (StartBase.setOtherCamera01)
	};

	public static void Register()
	{
		foreach (var (name, root) in table) {
			var sceneName = name;
			var rootType = root;
			PlayerLoop.RegisterScene(sceneName, () => {
				if (sceneName == "Start") {
					BuildStart();
				}
				// Added last: its Start runs after AppManager's, whose Start makes the lists Init uses.
				new GameObject("Base").AddComponent(rootType);
				if (sceneName == "SandBox") {
					// The sandbox's way back: a full-screen tap area that loads Title.
					Make("GoTitle", typeof(MeshFilter), typeof(MeshCollider), typeof(GoTitle))
						.transform.localScale = new Vector3(Screen.width, Screen.height, 1);
				}
			});
		}
	}

	// What the Start scene holds besides Base; all but the light and EffectManager outlive it.
	static void BuildStart()
	{
		foreach (var c in cameras) {
			Camera cam = Make(c.name, typeof(Camera), typeof(GameCameraBase)).GetComponent<Camera>();
			cam.transform.position = new Vector3(0, 0, -50);
			cam.orthographic = true;
			cam.orthographicSize = Screen.height / 2f;
			cam.depth = c.depth;
			cam.cullingMask = c.cullingMask;
		}
		// MainCamera.Init sets its intensity.
		Make("Directional light", typeof(Light));
		// StartBase adds EffManager to it.
		Make("EffectManager");
		// AppManager.Init builds its windows and SDK children itself; AllocMem is the frame counter
		// changeFpsCount switches.
		Make("AppManager", typeof(AppManager), typeof(AllocMem));
		// AppManager.Init takes GA from here; Title and MainFarm report through it.
		UnityEngine.Object.DontDestroyOnLoad(Make("GoogleAnalyticsManager", typeof(CGoogleAnalytics)));
	}

	static int Layers(params int[] layers)
	{
		int mask = 0;
		foreach (int l in layers) {
			mask |= 1 << l;
		}
		return mask;
	}

	static GameObject Make(string name, params System.Type[] components)
	{
		GameObject go = new GameObject(name);
		foreach (System.Type t in components) {
			go.AddComponent(t);
		}
		return go;
	}
}
