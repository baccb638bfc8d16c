// The host's scene builders: one method a scene, making the objects, components and inspector
// values that the game's scripts use, as the Unity editor would have saved them. Textures, sounds
// and materials are blank placeholders.
using System;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Builds every scene in code, one static method per scene, on shared helpers. The helpers either
/// return the object they were given, so calls can be chained, or return the component the caller
/// needs to fill in. Each scene method leaves its panels and dialogs inactive only after all their
/// children exist.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Clearing first means a second call replaces the entries instead of doubling them.
	/// CustomLevel and DownloadedLevel share one builder, because Level(false) tells them apart by
	/// the loaded scene's name.
	/// </summary>
	public static void Register()
	{
		Engine.Scenes.Clear();
		Engine.Scenes.Add(new("Menu", Menu));
		Engine.Scenes.Add(new("Game", () => Level(true)));
		Engine.Scenes.Add(new("Builder", Builder));
		Engine.Scenes.Add(new("CustomLevel", () => Level(false)));
		Engine.Scenes.Add(new("DownloadedLevel", () => Level(false)));
	}

	/// <summary>An object placed under its parent, with these components.</summary>
	static GameObject Make(string name, GameObject parent, float x, float y, float z, params Type[] components)
	{
		var go = new GameObject(name);
		// The parent is set before the position, so x, y and z are local to the parent; a null
		// parent leaves the object at the root.
		if (parent != null) go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, z);
		// Components are added in the order given, so callers that list TextMesh or Renderer first
		// get them ahead of the scripts that follow.
		foreach (Type type in components) go.AddComponent(type);
		return go;
	}

	static TextMesh Label(GameObject parent, string text, string name = "Text")
	{
		// The label sits 0.1 in front of its parent, towards the menu camera at z -20.
		var mesh = Make(name, parent, 0, 0, -0.1f, typeof(TextMesh)).GetComponent<TextMesh>();
		mesh.text = text;
		return mesh;
	}

	static GameObject Collide(GameObject go, float width, float height, float depth = 0.5f)
	{
		// The depth defaults to 0.5, which gives flat panel colliders; the level pieces pass 1 for
		// a cube.
		go.AddComponent<BoxCollider>().size = new Vector3(width, height, depth);
		return go;
	}

	static Texture Blank() { return new Texture(); }

	static AudioClip Silence() { return new AudioClip(); }

	static GameObject Prefab(GameObject go)
	{
		// The same object is returned, so Prefab can wrap a Make or Collide call.
		Engine.MakePrefab(go);
		return go;
	}

	static GameObject Camera(Vector3 position, Quaternion rotation, float size)
	{
		// Both the menu and the level scenes get their camera through this helper, and it always
		// carries a Slots component too.
		var go = Make("Main Camera", null, position.x, position.y, position.z, typeof(Camera), typeof(Slots));
		go.transform.rotation = rotation;
		go.GetComponent<Camera>().orthographicSize = size;
		return go;
	}

	static GameObject Loading(float y)
	{
		// At z -8 the loading object lies in front of the menu panels (z 0) and the dialog holder
		// (z -5).
		var loading = Make("Loading", null, 0, y, -8, typeof(Renderer), typeof(LoadingAnimation));
		Label(loading, "Loading...");
		return loading;
	}

	// ---------------------------------------------------------------- Menu

	static MenuButton Button(string name, GameObject parent, float x, float y, string task, string text = null, float width = 10)
	{
		// The collider is width by 3, and the label shows the object's name; the separate Text
		// value defaults to null.
		GameObject go = Collide(Make(name, parent, x, y, 0, typeof(Renderer)), width, 3);
		Label(go, name);
		MenuButton button = go.AddComponent<MenuButton>();
		button.Task = task;
		button.Text = text;
		button.UpImage = Blank();
		button.DownImage = Blank();
		return button;
	}

	static MenuButton ChangeMenu(string name, GameObject parent, float x, float y, GameObject to, string tab = null)
	{
		// objectOne is the panel to open and objectTwo is the panel the button sits on, which is
		// always its parent.
		MenuButton button = Button(name, parent, x, y, "Change menu");
		button.objectOne = to;
		button.objectTwo = parent;
		button.newTab = tab;
		return button;
	}

	static MenuButton Tab(string name, GameObject parent, float y, string task)
	{
		// Every tab sits at x -18 and passes its own name as Text, so a tab's caption is also its
		// value.
		MenuButton tab = Button(name, parent, -18, y, task, name);
		tab.isTab = true;
		return tab;
	}

	static void Index(GameObject page, scroll scroll)
	{
		page.AddComponent<Index>().scroll = scroll;
	}

	static void Menu()
	{
		// With no rotation the camera looks along +z from z -20, so objects with a smaller z are
		// nearer to it.
		GameObject camera = Camera(new Vector3(0, 0, -20), Quaternion.identity, 16);
		soundsHolder sounds = camera.AddComponent<soundsHolder>();
		sounds.SButton = Silence();
		sounds.SErrorSound = Silence();
		GameObject loading = Loading(1);
		// The loading object is made inactive at once; buttons reach it later through objectOne.
		loading.SetActiveRecursively(false);

		GameObject menu = Make("Menu", null, 0, 0, 0, typeof(ProperStartMenu), typeof(CreateAd));
		GameObject loader = Make("Loader", null, 0, 0, 0, typeof(MenuLoader), typeof(popIn));
		// The loader is given the menu root, which is itself left inactive at the end of this
		// method.
		loader.GetComponent<MenuLoader>().Menu = menu;
		Label(loader, "Loading...");
		GameObject background = Make("Background", null, 0, 0, 5, typeof(Renderer));
		Make("Light", background, 10, 10, 0, typeof(lightRotater)).GetComponent<lightRotater>().speed = 10;

		// One scroller is shared by the main panel, the level grid, both level lists and the
		// online list.
		scroll scroll = Scroll();
		GameObject main = Make("MainMenu", menu, 0, 0, 0);
		GameObject grid = Make("LevelGrid", menu, 0, 0, 0);
		GameObject myLevels = Make("MyLevels", menu, 0, 0, 0);
		GameObject build = Make("BuildMenu", menu, 0, 0, 0);
		GameObject online = Make("OnlineMenu", menu, 0, 0, 0);
		ProperStartMenu start = menu.GetComponent<ProperStartMenu>();
		// The panel order here is main, grid, my levels, build, online; startMenu picks the main
		// panel.
		start.menus = new[] { main, grid, myLevels, build, online };
		start.startMenu = main;

		// The main panel.
		Index(main, scroll);
		GameObject title = Make("Title", main, 0, 15, 0, typeof(TextMesh), typeof(RollRight));
		title.GetComponent<TextMesh>().text = "Box Pusher";
		// The title starts at -30, left of its resting place at x 0.
		title.GetComponent<RollRight>().startPos = -30;
		Make("Fade", main, 0, 0, 4, typeof(Renderer), typeof(FadeIn));
		ChangeMenu("Play", main, 0, 11, grid);
		ChangeMenu("My levels", main, 0, 7, myLevels, "Predefined");
		ChangeMenu("Create", main, 0, 3, build);
		ChangeMenu("Online", main, 0, -1, online, "Best Rated");
		Button("Quit", main, 18, 13, "Quit").objectOne = loading;
		// The Others strip sits at y -18, but its collider and caption are raised by 5. This
		// leaves the Facebook and Reset buttons at local y 1 outside that collider.
		GameObject others = Collide(Make("Others", main, 0, -18, -1, typeof(Renderer), typeof(OthersMenu)), 10, 2);
		others.GetComponent<BoxCollider>().center = new Vector3(0, 5, 0);
		Make("Text", others, 0, 5, -0.1f, typeof(TextMesh)).GetComponent<TextMesh>().text = "Others";
		OthersMenu slide = others.GetComponent<OthersMenu>();
		slide.Arrow = Make("Arrow", others, 4, 5, -0.1f).transform;
		slide.Up = Blank();
		slide.Down = Blank();
		Button("Facebook", others, -3, 1, "Facebook", null, 5);
		// Reset uses TextMeshButton rather than MenuButton, so it has no Renderer and no up or
		// down images.
		GameObject reset = Collide(Make("Reset", others, 3, 1, 0, typeof(TextMeshButton)), 5, 3);
		Label(reset, "Reset");
		reset.GetComponent<TextMeshButton>().deletePlayerPrefs = true;

		// The level grid: 5 pages of 15 tiles, 35 units apart.
		Index(grid, scroll);
		// Every sub-panel's Back button takes the top-left corner at (-18, 13), while Quit takes
		// the mirrored spot at (18, 13).
		ChangeMenu("Back", grid, -18, 13, main);
		LevelControl control = Make("LevelControl", grid, 0, 0, 0, typeof(LevelControl)).GetComponent<LevelControl>();
		control.loading = loading;
		GameObject levels = Make("Levels", grid, 0, 0, 0, typeof(LevelsMenu));
		LevelsMenu pages = levels.GetComponent<LevelsMenu>();
		pages.speed = 10;
		// lastPage 5 matches the 75 tiles split into pages of 15.
		pages.lastPage = 5;
		pages.PageShow = Make("PageShow", grid, 0, -13, 0, typeof(Renderer)).GetComponent<Renderer>();
		// One blank page texture is made for each of the five pages.
		pages.PageTextures = Enumerable.Range(0, 5).Select(i => Blank()).ToArray();
		pages.Left = PageButton("Left", grid, -21, false);
		pages.Right = PageButton("Right", grid, 21, true);
		for (int n = 1; n <= 75; n++)
		{
			// Integer division gives the page and the slot. For example, n = 16 gives page 1 and
			// index 0, while n = 15 gives page 0 and index 14.
			int page = (n - 1) / 15, index = (n - 1) % 15;
			// Columns run at x -10 to 10 in steps of 5, and rows at y 6, 1 and -4. Each page is
			// shifted 35 to the right. Tracing n = 15: x = (14 % 5 - 2) * 5 = 10 and y = 6 - 14 /
			// 5 * 5 = -4. Tracing n = 16: x = 35 - 10 = 25 and y = 6.
			GameObject tile = Collide(Make("Level " + n, levels, 35 * page + (index % 5 - 2) * 5, 6 - index / 5 * 5, 0, typeof(Renderer)), 4, 4);
			LevelButton button = tile.AddComponent<LevelButton>();
			button.LevelNumber = n;
			// The number label is named "Number" so it does not clash with the default "Text".
			button.NumberIndicator = Label(tile, n.ToString(), "Number");
			button.Lock = Make("Lock", tile, 0, 0, -0.1f, typeof(Renderer));
			button.Up = Blank();
			button.Down = Blank();
			button.UnlockedSound = Silence();
			button.LockedSound = Silence();
		}

		// Prefabs of the lists' rows.
		GameObject levelRow = Collide(Make("LevelRow", null, 0, 0, 0, typeof(Renderer), typeof(LevelTab)), 16, 3.6f);
		// The row templates are built at the root, outside the menu, so deactivating the menu does
		// not touch them.
		LevelTab levelTab = levelRow.GetComponent<LevelTab>();
		levelTab.title = Label(levelRow, string.Empty, "Title");
		levelTab.status = Make("Status", levelRow, 7, 0, -0.1f, typeof(Renderer)).GetComponent<Renderer>();
		// The list rows get a MenuButton with Task "LevelDialog" and Text "2"; the online rows get
		// "NetLevelDialog" and "4".
		MenuButton rowButton = levelRow.AddComponent<MenuButton>();
		rowButton.Task = "LevelDialog";
		rowButton.Text = "2";
		GameObject categoryRow = Make("CategoryRow", null, 0, 0, 0, typeof(categoryTab));
		categoryRow.GetComponent<categoryTab>().title = Label(categoryRow, string.Empty, "Title");
		GameObject netRow = Collide(Make("NetRow", null, 0, 0, 0, typeof(Renderer), typeof(NetLevelTab)), 16, 3.6f);
		netRow.GetComponent<NetLevelTab>().title = Label(netRow, string.Empty, "Title");
		MenuButton netButton = netRow.AddComponent<MenuButton>();
		netButton.Task = "NetLevelDialog";
		netButton.Text = "4";
		GameObject loadMore = Button("Load more", null, 0, 0, "LoadMoreLevels", null, 16).gameObject;
		GameObject errorRow = Make("ErrorRow", null, 0, 0, 0);
		Label(errorRow, "Connection error!");
		// Each row is finished, children included, before it is handed to Engine.MakePrefab.
		foreach (GameObject prefab in new[] { levelRow, categoryRow, netRow, loadMore, errorRow }) Prefab(prefab);

		// My levels.
		ChangeMenu("Back", myLevels, -18, 13, main);
		// 75 is the same count as the grid tiles and as the level files that Level(true) looks
		// for.
		LevelList myList = List("MyLevelList", myLevels, levelRow, categoryRow, scroll);
		myList.NumberOfPredefinedLevels = 75;
		// The three tabs stack at y 8, 3 and -2.
		foreach (var (name, y) in new[] { ("Predefined", 8f), ("Downloaded", 3f), ("Builded", -2f) })
			Tab(name, myLevels, y, "My levels category");

		// Build: the built levels and a new level's name.
		ChangeMenu("Back", build, -18, 13, main);
		// The build list reuses the same row and category templates as My levels, and differs only
		// by isBuildedList.
		List("BuildList", build, levelRow, categoryRow, scroll).isBuildedList = true;
		NewLevel newLevel = Make("NewLevel", build, 0, 0, 0, typeof(NewLevel)).GetComponent<NewLevel>();
		// The name field has both NewName and a TextMesh; its TextMesh is the one that NewLevel
		// shows the name in.
		GameObject nameField = Collide(Make("NameField", build, 17, 8, 0, typeof(NewName), typeof(TextMesh)), 12, 3);
		newLevel.nameIndicator = nameField.GetComponent<TextMesh>();
		newLevel.info = Make("Info", build, 17, -1, 0, typeof(TextMesh)).GetComponent<TextMesh>();
		newLevel.BuildButton = Collide(Make("Build", build, 17, 3, 0, typeof(Renderer)), 10, 3);
		Label(newLevel.BuildButton, "Build");
		newLevel.Scroll = scroll;
		newLevel.UpImage = Blank();
		newLevel.DownImage = Blank();

		// Online levels.
		ChangeMenu("Back", online, -18, 13, main);
		// The online list takes the net row template, not the local level row, plus the Load more
		// and error templates.
		GetLevels getLevels = Make("OnlineList", online, 0, 0, 0, typeof(GetLevels)).GetComponent<GetLevels>();
		getLevels.customLevelTab = netRow.transform;
		getLevels.categoryTab = categoryRow.transform;
		getLevels.LoadMoreTab = loadMore.transform;
		getLevels.Error = errorRow.transform;
		getLevels.scroll = scroll;
		// The loading text is a plain object whose TextMesh text is set on the next line.
		getLevels.LoadingText = Make("OnlineLoading", online, 17, 0, 0, typeof(TextMesh));
		getLevels.LoadingText.GetComponent<TextMesh>().text = "Loading...";
		// These tab names are the same strings as the tab passed to the Online button on the main
		// panel.
		Tab("Best Rated", online, 8, "Get levels category");
		Tab("Newest", online, 3, "Get levels category");

		// The dialog holder is a root object, so the menu deactivation on the next line leaves it
		// active.
		MenuDialogs(loading);
		// This comes last, after every child of the menu has been built.
		menu.SetActiveRecursively(false);
	}

	static GameObject PageButton(string name, GameObject parent, float x, bool isRight)
	{
		// At z -1 the arrows lie in front of the tiles at z 0.
		GameObject go = Collide(Make(name, parent, x, 0, -1, typeof(Renderer), typeof(LevelsPageButton)), 3, 3);
		Label(go, isRight ? ">" : "<");
		LevelsPageButton button = go.GetComponent<LevelsPageButton>();
		button.isRight = isRight;
		button.Up = Blank();
		button.TheSound = Silence();
		return go;
	}

	static LevelList List(string name, GameObject parent, GameObject row, GameObject category, scroll scroll)
	{
		// Both the My levels list and the build list are made here, with blank textures for
		// completed and not completed levels.
		LevelList list = Make(name, parent, 0, 0, 0, typeof(LevelList)).GetComponent<LevelList>();
		list.levelTab = row.transform;
		list.categoryTab = category.transform;
		list.scroll = scroll;
		list.Completed = Blank();
		list.NotCompleted = Blank();
		return list;
	}

	/// <summary>The list scroller: drags over the list area move the current list.</summary>
	static scroll Scroll()
	{
		// The scroller is a root object, so it stays active when the menu is hidden.
		GameObject go = Make("Scroll", null, 0, 0, 0, typeof(scroll));
		scroll scroll = go.GetComponent<scroll>();
		scroll.Content = Make("ScrollContent", go, 0, 0, 0).transform;
		// The gradients at y ±15.5 sit just inside the 32-unit-high scroll area, which spans y -16
		// to 16.
		scroll.lowGradient = Make("LowGradient", go, 0, -15.5f, -0.5f, typeof(Renderer)).transform;
		scroll.highGradient = Make("HighGradient", go, 0, 15.5f, -0.5f, typeof(Renderer)).transform;
		scroll.ObjectToScroll = Make("Bar", go, 11, 0, 0, typeof(Renderer)).transform;
		// At z 2 this area lies behind the buttons at z 0, seen from the camera, so a ray from the
		// camera reaches the buttons first. It is put on layer 11 and is only 0.1 deep.
		Collide(Make("ScrollArea", go, 0, 0, 2), 24, 32, 0.1f).layer = 11;
		return scroll;
	}

	static GameObject Dialog(GameObject holder, int id)
	{
		// Every dialog shares one 28 by 24 backing collider and inherits the holder's z of -5.
		GameObject dialog = Collide(Make("Dialog" + id, holder, 0, 0, 0, typeof(Renderer)), 28, 24);
		return dialog;
	}

	static TextMesh Text(GameObject parent, string name, float y, params Type[] components)
	{
		// TextMesh is put first so that it exists before the extra components listed by the
		// caller. It is also the component returned. Text objects sit at z -0.5, in front of the
		// dialog backing.
		TextMesh text = Make(name, parent, 0, y, -0.5f, components.Prepend(typeof(TextMesh)).ToArray()).GetComponent<TextMesh>();
		return text;
	}

	static MenuButton DialogButton(GameObject dialog, string name, float x, float y, string task, GameObject objectOne = null)
	{
		MenuButton button = Button(name, dialog, x, y, task, null, 12);
		// Button places the object at z 0, and this moves it to -0.5 so that it lies in front of
		// the dialog's collider.
		button.transform.localPosition = new Vector3(x, y, -0.5f);
		button.objectOne = objectOne;
		return button;
	}

	/// <summary>
	/// Dialogs 1 to 8 of the Menu, in front of the panels. NetworkLevelConnection and Vote sit with
	/// the dialogs they drive, so that an upload from the build panel runs as well as a download.
	/// </summary>
	static void MenuDialogs(GameObject loading)
	{
		// NetworkLevelConnection and Vote live on the holder, which is never deactivated, not on
		// any one dialog.
		GameObject holder = Make("Dialogs", null, 0, 0, -5, typeof(Dialog), typeof(NetworkLevelConnection), typeof(Vote));
		// d[i] is named Dialog(i + 1); for example, d[6] is Dialog7.
		GameObject[] d = Enumerable.Range(1, 8).Select(id => Dialog(holder, id)).ToArray();
		Dialog dialog = holder.GetComponent<Dialog>();
		dialog.DialogObject = d;
		dialog.speed = 10;

		Text(d[0], "DialogTitle", 9, typeof(NameOfLevel));
		DialogButton(d[0], "Edit custom", -7, 4, "Edit custom", loading);
		DialogButton(d[0], "Delete Custom", -7, 0, "Delete Custom");
		// The Text value "7" matches the id of Dialog7, the rename dialog built further down.
		DialogButton(d[0], "Rename", 7, 4, "Dialog On").Text = "7";
		DialogButton(d[0], "Upload Level", 7, 0, "Upload Level");

		// isPre, isCustom and isDownloaded set dialogs 2, 3 and 5 apart; they otherwise use the
		// same title-and-stats layout.
		Text(d[1], "DialogTitle", 9, typeof(NameOfLevel)).GetComponent<NameOfLevel>().isPre = true;
		Text(d[1], "Stats", 4, typeof(showLevelStats)).GetComponent<showLevelStats>().isPre = true;
		DialogButton(d[1], "Play predefined", 0, -2, "Play predefined", loading);

		Text(d[2], "DialogTitle", 9, typeof(NameOfLevel));
		Text(d[2], "Stats", 4, typeof(showLevelStats)).GetComponent<showLevelStats>().isCustom = true;
		DialogButton(d[2], "Play custom", 0, -2, "Play custom", loading);

		Text(d[3], "DialogTitle", 9, typeof(NameOfLevel));
		Text(d[3], "Rating", 5, typeof(ShowRating));
		// The three vote buttons are narrowed to 0.6 of their width so that they fit side by side
		// at x -8, 0 and 8.
		DialogButton(d[3], "Download", -8, 0, "Download").transform.localScale = new Vector3(0.6f, 1, 1);
		DialogButton(d[3], "Like", 0, 0, "Like").transform.localScale = new Vector3(0.6f, 1, 1);
		DialogButton(d[3], "Dislike", 8, 0, "Dislike").transform.localScale = new Vector3(0.6f, 1, 1);

		Text(d[4], "DialogTitle", 9, typeof(NameOfLevel));
		Text(d[4], "Stats", 4, typeof(showLevelStats)).GetComponent<showLevelStats>().isDownloaded = true;
		DialogButton(d[4], "Play downloaded", -7, -2, "Play downloaded", loading);
		DialogButton(d[4], "Delete Downloaded", 7, -2, "Delete Downloaded");

		NetworkLevelConnection connection = holder.GetComponent<NetworkLevelConnection>();
		// Dialog6 has no Back button; its Accept button has the task "Dialog Back" instead.
		connection.popup = d[5];
		connection.popupText = Text(d[5], "PopupText", 4);
		connection.acceptButton = DialogButton(d[5], "Accept", 0, -4, "Dialog Back").gameObject;

		Text(d[6], "DialogTitle", 9).text = "Rename level";
		GameObject field = Collide(Make("NewNameField", d[6], 0, 3, -0.5f, typeof(TextMesh), typeof(Rename)), 12, 3);
		field.GetComponent<Rename>().lo = field.GetComponent<TextMesh>();
		// The message text in Dialog8 is made before the Rename button so that it can be that
		// button's objectOne.
		TextMesh message = Text(d[7], "MessageText", 4);
		DialogButton(d[6], "Rename", -7, -4, "Rename", message.gameObject);

		Vote vote = holder.GetComponent<Vote>();
		// Vote writes to the same message text that the Rename button targets.
		vote.dialogText = message;
		vote.acceptButton = DialogButton(d[7], "Accept", 0, -4, "Dialog Back").gameObject;

		// Back buttons go on dialogs 1 to 5 and 7, the ones without an Accept button. Dialog7's
		// Back button sits at (7, -4), beside its Rename button, and the others sit at (0, -7).
		foreach (GameObject each in d.Take(5).Append(d[6]))
			DialogButton(each, "Dialog Back", each == d[6] ? 7 : 0, each == d[6] ? -4 : -7, "Dialog Back");
		// Only the dialogs are hidden; the holder stays active with its two scripts.
		foreach (GameObject each in d) each.SetActiveRecursively(false);
	}

	// ---------------------------------------------------------------- Game, CustomLevel, DownloadedLevel

	static GUITexture GuiTexture(string name, GameObject parent, float x, float y, float width, float height)
	{
		// The object stays at the origin, because its screen placement comes entirely from
		// pixelRect.
		GUITexture texture = Make(name, parent, 0, 0, 0, typeof(GUITexture)).GetComponent<GUITexture>();
		texture.pixelRect = new Rect(x, y, width, height);
		texture.texture = Blank();
		return texture;
	}

	static GuiButton GuiButton(string name, GameObject parent, float x, float y, string task, string text = null, GameObject target = null, float size = 1)
	{
		// The size multiplies a 200 by 80 rectangle. For example, 0.25 gives 50 by 20, the size of
		// the Undo and Menu buttons.
		GuiButton button = GuiTexture(name, parent, x, y, 200 * size, 80 * size).gameObject.AddComponent<GuiButton>();
		button.Task = task;
		button.Text = text;
		// The @ is needed because object is a C# keyword.
		button.@object = target;
		button.UpImage = Blank();
		button.DownImage = Blank();
		return button;
	}

	static Sounds Sounds()
	{
		GameObject go = Make("Sounds", null, 0, 0, 0, typeof(Sounds));
		Sounds sounds = go.GetComponent<Sounds>();
		// Five AudioSources share one object, and each is kept in its own field.
		sounds.buttonClick = go.AddComponent<AudioSource>();
		sounds.build = go.AddComponent<AudioSource>();
		sounds.destroy = go.AddComponent<AudioSource>();
		sounds.moveblock = go.AddComponent<AudioSource>();
		sounds.win = go.AddComponent<AudioSource>();
		return sounds;
	}

	/// <summary>Walls on layer 8, boxes, flat destinations under the player's rays, floor tiles without a collider.</summary>
	static (Transform wall, Transform box, Transform destination, Transform floor) Pieces()
	{
		// The wall is put on layer 8 after being made a prefab; the box and the destination keep
		// the default layer.
		GameObject wall = Prefab(Collide(Make("Wall", null, 0, 0, 0, typeof(Renderer)), 1, 1, 1));
		wall.layer = 8;
		GameObject box = Prefab(Collide(Make("Box", null, 0, 0, 0, typeof(Renderer), typeof(MovableBox)), 1, 1, 1));
		MovableBox movable = box.GetComponent<MovableBox>();
		movable.speed = 10;
		movable.thebox = box.GetComponent<Renderer>();
		movable.BoxTexture = Blank();
		movable.PlacedBoxTexture = Blank();
		// The destination sits at y -0.55 with a 0.1-thick collider, just under the box's 1-unit
		// cube. The floor tile, made next, has no collider.
		GameObject destination = Prefab(Collide(Make("Destination", null, 0, -0.55f, 0, typeof(Renderer), typeof(Destination)), 1, 0.1f, 1));
		GameObject floor = Prefab(Make("Floor", null, 0, -0.5f, 0, typeof(Renderer)));
		return (wall.transform, box.transform, destination.transform, floor.transform);
	}

	static void Level(bool predefined)
	{
		// Rotating 90 degrees about x turns the camera's forward to point straight down. It is
		// placed 20 above the point (7, 7) on the ground.
		Camera(new Vector3(7, 20, 7), Quaternion.Euler(90, 0, 0), 10);
		GameObject loading = Loading(0);
		var (wall, box, destination, floor) = Pieces();
		GameObject lights = Make("Lights", null, 7, 5, 7);
		Make("Light", lights, 5, 0, 0, typeof(rotation)).GetComponent<rotation>().speed = 20;

		GameObject hud = Make("HUD", null, 0, 0, 0);
		// The Undo button is made before the player so that it can be handed to the movement
		// script.
		GameObject undo = GuiButton("Undo", hud, 70, 580, "Undo", null, null, 0.25f).gameObject;
		GameObject player = Collide(Make("player", null, 0, 0, 0, typeof(Renderer), typeof(PlayerMovement2)), 1, 1, 1);
		PlayerMovement2 movement = player.GetComponent<PlayerMovement2>();
		movement.character = Make("character", player, 0, 0, 0, typeof(Renderer)).transform;
		movement.speed = 10;
		// minSwipeDist is 50.
		movement.minSwipeDist = 50;
		movement.UndoButton = undo;

		if (predefined)
		{
			LevelControl control = Make("LevelControl", null, 0, 0, 0, typeof(LevelControl)).GetComponent<LevelControl>();
			// Files are looked for as levels/1.txt to levels/75.txt next to the program, and
			// missing ones are dropped by the Where step. This means the array can be shorter than
			// 75, with later levels moving down. For example, if 3.txt is absent, element 2 holds
			// level 4.
			control.Levels = Enumerable.Range(1, 75).Select(n => Path.Combine(AppContext.BaseDirectory, "levels", n + ".txt"))
				.Where(File.Exists).Select(f => new TextAsset(File.ReadAllText(f))).ToArray();
			(control.Wallo, control.Box, control.Destination, control.floorTile) = (wall, box, destination, floor);
			control.loading = loading;
		}
		else
		{
			// Any scene name other than "CustomLevel", which here means DownloadedLevel, gets the
			// downloaded loader.
			Type loader = Application.loadedLevelName == "CustomLevel" ? typeof(LoadSaveObjects) : typeof(LoadSaveObjectsDownloaded);
			Component load = Make("LevelLoader", null, 0, 0, 0, loader).GetComponent(loader);
			// The fields are set by reflection because the two loader types are handled through
			// one Type. Both must have public instance fields with these exact names; otherwise
			// GetField returns null and SetValue throws.
			foreach (var (field, value) in new[] { ("Wallo", wall), ("Box", box), ("Destination", destination), ("floorTile", floor) })
				loader.GetField(field).SetValue(load, value);
		}

		GameObject dialogs = Make("Dialogs", null, 0, 0, 0, typeof(LevelDialog));
		GameObject pause = Make("PauseMenu", dialogs, 0, 0, 0);
		GuiButton("Restart", pause, 380, 400, "Restart", null, loading);
		GuiButton("Quit", pause, 380, 300, "Menu", "2");
		GuiButton("Back", pause, 380, 200, "Back", "1");
		GameObject quit = Make("QuitDialog", dialogs, 0, 0, 0);
		GuiButton("Quit Yes", quit, 380, 400, "Quit Yes", null, loading);
		GuiButton("Back", quit, 380, 300, "Back", "2");
		GameObject win = Make("YouWin", dialogs, 0, 0, 0);
		GUIText winText = Make("WinText", win, 0, 0, 0, typeof(GUIText)).GetComponent<GUIText>();
		// Only predefined levels get a Next Level button. The win dialog otherwise offers only
		// Restart and Quit Yes.
		if (predefined) GuiButton("Next Level", win, 380, 300, "Next Level", null, loading);
		GuiButton("Restart", win, 380, 200, "Restart", null, loading);
		GuiButton("Quit Yes", win, 380, 100, "Quit Yes", null, loading);
		LevelDialog levelDialog = dialogs.GetComponent<LevelDialog>();
		// The order pause, quit, win is the order in which LevelDialog holds them.
		levelDialog.DialogObject = new[] { pause, quit, win };
		levelDialog.speed = 10;
		foreach (GameObject each in levelDialog.DialogObject) each.SetActiveRecursively(false);

		// The win text made above is shared with Game through WinText.
		Make("Game", null, 0, 0, 0, typeof(Game), typeof(LevelTimer), typeof(HideAds)).GetComponent<Game>().WinText = winText;
		Sounds();
		Make("Steps", hud, 0, 0, 0, typeof(GUIText), typeof(ShowSteps));
		Make("Time", hud, 0, 0, 0, typeof(GUIText), typeof(showTime));
		Make("Pushes", hud, 0, 0, 0, typeof(TextMesh), typeof(ShowPushes));
		// Pause is a GUITexture with pauseButton, not a GuiButton, so it has no task and no up or
		// down images.
		GuiTexture("Pause", hud, 10, 580, 50, 50).gameObject.AddComponent<pauseButton>();
		GuiButton("Menu", hud, 900, 580, "Menu", "1", null, 0.25f);
		GameObject banner = Make("LevelName", hud, 0, 0, 0, typeof(GUIText));
		// ShowLevel is given the GUIText on its own object.
		banner.AddComponent<ShowLevel>().one = banner.GetComponent<GUIText>();
		Make("CountDown", hud, 0, 0, 0, typeof(TextMesh), typeof(CountDowner));
	}

	// ---------------------------------------------------------------- Builder

	static GameObject BuildingPiece(string name, float y, float height, Type component)
	{
		// A null component adds nothing. Every piece still gets an Effect child with spawnEffect
		// and becomes a prefab.
		GameObject piece = Collide(Make(name, null, 0, y, 0, typeof(Renderer)), 1, height, 1);
		if (component != null) piece.AddComponent(component);
		Make("Effect", piece, 0, 0, 0, typeof(Renderer), typeof(spawnEffect));
		return Prefab(piece);
	}

	static void Builder()
	{
		// This uses the same top-down camera as Level, so the built grid and the played grid line
		// up.
		GameObject camera = Camera(new Vector3(7, 20, 7), Quaternion.Euler(90, 0, 0), 10);
		GameObject loading = Loading(0);
		Sounds();
		GameObject wall = BuildingPiece("BuildingWall", 0, 1, typeof(BuildingBlock));
		// As in Pieces, only the wall is moved to layer 8.
		wall.layer = 8;
		GameObject box = BuildingPiece("BuildingBox", 0, 1, typeof(BuildingBox));
		BuildingBox buildingBox = box.GetComponent<BuildingBox>();
		buildingBox.thebox = box.GetComponent<Renderer>();
		buildingBox.BoxTexture = Blank();
		buildingBox.PlacedBoxTexture = Blank();
		GameObject destination = BuildingPiece("BuildingDestination", -0.55f, 0.1f, null);
		// The floor tile is made directly rather than through BuildingPiece, so it has no Effect
		// child and no collider.
		GameObject floor = Prefab(Make("Floor", null, 0, -0.5f, 0, typeof(Renderer)));

		// The 16 by 16 ground is centred on (7, 7) and spans -1 to 15 on x and z. Its top is at y
		// -0.6, below every piece.
		Collide(Make("Ground", null, 7, -0.7f, 7), 16, 0.2f, 16);
		// The builder's player has only a renderer and a collider, with no movement script.
		Collide(Make("player", null, 2, 0, 2, typeof(Renderer)), 1, 1, 1);
		GameObject gameplay = Make("Gameplay", null, 0, 0, 0, typeof(Builder), typeof(BuilderLoader));
		Builder builder = gameplay.GetComponent<Builder>();
		BuilderLoader loader = gameplay.GetComponent<BuilderLoader>();
		(loader.Wall, loader.Box, loader.Destination) = (wall.transform, box.transform, destination.transform);
		builder.viewcamera = camera.GetComponent<Camera>();
		builder.loading = loading;
		builder.Loader = loader;
		builder.floorTile = floor.transform;
		GameObject error = Make("ErrorInfo", null, 0, 0, 0, typeof(GUIText), typeof(FadeOut));
		// The error text starts inactive.
		error.active = false;
		builder.ErrorInfo = error.GetComponent<GUIText>();
		builder.InfoText = Make("InfoText", null, 0, 0, 0, typeof(GUIText)).GetComponent<GUIText>();

		// Buttons lie left and right of the ground, where the camera sees no collider.
		foreach (var (name, piece, y) in new[] { ("Walls", wall, 520f), ("Boxes", box, 420f), ("Destinations", destination, 320f) })
		{
			// The three type buttons are stacked at x 20 and y 520, 420 and 320. Only the wall
			// button is marked Default.
			TypeChanger changer = GuiTexture(name, null, 20, y, 180, 80).gameObject.AddComponent<TypeChanger>();
			changer.Type = piece.transform;
			changer.Default = piece == wall;
			changer.UpImage = Blank();
			changer.DownImage = Blank();
		}
		foreach (var (name, delete, y) in new[] { ("Delete", true, 220f), ("Build", false, 120f) })
		{
			ToggleDelete toggle = GuiTexture(name, null, 20, y, 180, 80).gameObject.AddComponent<ToggleDelete>();
			// Delete sets delete to true, and Build sets it to false.
			toggle.delete = delete;
			toggle.UpImage = Blank();
			toggle.DownImage = Blank();
		}
		// Generate floor and finish sit on the right at x 760, away from the type buttons on the
		// left.
		floorGenButton generate = GuiTexture("Generate floor", null, 760, 420, 180, 80).gameObject.AddComponent<floorGenButton>();
		generate.BuilderScript = builder;
		generate.UpImage = Blank();
		generate.DownImage = Blank();
		GuiButton("finish", null, 760, 520, "finish", "1");

		GameObject dialogs = Make("Dialogs", null, 0, 0, 0, typeof(LevelDialog));
		GameObject finish = Make("FinishDialog", dialogs, 0, 0, 0);
		GuiButton("Save", finish, 760, 220, "Save");
		GuiButton("Back", finish, 760, 120, "Back", "1");
		LevelDialog levelDialog = dialogs.GetComponent<LevelDialog>();
		// The builder has a single dialog, the finish dialog, which is hidden once its Save and
		// Back buttons exist.
		levelDialog.DialogObject = new[] { finish };
		levelDialog.speed = 10;
		finish.SetActiveRecursively(false);
	}
}
