// Scenes 0-3, made in code as the Unity scenes held them: the game's own classes, the object names
// the scripts look up, and the inspector fields they read. Art and sound are blank placeholders.
using System.Linq;
using Soomla.Store;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds each scene as a tree of named objects and fills the components' fields directly. Register
/// puts the four builders in Engine.scenes, and Engine.Load calls one while it holds Awake back, so
/// every field set here is in place before any script wakes. Each builder starts with Camera, which
/// also makes the blank sprite that Image gives to every picture. Scenes 1 to 3 add the same
/// Managers. Objects passed to Engine.MakePrefab leave the scene and serve only as templates for
/// cloning.
/// </summary>
public static class Scenes {
	/// <summary>
	/// Shared by every Image of the current scene; Camera replaces it, so an Image made before
	/// Camera in a builder would get the previous scene's sprite or null.
	/// </summary>
	static Sprite blank;

	/// <summary>
	/// Must run before Engine.Load, which looks the level up in Engine.scenes; scenes 2 and 3 share
	/// one builder and differ only by the tutorial flag.
	/// </summary>
	public static void Register() {
		Engine.scenes[0] = Logo;
		Engine.scenes[1] = Title;
		Engine.scenes[2] = () => Level(false);
		Engine.scenes[3] = () => Level(true);
	}

	/// <summary>
	/// The parent is set before the local position and scale, so x and y are relative to it; scale
	/// applies to x and y only, and z stays 1.
	/// </summary>
	static GameObject Obj(string name, GameObject parent = null, float x = 0f, float y = 0f, float scale = 1f) {
		var g = new GameObject(name);
		if (parent != null) g.transform.parent = parent.transform;
		g.transform.localPosition = new Vector3(x, y);
		g.transform.localScale = new Vector3(scale, scale, 1f);
		return g;
	}

	static SpriteRenderer Image(string name, GameObject parent = null, float x = 0f, float y = 0f, float scale = 1f) {
		SpriteRenderer s = Obj(name, parent, x, y, scale).AddComponent<SpriteRenderer>();
		s.sprite = blank;
		return s;
	}

	static TextMesh Label(string name, GameObject parent, float x, float y, string text) {
		TextMesh t = Obj(name, parent, x, y).AddComponent<TextMesh>();
		t.text = text;
		return t;
	}

	/// <summary>
	/// An image at scale 0.3 unless given, with an AudioSource and a child TextMesh named Label at
	/// its centre; the script T is added last and returned so callers can set its fields.
	/// </summary>
	static T Button<T>(string name, GameObject parent, float x, float y, string label, float scale = 0.3f) where T : Component, new() {
		GameObject g = Image(name, parent, x, y, scale).gameObject;
		g.AddComponent<AudioSource>();
		Label("Label", g, 0f, 0f, label);
		return g.AddComponent<T>();
	}

	/// <summary>
	/// One clip per length, numbered from 0: Clips("music", 2f, 16f) gives "music 0" of 2 s and
	/// "music 1" of 16 s.
	/// </summary>
	static AudioClip[] Clips(string name, params float[] lengths) {
		var clips = new AudioClip[lengths.Length];
		for (int i = 0; i < clips.Length; i++) clips[i] = new AudioClip(name + " " + i, lengths[i]);
		return clips;
	}

	/// <summary>
	/// Makes count clips of one length, e.g. Clips("particle", 9, 0.25f) gives nine clips of a
	/// quarter second each.
	/// </summary>
	static AudioClip[] Clips(string name, int count, float length) => Clips(name, Enumerable.Repeat(length, count).ToArray());

	/// <summary>
	/// The one camera sits at z = -10, while the scene objects stay at z = 0.
	/// </summary>
	static void Camera() {
		blank = new Sprite { name = "blank" };
		GameObject camera = Obj("Main Camera");
		camera.transform.position = new Vector3(0f, 0f, -10f);
		camera.AddComponent<UnityEngine.Camera>();
	}

	/// <summary>
	/// Scene 0 holds only the logo and its loading label, with none of the shared managers.
	/// </summary>
	static void Logo() {
		Camera();
		SpriteRenderer logo = Image("Logo");
		logo.gameObject.AddComponent<LogoFade>().loadingText = Label("LoadingText", null, 0f, -3f, "");
	}

