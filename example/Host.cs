// The start's host: Unity's part around the game's scripts. It registers the two scenes, the
// layers and their collision matrix, the save file and the web stand-ins, and turns typed commands
// into the messages NGUI sends (OnPress, OnClick) and into frames.
using System;
using UnityEngine;

public static class Host
{
	public const int HeroLayer = 11, UILayer = 5, BossLayer = 8, ShotLayer = 9, BarrierLayer = 10;

	// prefsPath: the save file (null: memory only, for tests)
	public static void Setup(string prefsPath)
	{
		LayerMask.SetLayerName(HeroLayer, "Hero_collid");		// the heroes' layer, that NormalBoss's ray looks for
		LayerMask.SetLayerName(UILayer, "UI");
		LayerMask.SetLayerName(BossLayer, "Boss");
		LayerMask.SetLayerName(ShotLayer, "HeroSent");
		LayerMask.SetLayerName(BarrierLayer, "Barrier");
		// Collision matrix: UI hits nothing, and shots and barriers hit only the boss layer, not
		// each other. Bosses never hit bosses. The hero layer keeps Unity's default of colliding.
		for (int layer = 0; layer < 32; layer++)
		{
			Physics.IgnoreLayerCollision(UILayer, layer);
			if (layer != BossLayer)
			{
				Physics.IgnoreLayerCollision(ShotLayer, layer);
				Physics.IgnoreLayerCollision(BarrierLayer, layer);
			}
		}
		Physics.IgnoreLayerCollision(BossLayer, BossLayer);
		if (prefsPath != null)
		{
			PlayerPrefs.UseFile(prefsPath);
		}
		// Started before the levels are registered because the level 1 builder captures this base
		// URL. Start gives the same URL on later calls.
		string web = LocalWebServices.Start();
		Application.RegisterLevel(0, () => new GameObject("Loading").AddComponent<Loading>());
		Application.RegisterLevel(1, () => GameScene.Build(web));
		Application.LoadLevel(0);
	}

	// One typed command; false on quit
	public static bool Execute(string line)
	{
		// Split on spaces and tabs with empties dropped. A blank line, or one starting with #, is
		// skipped and keeps the session going.
		string[] w = line.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0 || w[0].StartsWith("#"))
		{
			return true;
		}
		switch (w[0])
		{
			case "quit":
				return false;
			case "wait":
				// Invariant culture, so "0.5" parses the same under any system locale.
				PlayerLoop.Run(float.Parse(w[1], System.Globalization.CultureInfo.InvariantCulture));
				return true;
			case "key":
				// Only Escape is ever fed, and any word after "key" is ignored.
				Input.FeedKey(KeyCode.Escape);
				break;
			case "swipe":		// NGUI's draggable panel moves the map's content with the finger
				GameObject slider = Showing("UI/Map/Slider", w[0]);
				if (slider != null)
				{
					slider.transform.localPosition += new Vector3(float.Parse(w[1], System.Globalization.CultureInfo.InvariantCulture), 0, 0);
				}
				break;
			case "alipay":		// the platform's pay page calls this on a pack number
				GameObject store = Showing("UI/Store", w[0]);
				if (store != null)
				{
					store.GetComponent<ZFB>().Alipay(w[1]);
				}
				break;
			case "away":		// the app leaves the foreground and comes back
				PlayerLoop.ApplicationPause(true);
				PlayerLoop.ApplicationPause(false);
				break;
			case "tap":
				// The rest of the line after "tap" is the path, so object names with spaces
				// survive the split above.
				Tap(line.Trim().Substring(3).Trim());
				break;
			case "touch":
				// With five words the release cell is the last two. Otherwise press and release
				// share the first cell, e.g. "touch 2 3" taps cell (2,3).
				Touch(GameScene.touchBoard.gameObject, int.Parse(w[1]), int.Parse(w[2]), int.Parse(w[w.Length > 4 ? 3 : 1]), int.Parse(w[w.Length > 4 ? 4 : 2]));
				break;
			case "drag":
				// The press goes to the hero standing on the start cell, not to the board.
				GameObject hero = GameScene.onPlay.GetHeroInArry(new Vector2(int.Parse(w[1]), int.Parse(w[2])));
				if (hero == null)
				{
					Console.WriteLine("drag: no hero there");
					return true;
				}
				Touch(hero, int.Parse(w[1]), int.Parse(w[2]), int.Parse(w[3]), int.Parse(w[4]));
				break;
			default:
				Console.WriteLine("commands: tap PATH | touch COL ROW [COL ROW] | drag COL ROW COL ROW | swipe DX | alipay PACK | away | wait SECONDS | key escape | quit");
				return true;
		}
		// Commands that reach here get one zero-length frame so the sent messages take effect.
		// "wait" runs its own frames.
		PlayerLoop.Run(0);
		return true;
	}

	// NGUI sends a click only to an active object whose collider is on
	static void Tap(string path)
	{
		GameObject go = GameObject.Find(path);
		if (go == null || go.collider == null || !go.collider.enabled || Covered(go))
		{
			Console.WriteLine("tap: nothing to tap at " + path);
			return;
		}
		// Same order as an NGUI tap: press down, release, then click.
		go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
	}

	// Press on one cell of the battle board and release on another
	static void Touch(GameObject go, int col, int row, int toCol, int toRow)
	{
		// Set before each OnPress because handlers read UICamera.currentTouch.pos. The release
		// then reads the target cell.
		UICamera.currentTouch.pos = CellOnScreen(col, row);
		if (!UnderTouch(go, UICamera.currentTouch.pos))
		{
			Console.WriteLine("touch: nothing to touch there");
			return;
		}
		go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		UICamera.currentTouch.pos = CellOnScreen(toCol, toRow);
		go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
	}

	// NGUI's raycast reaches an object only where its collider is on the screen (the board covers the path rows)
	static bool UnderTouch(GameObject go, Vector2 screen)
	{
		Collider c = go.collider;
		// Offset from the screen centre, scaled by the UI root. For example, on 800x480 a touch at
		// (600,300) gives (200,60) times that scale.
		Vector3 p = new Vector3(screen.x - Screen.width / 2f, screen.y - Screen.height / 2f, 0) * GameObject.Find("UI").transform.localScale.x;
		return c != null && c.enabled && !Covered(go) && p.x >= c.bounds.min.x && p.x <= c.bounds.max.x && p.y >= c.bounds.min.y && p.y <= c.bounds.max.y;
	}

	// NGUI touches only the front-most collider: the pause panel's, while on, covers the battle but for its own buttons
	static bool Covered(GameObject go)
	{
		GameObject cover = GameObject.Find("UI/Battle/PausePanel");
		// Only direct children of the pause panel count as its own buttons.
		return cover != null && cover.collider.enabled && go.transform.parent != cover.transform;
	}

	// The object at a path, or null with a note when it is not showing
	static GameObject Showing(string path, string command)
	{
		GameObject go = GameObject.Find(path);
		if (go == null)
		{
			Console.WriteLine(command + ": " + path + " is not showing");
		}
		return go;
	}

	/// <summary>
	/// Centre of the cell's screen rect, e.g. a rect at (100,50) sized 100x90 gives (150,95).
	/// </summary>
	static Vector2 CellOnScreen(int col, int row)
	{
		PosArray board = new PosArray();
		board.Prepare();
		Rect cell = board.GetPosRect(new Vector2(col, row));
		return new Vector2(cell.x + cell.width / 2, cell.y + cell.height / 2);
	}
}