	/// <summary>The persistent managers that scenes 1, 2 and 3 all hold; later copies destroy themselves.</summary>
	static void Managers() {
		// TitleMaster, StreamerMaster and ServerMaster share one object, and their references to
		// each other are assigned here.
		GameObject tmObj = Obj("TitleMaster");
		TitleMaster tm = tmObj.AddComponent<TitleMaster>();
		StreamerMaster stm = tmObj.AddComponent<StreamerMaster>();
		tm.sm = tmObj.AddComponent<ServerMaster>();
		tm.stm = stm;
		stm.tm = tm;
		stm.count = 4;
		stm.streamerPrefabs = new GameObject[3];
		// Three streamer templates at scales 0.5, 0.75 and 1.0, taken out of the scene by
		// MakePrefab so that only their clones are ever updated.
		for (int i = 0; i < 3; i++) stm.streamerPrefabs[i] = Engine.MakePrefab(Image("Streamer", null, 0f, 0f, 0.5f + i * 0.25f).gameObject);
		GameObject holder = Obj("ScoreHolder", tmObj);
		holder.AddComponent<Menu>();
		Label("ScoreText", holder, 0f, 4.4f, "0");
		Label("BestScoreText", holder, 0f, 3.9f, "");
		Label("UnlockText", holder, 0f, 3.4f, "");
		Label("MessageText", tmObj, 0f, 0f, "");

		GameObject musicObj = Obj("MusicMaster");
		MusicMaster mum = musicObj.AddComponent<MusicMaster>();
		mum.musicLoop = musicObj.AddComponent<AudioSource>();
		mum.extraLoop = musicObj.AddComponent<AudioSource>();
		mum.musicLoop.loop = mum.extraLoop.loop = true;
		// Tempo is worked out from the loop's length: 2 s a measure, as many measures as the track has.
		mum.musicLoops = Clips("music", 2f, 16f, 8f, 8f, 2f);
		// These use the same five lengths as musicLoops, so the extra loop at each index lasts as
		// long as the music loop at that index.
		mum.extraLoops = Clips("extra", 2f, 16f, 8f, 8f, 2f);
		// Nineteen one-second phrase clips, followed by nine quarter-second particle clips.
		mum.phraseHolderLibrary = Clips("phrase", 19, 1f);
		mum.particleLibrary = Clips("particle", 9, 0.25f);

		Obj("UAdMaster").AddComponent<UAdMaster>();
		Obj("InitAdsAndIAP").AddComponent<InitAdsAndIAP>();
		Obj("CoreEvents");
		Obj("StoreEvents");
	}

	static GameObject Menu(string name, GameObject parent) {
		GameObject g = Obj(name, parent);
		g.AddComponent<Menu>();
		return g;
	}

	/// <summary>
	/// A button at scale 0.13 whose node fields come from count: nodeSpacing is 1 / count, so the
	/// level dial's 9 gives about 0.111 and the music dial's 5 gives 0.2; nodeAngle is π/2 for all
	/// three.
	/// </summary>
	static T Dial<T>(string name, GameObject parent, float x, float y, string label, int count, GameObject node) where T : NodeButton, new() {
		T dial = Button<T>(name, parent, x, y, label, 0.13f);
		dial.nodeCount = count;
		dial.nodeSpacing = 1f / count;
		dial.nodeAngle = Mathf.PI / 2f;
		dial.nodeObj = node;
		return dial;
	}

	static void Title() {
		Camera();
		Managers();
		GameObject mmObj = Obj("MenuMaster");
		// One slot per MenuMaster.MENU_ index; twelve menus are built below, and each stores its
		// root object in its slot.
		var menus = new GameObject[12];
		GameObject title = menus[MenuMaster.MENU_TITLE] = Menu("TitleMenu", mmObj);
		Image("Title", title, 0f, 2.5f).gameObject.AddComponent<TitleColor>();
		Button<PlayButton>("PlayButton", title, 0f, 0f, "PLAY");
		Button<OptionsButton>("OptionsButton", title, 0f, -1.5f, "OPTIONS");
		Button<GoogleMenuButton>("GoogleMenuButton", title, 0f, -3f, "GOOGLE");

		// One Node template, with a text child and all three sprites blank, is shared by the three
		// dials; MakePrefab keeps it out of the scene.
		GameObject node = Image("Node", null, 0f, 0f, 0.1f).gameObject;
		Node n = node.AddComponent<Node>();
		n.nodeText = Label("NodeText", node, 0f, 0f, "");
		n.unselSprite = n.selSprite = n.lockedSprite = blank;
		Engine.MakePrefab(node);
		GameObject play = menus[MenuMaster.MENU_PLAY] = Menu("PlayMenu", mmObj);
		Dial<LevelNodeButton>("LevelNodeButton", play, 0f, 2.3f, "SET\nLEVEL", 9, node);
		Dial<ColorNodeButton>("ColorNodeButton", play, -1.5f, -1.3f, "COLOR", 6, node);
		Dial<MusicNodeButton>("MusicNodeButton", play, 1.5f, -1.3f, "MUSIC", 5, node);
		Button<FlipModeButton>("FlipModeButton", play, -2.2f, -4.3f, "FLIP");
		Button<RecordsButton>("RecordsButton", play, 2.2f, -4.3f, "RECORDS");
		Button<GoButton>("GoButton", play, 0f, -3.4f, "GO");
		Label("BestText", play, 0f, -3.1f, "");
		Button<BackToTitleMenuButton>("BackToTitleMenuButton", play, -2.2f, 4.5f, "BACK");

		GameObject options = menus[MenuMaster.MENU_OPTIONS] = Menu("OptionsMenu", mmObj);
		Button<SoundsButton>("SoundsButton", options, 0f, 2f, "SOUND");
		Button<ClearDataButton>("ClearDataButton", options, 0f, 0.7f, "CLEAR\nDATA");
		Button<RemoveAdsButton>("RemoveAdsButton", options, 0f, -0.6f, "REMOVE\nADS");
		Button<RestorePurchasesButton>("RestorePurchasesButton", options, 0f, -1.9f, "RESTORE\nPURCHASES");
		Button<BackToTitleMenuButton>("BackToTitleMenuButton", options, 0f, -3.4f, "BACK");

		GameObject clear = menus[MenuMaster.MENU_CLEAR] = Menu("ClearDataMenu", mmObj);
		Label("ClearDataText", clear, 0f, 2f, "CLEAR ALL DATA?").gameObject.AddComponent<PermanentText>();
		Button<YesClearButton>("YesClearButton", clear, -1f, 0f, "YES");
		Button<NoClearButton>("NoClearButton", clear, 1f, 0f, "NO");

		GameObject name = menus[MenuMaster.MENU_NAME] = Menu("NameMenu", mmObj);
		Label("NameEntry", name, 0f, 3f, "").gameObject.AddComponent<NameEntry>();
		// 37 keys in rows of 7: key i sits at x = -2.4 + 0.8·(i mod 7), y = 1.8 - 0.75·(i div 7),
		// so 'I' (i = 8) lands at -1.6, 1.05 and '!' (i = 36) at -1.6, -1.95; each button is named
		// after its key.
		const string keys = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789!";
		for (int i = 0; i < keys.Length; i++)
			Button<LetterButton>(keys[i].ToString(), name, -2.4f + i % 7 * 0.8f, 1.8f - i / 7 * 0.75f, keys[i].ToString(), 0.2f);
		Button<EraseButton>("EraseButton", name, -1.5f, -3.5f, "ERASE");
		Button<EnterButton>("EnterButton", name, 1.5f, -3.5f, "ENTER");

		menus[MenuMaster.MENU_TUTORIAL] = Menu("TutorialMenu", mmObj);
		GameObject noConnection = menus[MenuMaster.MENU_NOCONNECTION] = Menu("NoConnectionMenu", mmObj);
		Label("NoConnectionText", noConnection, 0f, 2f, "NO CONNECTION").gameObject.AddComponent<PermanentText>();
		Button<NoConnectionRetryButton>("NoConnectionRetryButton", noConnection, -1f, 0f, "RETRY");
		Button<NoConnectionContinueButton>("NoConnectionContinueButton", noConnection, 1f, 0f, "CONTINUE");
		Label("TestConnectionText", menus[MenuMaster.MENU_TESTCONNECTION] = Menu("TestConnectionMenu", mmObj), 0f, 0f, "CONNECTING...").gameObject.AddComponent<PermanentText>();

		GameObject records = menus[MenuMaster.MENU_RECORDS] = Menu("RecordsMenu", mmObj);
		Image("RecordsPanel", records, 0f, 0.5f);
		// One script serves both buttons of a pair, told apart by direction: -1 for level down and
		// scroll up, +1 for level up and scroll down.
		Button<RecordsChangeLevelButton>("RecordsLevelDownButton", records, -2f, -2.5f, "<").direction = -1;
		Button<RecordsChangeLevelButton>("RecordsLevelUpButton", records, 2f, -2.5f, ">").direction = 1;
		Button<RecordsScrollButton>("RecordsScrollUpButton", records, -2f, -3.6f, "UP").direction = -1;
		Button<RecordsScrollButton>("RecordsScrollDownButton", records, 2f, -3.6f, "DOWN").direction = 1;
		Button<CloseRecordsButton>("CloseRecordsButton", records, 0f, -4.3f, "CLOSE");

		GameObject review = menus[MenuMaster.MENU_REVIEW] = Menu("ReviewMenu", mmObj);
		Label("ReviewText", review, 0f, 2f, "ENJOYING THE GAME?\nPLEASE REVIEW IT").gameObject.AddComponent<PermanentText>();
		Button<YesReviewButton>("YesReviewButton", review, -1f, 0f, "YES");
		Button<NoReviewButton>("NoReviewButton", review, 1f, 0f, "NO");

		GameObject google = menus[MenuMaster.MENU_GOOGLE] = Menu("GoogleMenu", mmObj);
		Image("GooglePlayControllerLogo", google, 0f, 2.5f).gameObject.AddComponent<GooglePlayControllerLogo>();
		Button<GoogleSignInButton>("GoogleSignInButton", google, 0f, 0.5f, "SIGN IN");
		Button<GoogleAchievementsButton>("GoogleAchievementsButton", google, 0f, -1f, "ACHIEVEMENTS");
		Button<BackToTitleMenuButton>("BackToTitleMenuButton", google, 0f, -3f, "BACK");
		Label("RemoveAdsText", menus[MenuMaster.MENU_REMOVEADS] = Menu("RemoveAdsMenu", mmObj), 0f, 0f, "PLEASE WAIT...").gameObject.AddComponent<PermanentText>();

		// MenuMaster is added only after every menu exists, and its fields are filled afterwards;
		// this works because Load wakes the scene's scripts only once the builder returns.
		MenuMaster mm = mmObj.AddComponent<MenuMaster>();
		mm.menuObjects = menus;
		mm.fader = Image("Fader", mmObj, 0f, 0f, 10f).gameObject;
		mm.fader.SetActive(false);
		GameObject intro = mm.titleIntroAnim = Obj("TitleIntroAnim", mmObj);
		intro.AddComponent<AudioSource>();
		TitleIntroAnim anim = intro.AddComponent<TitleIntroAnim>();
		anim.bgFill = Image("BgFill", intro, -5.5f, 0f, 10f).gameObject;
		anim.flash = Image("Flash", intro, 0f, 0f, 10f).gameObject;
		anim.flash.SetActive(false);
		// Made inactive while building, which sends no messages; Load wakes only scripts in an
		// active hierarchy, so TitleIntroAnim first wakes when the intro is set active.
		intro.SetActive(false);

		RecordsDisplay display = Obj("RecordsDisplay").AddComponent<RecordsDisplay>();
		// A template label for the records list, kept out of the scene by MakePrefab.
		display.BaseGUIText = Engine.MakePrefab(Label("GUIText", null, 0f, 0f, "").gameObject);
	}

	/// <summary>Scene 2, the gameplay, or with the tutorial, scene 3.</summary>
	static void Level(bool tutorial) {
		Camera();
		Managers();
		GameObject lmObj = Obj("LevelMaster");
		LevelMaster lm = lmObj.AddComponent<LevelMaster>();
		lm.sound = new[] { lmObj.AddComponent<AudioSource>(), lmObj.AddComponent<AudioSource>() };
		lm.levelText = Label("LevelText", lmObj, 0f, 1f, "LEVEL").gameObject;
		// A child one unit below LevelText, so it sits at world y 0; hiding LevelText on the next
		// line hides both.
		lm.levelNumText = Label("LevelNumText", lm.levelText, 0f, -1f, "").gameObject;
		lm.levelText.SetActive(false);
		GameObject cross = Image("PlayerCross", null, 0f, PlayerCross.YPOS, 0.4f).gameObject;
		cross.AddComponent<AudioSource>();
		cross.AddComponent<PlayerCross>();
		Image("ExHexW");
		Image("ExHexB");

		MapMaster map = Obj("MapMaster").AddComponent<MapMaster>();
		// The particle template has three AudioSources, four sound clips and four sprites, all
		// blank; MakePrefab keeps the scene from updating it.
		GameObject particle = Image("Particle", null, 0f, 0f, 0.3f).gameObject;
		Particle p = particle.AddComponent<Particle>();
		p.sounds = new[] { particle.AddComponent<AudioSource>(), particle.AddComponent<AudioSource>(), particle.AddComponent<AudioSource>() };
		p.soundClips = Clips("particle", 4, 0.25f);
		p.sprites = new[] { blank, blank, blank, blank };
		map.particlePrefab = Engine.MakePrefab(particle);
		GameObject phrase = Obj("PhraseHolder");
		phrase.AddComponent<AudioSource>();
		phrase.AddComponent<PhraseHolder>();
		map.phraseholderPrefab = Engine.MakePrefab(phrase);
		map.negatronStarPrefab = Engine.MakePrefab(Image("NegatronStar").gameObject);

		// Placed at y -9, below the area Host counts as on screen (|y| ≤ 5.1), so its buttons sit
		// at world y -11.5 and -8.5.
		GameObject pause = Obj("PauseMenu", null, 0f, -9f);
		pause.AddComponent<Menu>();
		Button<RetryButton>("RetryButton", pause, 0f, -2.5f, "RETRY", 0.4f);
		Button<BackToTitleButton>("BackToTitleButton", pause, 0f, 0.5f, "LEVEL\nSELECT", 0.15f);

		Image("PauseButton", null, 2.4f, 4.6f, 0.3f).gameObject.AddComponent<PauseButton>();
		// Scene 2 ends here with the FPS display; only scene 3 goes on to build the tutorial.
		if (!tutorial) {
			GameObject fps = Obj("FPSDisplay", null, 0f, -4.8f);
			fps.AddComponent<Text>();
			fps.AddComponent<HUDFPS>();
			return;
		}
		GameObject tutObj = Obj("TutorialMaster");
		tutObj.AddComponent<AudioSource>();
		TutorialMaster tut = tutObj.AddComponent<TutorialMaster>();
		tut.soundClips = Clips("tutorial", 2, 0.5f);
		tut.particlePrefab = map.particlePrefab;
		tut.horizGuideArrows = Obj("HorizGuideArrows", null, 0f, -4.1f);
		// Two arrows at local x -1 and +1 (2i - 1), both on their parent's line.
		for (int i = 0; i < 2; i++) Image("HorizGuideArrow", tut.horizGuideArrows, i * 2f - 1f, 0f, 0.3f).gameObject.AddComponent<HorizGuideArrow>();
		tut.rotatingGuideArrows = Obj("RotatingGuideArrows", null, 0f, -4.12f);
		for (int i = 0; i < 4; i++) Image("RotatingGuideArrow", tut.rotatingGuideArrows, 0f, 0f, 0.3f).gameObject.AddComponent<RotatingGuideArrow>().count = i;
		tut.touchHere = Label("TouchHere", null, 0f, -4.1f, "TOUCH HERE").gameObject;
		Image("ControlBox", null, 0f, -4f).gameObject.AddComponent<ControlBox>();
	}
}
