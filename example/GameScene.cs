// The game's scene, built in code as a loaded Unity scene would hold it, and the typed commands that play it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;
using DG.Tweening;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

/// <summary>
/// Builds every object of the game in code and then plays it through text commands. Build resets
/// the engine and the static caches. BuildAll then creates the sprite collections, the prefabs, the
/// managers, the cameras and the four menu states. Execute turns one command line into simulated
/// input followed by engine steps. The cameras, the swipe pad, the score text, the pause icon, the
/// medal and the version text are kept in fields so the commands and Status can reach them later.
/// </summary>
public class GameScene
{
	// name, width, height (world units for the world collection, pixels for the UI collection)
	static readonly (string name, float w, float h)[] WorldSprites = {
		("hero_start", 1.5f, 1.5f), ("hero_idle", 1.5f, 1.5f), ("hero_run1", 1.5f, 1.5f), ("hero_run2", 1.5f, 1.5f),
		("hero_drop", 1.5f, 1.5f), ("hero_land", 1.5f, 1.5f), ("hero_piece", 0.5f, 0.5f), ("enemy", 1.5f, 1.5f),
		("crate", 1.5f, 1.5f), ("crate_piece", 0.5f, 0.5f), ("crate_burst", 2f, 2f), ("meteor", 1f, 1f),
		("platform_8", 8f, 2f), ("platform_16", 16f, 2f), ("platform_20", 20f, 2f), ("platform_24", 24f, 2f),
		("symbol_box", 5f, 5f), ("symbol_dot", 0.4f, 0.4f), ("symbol_line", 1f / 64f, 0.1f), ("background", 20f, 20f),
	};

	/// <summary>
	/// UI sizes are in pixels against a UI camera with an orthographic size of 540, so the view is
	/// 1080 units tall and the 1920 by 1080 "fade" sprite covers a 16:9 screen exactly.
	/// </summary>
	static readonly (string name, float w, float h)[] UISprites = {
		("menu_top", 1920, 160), ("menu_bottom", 1920, 160), ("title", 900, 240), ("play", 320, 140), ("sound", 140, 140),
		("sound_off", 140, 140), ("exit_notice", 700, 90), ("swipe_box", 285, 285), ("swipe_dot", 40, 40), ("swipe_line", 20, 20),
		("FingerUp", 90, 120), ("FingerDown", 90, 120), ("round_button", 120, 120), ("home", 80, 80), ("pause", 80, 80),
		("fade", 1920, 1080), ("pause_bg", 700, 500), ("pause_title", 600, 140), ("resume", 300, 140), ("button", 260, 110),
		("gameover_panel", 800, 520), ("gameover_title", 700, 160), ("medal_gold", 200, 200), ("medal_silver", 200, 200),
		("medal_bronze", 200, 200), ("shine", 360, 360), ("medal_shine", 300, 300),
	};

	// name, fps, wrap mode, frames
	static readonly (string name, float fps, tk2dSpriteAnimationClip.WrapMode wrap, string[] frames)[] Clips = {
		("start", 10, tk2dSpriteAnimationClip.WrapMode.Once, new[] { "hero_start", "hero_start", "hero_start", "hero_start", "hero_start" }),
		("idle", 4, tk2dSpriteAnimationClip.WrapMode.Loop, new[] { "hero_idle" }),
		("run", 12, tk2dSpriteAnimationClip.WrapMode.Loop, new[] { "hero_run1", "hero_run2" }),
		("drop", 8, tk2dSpriteAnimationClip.WrapMode.Loop, new[] { "hero_drop" }),
		("land", 12, tk2dSpriteAnimationClip.WrapMode.Once, new[] { "hero_land", "hero_land", "hero_land" }),
		("burst", 12, tk2dSpriteAnimationClip.WrapMode.Once, new[] { "crate_burst", "crate_burst", "crate_burst", "crate_burst" }),
	};

	// name, seconds
	static readonly (string name, float seconds)[] Sounds = {
		("swipe_success", 0.3f), ("swipe_fail", 0.3f), ("crate_break", 0.5f),
	};

	// platform prefabs: name, width, symbol rules (offset x, offset y, min steps, max steps, easy)
	static readonly (string name, int width, (float x, float y, int min, int max, bool easy)[] rules)[] Platforms = {
		("Ground8", 8, null),
		("Ground16", 16, null),
		("SymbolGround16", 16, new[] { (0f, 7f, 1, 3, true) }),
		("DoubleGround20", 20, new[] { (-5f, 7f, 1, 3, true), (5f, 7f, 1, 3, true) }),
		("HardGround20", 20, new[] { (-5f, 7f, 1, 3, true), (5f, 7f, 2, 3, false) }),
	};

	// sequences: name, level (-1: start or bonus), end anchor, pieces (prefab, position from the start anchor)
	static readonly (string name, int level, float endX, float endY, (string prefab, float x, float y)[] pieces)[] Sequences = {
		("StartSequence", -1, 24, 0, new[] { ("StartPlatform", 12f, -1f), ("HeroSpawner", 4f, 5f) }),
		("BonusSequence", -1, 24, 0, new[] { ("BonusPlatform", 12f, -1f) }),
		("FlatRun", 0, 16, 0, new[] { ("Ground16", 8f, -1f), ("Trigger", 10f, 1.5f), ("Crates", 8f, 2.8f) }),
		("CrateRun", 0, 16, 0, new[] { ("SymbolGround16", 8f, -1f), ("Crates", 8f, 2.8f) }),
		("SymbolRun", 0, 20, 0, new[] { ("DoubleGround20", 10f, -1f), ("Crates", 10f, 2.8f) }),
		("StepDownRun", 0, 24, -2, new[] { ("Ground8", 4f, -1f), ("SymbolGround16", 16f, -3f) }),
		("EnemyRun", 1, 16, 0, new[] { ("Ground16", 8f, -1f), ("Enemy", 12f, 0.8f) }),
		("HardSymbolRun", 1, 20, 0, new[] { ("HardGround20", 10f, -1f), ("Crates", 10f, 2.8f), ("Enemy", 17f, 0.8f) }),
		("HardEnemyRun", 2, 20, 0, new[] { ("HardGround20", 10f, -1f), ("Enemy", 16f, 0.8f) }),
		("CrowdRun", 2, 16, 0, new[] { ("Ground16", 8f, -1f), ("Crates", 6f, 2.8f), ("Enemy", 13f, 0.8f) }),
	};

	// sprite, minimum score, shines; best first, as Medal.show takes the first one reached
	static readonly (string sprite, int min, bool shines)[] Medals = {
		("medal_gold", 5, true), ("medal_silver", 3, false), ("medal_bronze", 1, false),
	};

	// prefabs kept in the pool from the start; only those first used after the first frame
	static readonly (string prefab, int count)[] PoolEntries = {
		("Ground8", 2), ("Ground16", 3), ("Crates", 1), ("SwipeLine", 4), ("MeteorFX", 2), ("HeroPieces", 1),
	};

	/// <summary>
	/// Set by the quit command, or by Frames once Application.QuitRequested is true after a step.
	/// Once it is set, Frames takes no further steps and Program's read loop ends.
	/// </summary>
	public bool Quit { get; private set; }

	/// <summary>
	/// Root of the prefab templates, the sprite collections and the animation library. Obj creates
	/// it inactive and it is not in BuildAll's final activation list, so everything under it stays
	/// inactive.
	/// </summary>
	Transform mPrefabHolder;
	tk2dSpriteCollectionData mWorld;
	tk2dSpriteCollectionData mUI;
	/// <summary>
	/// Clips are stored in the order of the Clips table, so a clip id is its index there: 1 is
	/// "idle" and 5 is "burst".
	/// </summary>
	tk2dSpriteAnimation mAnimations;
	/// <summary>
	/// Maps each template to its name. Prefab fills it, and BuildStates adds SwipeLine directly.
	/// Prefab uses Dictionary.Add, so registering a name twice throws, and looking up a name not
	/// yet registered throws KeyNotFoundException; this is why the build order matters.
	/// </summary>
	Dictionary<string, GameObject> mPrefabs = new Dictionary<string, GameObject>();
	Dictionary<string, AudioClip> mSounds = new Dictionary<string, AudioClip>();
	/// <summary>
	/// Turns world positions of tappable objects into screen and viewport points, while mUICamera
	/// does the same for buttons and the swipe pad.
	/// </summary>
	Camera mMainCamera;
	Camera mUICamera;
	SwipeInput mSwipe;
	/// <summary>
	/// Status reports the score text, the version text, the pause icon sprite and the medal sprite
	/// straight from these components.
	/// </summary>
	tk2dTextMesh mScore;
	tk2dTextMesh mVersion;
	tk2dSprite mPauseIcon;
	Medal mMedal;

	public static GameScene Build()
	{
		Engine.Reset();
		// Cleared before BuildAll so that nothing built for this run starts from cached statics.
		ResetProcessStatics();
		GameScene scene = new GameScene();
		scene.BuildAll();
		return scene;
	}

	// A fresh program run starts without the game's static caches of the previous one.
	static void ResetProcessStatics()
	{
		SetStatic(typeof(GlobalStats), "sInstance", null);
		foreach (string field in new[] { "sData", "sBlowFish", "sStoreFileName", "sStoreFilePath" })
			SetStatic(typeof(SecuredPlayerPrefs), field, null);
		// Time scale and the pause flag go back to normal speed and unpaused as well.
		TimeManipulator.timeScale = 1f;
		TimeManipulator.paused = false;
	}

	static void SetStatic(Type type, string name, object value)
	{
		FieldInfo field = type.GetField(name, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
		// A name the type doesn't declare is skipped without error, so the name list may hold
		// fields that are absent.
		if (field != null)
			field.SetValue(null, value);
	}

	static void SetField(object target, string name, object value)
	{
		// Reaches public and non-public instance fields of the object's runtime type. BuildPrefabs
		// uses it for the enemy's mMoveRight.
		target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
	}

	// ---- building helpers ----

	// A root object is made inactive and activated at the end; a child sits under its (inactive) parent.
	static GameObject Obj(string name, Transform parent, float x = 0f, float y = 0f, bool active = true)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.parent = parent;
		// The position is set after parenting, so x and y are local to the parent: a child at (0,
		// 460) sits 460 above its parent's origin.
		go.transform.localPosition = new Vector3(x, y, 0f);
		// An object with no parent always starts inactive, so roots stay off while their
		// components are configured and are switched on together at the end of BuildAll. A child
		// is active unless active is false, but it still stays off while any parent is off. For
		// example, Obj("Root", mainMenu.transform, 0, 0, false) stays off even after MainMenu is
		// activated.
		go.SetActive(parent != null && active);
		return go;
	}

	static T Add<T>(GameObject go, Action<T> set = null) where T : Component
	{
		T c = go.AddComponent<T>();
		// The setup callback runs right after AddComponent, so callers configure fields in one
		// expression. With a null callback the component keeps its defaults.
		if (set != null)
			set(c);
		return c;
	}

	static T Sprite<T>(GameObject go, tk2dSpriteCollectionData collection, string sprite) where T : tk2dBaseSprite
	{
		T s = go.AddComponent<T>();
		// The collection is assigned before SetSprite because the sprite name is resolved within
		// that collection.
		s.Collection = collection;
		s.SetSprite(sprite);
		return s;
	}

	tk2dSprite WorldSprite(GameObject go, string sprite) { return Sprite<tk2dSprite>(go, mWorld, sprite); }
	tk2dSprite UISprite(GameObject go, string sprite) { return Sprite<tk2dSprite>(go, mUI, sprite); }

	tk2dSprite UISprite(string name, Transform parent, float x, float y, string sprite, bool active = true)
	{
		return UISprite(Obj(name, parent, x, y, active), sprite);
	}

	static tk2dTextMesh Text(string name, Transform parent, float x, float y, string text)
	{
		// Only the text is set; no font or collection is given here.
		tk2dTextMesh mesh = Obj(name, parent, x, y).AddComponent<tk2dTextMesh>();
		mesh.text = text;
		return mesh;
	}

	T Button<T>(string name, Transform parent, float x, float y, string sprite, bool active = true) where T : tk2dUIItem
	{
		GameObject go = Obj(name, parent, x, y, active);
		UISprite(go, sprite);
		// The button component goes on the same object as the sprite and is added after it.
		return go.AddComponent<T>();
	}

	ChangeStateButton StateButton(string name, Transform parent, float x, float y, string sprite, string state, bool active = true)
	{
		ChangeStateButton b = Button<ChangeStateButton>(name, parent, x, y, sprite, active);
		// The state string matches the name of a state object built in BuildStates, such as "Game"
		// or "MainMenu".
		b.mStateName = state;
		return b;
	}

	static ParticleSystem Particles(GameObject go, bool loop, float duration, float rate, float lifetime, int max)
	{
		// Reuses an existing ParticleSystem on the object, or adds one. World simulation space
		// keeps emitted particles from following the emitter's later movement.
		ParticleSystem ps = go.GetComponent<ParticleSystem>() ?? go.AddComponent<ParticleSystem>();
		ps.loop = loop;
		ps.duration = duration;
		ps.emissionRate = rate;
		ps.startLifetime = lifetime;
		ps.maxParticles = max;
		ps.simulationSpace = ParticleSystemSimulationSpace.World;
		return ps;
	}

	static tk2dSpriteCollectionData Collection(Transform parent, string name, float halfTargetHeight, (string name, float w, float h)[] sprites)
	{
		tk2dSpriteCollectionData data = Obj(name, parent).AddComponent<tk2dSpriteCollectionData>();
		data.halfTargetHeight = halfTargetHeight;
		// Definitions keep the table order, with only the name and size filled. Destructible
		// relies on a sprite id indexing this array.
		data.spriteDefinitions = Array.ConvertAll(sprites, s => new tk2dSpriteDefinition { name = s.name, size = new Vector2(s.w, s.h) });
		return data;
	}

	GameObject Prefab(string name)
	{
		// Templates hang under the inactive holder.
		GameObject go = Obj(name, mPrefabHolder);
		mPrefabs.Add(name, go);
		return go;
	}

	// ---- the scene ----

	void BuildAll()
	{
		// The order matters. Collections, clips and sounds come first because the prefabs use
		// them. The prefabs come before the managers that look them up. BuildStates comes before
		// the pool because it registers SwipeLine.
		mPrefabHolder = Obj("Prefabs", null).transform;
		mWorld = Collection(mPrefabHolder, "WorldSprites", 32f, WorldSprites);
		mUI = Collection(mPrefabHolder, "UISprites", 0.5f, UISprites);
		mAnimations = Obj("Animations", mPrefabHolder).AddComponent<tk2dSpriteAnimation>();
		// Each frame names a world sprite, resolved to its id in mWorld. "start" shows one sprite
		// in five frames, so at 10 fps it lasts 0.5 s; "land" is 3 frames at 12 fps, 0.25 s.
		mAnimations.clips = Array.ConvertAll(Clips, c => new tk2dSpriteAnimationClip {
			name = c.name, fps = c.fps, wrapMode = c.wrap,
			frames = Array.ConvertAll(c.frames, f => new tk2dSpriteAnimationFrame { spriteId = mWorld.GetSpriteIdByName(f) }) });
		foreach (var s in Sounds)
			mSounds[s.name] = AudioClip.Create(s.name, (int)(s.seconds * 44100), 1, 44100, false);

		BuildPrefabs();

		// Each root starts inactive (Obj with no parent) and is activated in the loop at the end.
		GameObject pool = Obj("ObjectPool", null);
		GameObject gameManager = Obj("GameManager", null);
		GameObject levelManager = Obj("LevelManager", null);
		GameObject symbolManager = Obj("SymbolManager", null);
		GameObject chartboost = Obj("ChartboostHandler", null);
		GameObject platformManager = Obj("PlatformManager", null);
		GameObject uiCamera = Obj("UI Camera", null);
		GameObject stateMachine = Obj("StateMachine", null);
		GameObject fps = Obj("FPS", null, -880f, 510f);
		GameObject screenshot = Obj("Screenshot", null);

		// main camera, under the platform manager so it moves back with the world
		GameObject cam = Obj("Main Camera", platformManager.transform);
		// x 12 is half the start sequence's 24-unit length, where StartPlatform is placed. An
		// orthographic size of 10 shows 20 units of height, the size of the background sprite.
		cam.transform.localPosition = new Vector3(12f, 2f, -10f);
		cam.tag = "MainCamera";
		mMainCamera = Add<Camera>(cam, c => { c.orthographic = true; c.orthographicSize = 10f; c.depth = 0f; });
		Add<Rigidbody2D>(cam, b => b.gravityScale = 0f);
		ChaseCamera chase = Add<ChaseCamera>(cam);
		GameObject parallax = Obj("Parallax", cam.transform);
		GameObject background = Obj("Background", parallax.transform);
		// The camera sits at world z −10, so a local z of 20 puts the background at world z 10,
		// behind world sprites at z 0.
		background.transform.localPosition = new Vector3(0f, 0f, 20f);
		WorldSprite(background, "background");
		Add<Parallax>(parallax, p => p.mScrollEffects = new[] {
			new Parallax.ScrollEffect { mSpriteTransform = background.transform, mGap = 10f, mSpeed = 0f, mSpeedRatio = -0.8f } });

		Add<GameManager>(gameManager, g => {
			g.mChaseCam = chase;
			g.mDifficultyIncrementThreshold = new[] { 50f, 10f };
			g.mBonusSequenceDistance = 35f;
		});
		// Keeps only sequences with level 0 or above, in table order: eight of the ten, FlatRun
		// through CrowdRun. StartSequence and BonusSequence (level −1) go to their own fields.
		Add<LevelManager>(levelManager, l => {
			l.mStartSequence = mPrefabs["StartSequence"];
			l.mBonusSequence = mPrefabs["BonusSequence"];
			List<GameObject> list = new List<GameObject>();
			foreach (var s in Sequences)
				if (s.level >= 0)
					list.Add(mPrefabs[s.name]);
			l.mLevelSequenceList = list.ToArray();
		});
		Add<SymbolManager>(symbolManager, s => s.mRandomSymbolPrefab = mPrefabs["Symbol"]);
		Add<ChartboostHandler>(chartboost);
		Add<PlatformManager>(platformManager, p => p.mResetPositionThreshold = 60f);

		uiCamera.transform.localPosition = new Vector3(0f, 0f, -10f);
		// Depth 1 draws after the main camera at depth 0. Size 540 gives the 1080-unit-tall layout
		// that the UI pixel positions use.
		mUICamera = Add<Camera>(uiCamera, c => { c.orthographic = true; c.orthographicSize = 540f; c.depth = 1f; });
		Add<tk2dUIManager>(uiCamera, m => m.UICamera = mUICamera);

		BuildStates(stateMachine);
		// Every pool prefab name must already be in mPrefabs, including SwipeLine from
		// BuildStates, or the lookup throws.
		Add<ObjectPool>(pool, p => {
			foreach (var e in PoolEntries)
				p.Entries.Add(new ObjectPool.ObjectPoolEntry { Prefab = mPrefabs[e.prefab], Count = e.count });
		});

		Add<tk2dTextMesh>(fps, t => t.text = "");
		Add<FPSCounter>(fps);
		Add<EditorScreenshot>(screenshot, s => s.mWidth = 600);

		// The prefab holder is not in this list, so the templates stay inactive.
		foreach (GameObject go in new[] { pool, gameManager, levelManager, symbolManager, chartboost, platformManager, uiCamera, stateMachine, fps, screenshot })
			go.SetActive(true);
	}

	void BuildPrefabs()
	{
		// symbol shown on platforms
		GameObject symbolLine = Prefab("SymbolLine");
		WorldSprite(symbolLine, "symbol_line").color = new Color(1f, 1f, 1f, 0.8f);
		GameObject symbol = Prefab("Symbol");
		GameObject box = Obj("Box", symbol.transform);
		tk2dSlicedSprite boxSprite = Sprite<tk2dSlicedSprite>(box, mWorld, "symbol_box");
		tk2dSprite dot = WorldSprite(Obj("Dot", box.transform), "symbol_dot");
		// mLine refers to the SymbolLine template, not to a child of the symbol.
		Add<RandomSymbol>(symbol, r => {
			r.mPadding = 45f; r.mGridSize = 80f; r.mBox = boxSprite; r.mDot = dot; r.mLine = symbolLine;
			r.mStartColor = Color.green; r.mEndColor = Color.red;
		});

		// hero and its pieces
		GameObject pieces = Prefab("HeroPieces");
		Add<ObjectPoolInstance>(pieces, o => { o.ReturnToPool = true; o.MinDuration = 3f; });
		for (int i = 0; i < 4; i++)
		{
			// (i % 2, i / 2) lays four pieces on a 2 by 2 grid 0.8 apart: piece 0 at (−0.4, −0.4),
			// 1 at (0.4, −0.4), 2 at (−0.4, 0.4) and 3 at (0.4, 0.4). The crate pieces below use
			// the same layout.
			GameObject piece = Obj("Piece" + i, pieces.transform, (i % 2) * 0.8f - 0.4f, (i / 2) * 0.8f - 0.4f);
			WorldSprite(piece, "hero_piece");
			Add<Rigidbody2D>(piece, b => b.gravityScale = 2f);
			Add<BoxCollider2D>(piece, c => c.size = new Vector2(0.4f, 0.4f));
		}

		GameObject hero = Prefab("Hero");
		Add<Rigidbody2D>(hero, b => b.gravityScale = 2f);
		Add<BoxCollider2D>(hero, c => c.size = new Vector2(1f, 1.5f));
		Add<Movable>(hero, m => { m.mType = Movable.Type.Foot; m.mDamper = new Vector2(1f, 0f); });
		Add<BehaviorMove>(hero, b => { b.mMaxSpeed = 6f; b.mAcceleration = 5f; b.mJerk = 10f; });
		Add<BehaviorRotate>(hero, r => r.mAirAngle = 30f);
		Add<BehaviorMortal>(hero, m => {
			// The hero's masks name Bike, the type the enemy gets. The enemy's collide mask names
			// Foot, the hero's type, and its attack mask is 0.
			m.mCollideFilterMask = Movable.Type.Bike; m.mAttackFilterMask = Movable.Type.Bike; m.mDeadPrefab = pieces;
		});
		Add<MovableAnimationController>(hero, a => {
			a.mStart = "start"; a.mIdle = "idle"; a.mRun = "run"; a.mDrop = "drop"; a.mLand = "land";
		});
		GameObject heroSprite = Obj("Sprite", hero.transform);
		WorldSprite(heroSprite, "hero_idle");
		// DefaultClipId 1 selects "idle", because clip ids follow the Clips table.
		Add<tk2dSpriteAnimator>(heroSprite, a => { a.Library = mAnimations; a.DefaultClipId = 1; });

		GameObject spawner = Prefab("HeroSpawner");
		Add<HeroSpawner>(spawner, s => s.mHeroPrefab = hero);

		// enemy: rides to the left, the hero's death
		GameObject enemy = Prefab("Enemy");
		Add<Rigidbody2D>(enemy, b => b.gravityScale = 2f);
		Add<BoxCollider2D>(enemy, c => c.size = new Vector2(1.2f, 1.2f));
		Add<Movable>(enemy, m => { m.mType = Movable.Type.Bike; m.mDamper = new Vector2(1f, 0f); });
		// mMoveRight is set by name through SetField, which reaches non-public fields.
		Add<BehaviorMove>(enemy, b => { b.mMaxSpeed = 2f; b.mAcceleration = 5f; b.mJerk = 10f; b.mSpriteFacesLeft = true; SetField(b, "mMoveRight", false); });
		Add<BehaviorMortal>(enemy, m => { m.mCollideFilterMask = Movable.Type.Foot; m.mAttackFilterMask = 0; });
		Add<PlatformObject>(enemy);
		WorldSprite(Obj("Sprite", enemy.transform), "enemy");

		// destructibles and their effects
		GameObject crateFX = Prefab("CrateFX");
		Add<ObjectPoolInstance>(crateFX, o => o.ReturnToPool = true);
		Particles(crateFX, false, 0.2f, 60f, 0.5f, 20);
		Add<AudioSource>(crateFX, a => { a.clip = mSounds["crate_break"]; a.playOnAwake = false; });
		GameObject burst = Obj("Burst", crateFX.transform);
		WorldSprite(burst, "crate_burst");
		// FindIndex gives 5, the position of "burst" in Clips, matching mAnimations' clip order.
		Add<tk2dSpriteAnimator>(burst, a => { a.Library = mAnimations; a.DefaultClipId = Array.FindIndex(Clips, c => c.name == "burst"); });
		for (int i = 0; i < 4; i++)
		{
			GameObject piece = Obj("Piece" + i, crateFX.transform, (i % 2) * 0.8f - 0.4f, (i / 2) * 0.8f - 0.4f);
			WorldSprite(piece, "crate_piece");
			Add<Rigidbody2D>(piece);
		}

		GameObject meteorFX = Prefab("MeteorFX");
		Add<ParticleOneShot>(meteorFX, p => { p.ReturnToPool = true; p.DeactivateSelf = true; });
		Particles(meteorFX, false, 0.2f, 60f, 0.5f, 20);

		GameObject crates = Prefab("Crates");
		Add<AutoSelfDestruct>(crates);
		Add<PlatformObject>(crates);
		for (int i = 0; i < 3; i++)
			Destructible(Obj("Crate" + i, crates.transform, i * 2.5f - 2.5f, 0f), "crate", crateFX, 400f);

		GameObject meteor = Prefab("Meteor");
		Add<AutoSelfDestruct>(meteor);
		Add<Rigidbody2D>(meteor, b => b.gravityScale = 0.5f);
		Destructible(meteor, "meteor", meteorFX, 0f);

		// platforms
		foreach (var p in Platforms)
		{
			GameObject go = Prefab(p.name);
			Add<PlatformObject>(go);
			// Ground builds the sprite name from the width, so each width needs a "platform_"
			// sprite. Widths 8, 16, 20 and 24 exist in WorldSprites.
			Ground(go, p.width);
			// Platforms with null rules get no SymbolSlots.
			if (p.rules != null)
				Add<SymbolSlots>(go, s => s.mSymbolRules = Rules(p.rules));
		}

		GameObject start = Prefab("StartPlatform");
		Add<StartGameTrigger>(start);
		// Two easy slots at x −5 and 5, 7 units up, ask for 1 to 2 steps. Regular platforms ask
		// for up to 3.
		start.GetComponent<SymbolSlots>().mSymbolRules = Rules(new[] { (-5f, 7f, 1, 2, true), (5f, 7f, 1, 2, true) });
		Ground(start, 24);

		GameObject bonus = Prefab("BonusPlatform");
		Add<PlatformObject>(bonus);
		Ground(bonus, 24);
		Add<SpawnBox>(Obj("SpawnBox", bonus.transform), s => {
			// Rect takes x, y, width and height, so the spawn area spans x −4 to 12 and y 16 to
			// 18, with one meteor per second.
			s.mSpawnPrefab = meteor; s.mSpawnInterval = 1f; s.mRect = new Rect(-4f, 16f, 16f, 2f);
			s.mMinVelocity = new Vector2(-2f, -2f); s.mMaxVelocity = new Vector2(1f, -6f);
			s.mMinAngleVelocity = -90f; s.mMaxAngleVelocity = 90f; s.mMinScale = 0.8f; s.mMaxScale = 1.2f;
		});

		GameObject trigger = Prefab("Trigger");
		Add<BoxCollider2D>(trigger, c => { c.size = new Vector2(1f, 4f); c.isTrigger = true; });
		Add<GenericMsgTrigger>(trigger, g => g.mMessageName = "invokeActionInterrupt");

		// level sequences
		foreach (var s in Sequences)
		{
			// Sequences are built last because their pieces look up prefabs made above, including
			// HeroSpawner and StartPlatform.
			Add<LevelSequence>(Prefab(s.name), l => {
				l.mLevel = s.level;
				l.mStartAnchor = Vector2.zero;
				// The end anchor is measured from the start anchor at zero. StepDownRun ends at
				// (24, −2). Its Ground8 at x 4 covers 0 to 8 at y −1, and its SymbolGround16 at x
				// 16 covers 8 to 24 at y −3. That is two units lower, matching the end anchor's y.
				l.mEndAnchor = new Vector2(s.endX, s.endY);
				foreach (var piece in s.pieces)
					l.mPrefabList.Add(new LevelSequence.PrefabSpawn {
						mPrefab = mPrefabs[piece.prefab], mPosition = new Vector3(piece.x, piece.y, 0f),
						mRotation = Quaternion.identity, mScale = Vector3.one });
			});
		}
	}

	void Ground(GameObject go, int width)
	{
		// The collider matches the platform sprite: width by 2 units.
		Add<BoxCollider2D>(go, c => c.size = new Vector2(width, 2f));
		WorldSprite(go, "platform_" + width);
	}

	static SymbolRule[] Rules((float x, float y, int min, int max, bool easy)[] rules)
	{
		return Array.ConvertAll(rules, r => new SymbolRule { mVisualOffset = new Vector2(r.x, r.y), mMinStep = r.min, mMaxStep = r.max, mEasy = r.easy });
	}

	void Destructible(GameObject go, string sprite, GameObject fx, float explodeForce)
	{
		WorldSprite(go, sprite);
		// The collider size is copied from the sprite's definition: 1.5 by 1.5 for crates, 1 by 1
		// for meteors.
		Add<BoxCollider2D>(go, c => c.size = mWorld.spriteDefinitions[mWorld.GetSpriteIdByName(sprite)].size);
		// Sparks loop at 8 per second, unlike the one-shot destruction effects.
		Particles(Obj("Sparks", go.transform), true, 1f, 8f, 0.5f, 10);
		// The Touch child holds the UI item that the tap command presses through Tappable.uiItem.
		tk2dUIItem touch = Add<tk2dUIItem>(Obj("Touch", go.transform));
		Add<Tappable>(go, t => {
			t.uiItem = touch;
			t.mExplodeForce = explodeForce;
			t.mDestroyedFX = new[] { new FXPoint { mFXPrefab = fx, mVisualOffset = Vector2.zero } };
		});
	}

	/// <summary>
	/// Builds four state objects under StateMachine: MainMenu, Game, Pause and GameOver. Their
	/// visible parts start inactive, and the machine starts on the main menu.
	/// </summary>
	void BuildStates(GameObject stateMachine)
	{
		Transform root = stateMachine.transform;
		Add<DPIScaling>(stateMachine);

		// main menu
		GameObject mainMenu = Obj("MainMenu", root);
		GameObject menuRoot = Obj("Root", mainMenu.transform, 0f, 0f, false);
		tk2dSprite top = UISprite("Top", menuRoot.transform, 0f, 460f, "menu_top");
		tk2dSprite bottom = UISprite("Bottom", menuRoot.transform, 0f, -460f, "menu_bottom");
		// 700 is above the view's top edge at 540, so the title starts out of sight.
		GameObject titleBase = Obj("TitleBase", menuRoot.transform, 0f, 700f);
		tk2dSprite title = UISprite("Title", titleBase.transform, 0f, 0f, "title");
		GameObject buttons = Obj("Buttons", menuRoot.transform);
		StateButton("Play", buttons.transform, -120f, 0f, "play", "Game");
		tk2dUIItem sound = Button<tk2dUIItem>("Sound", buttons.transform, 160f, 0f, "sound");
		GameObject soundOff = Obj("Off", sound.transform);
		UISprite(soundOff, "sound_off");
		// The toggler sits on the Off overlay of the sound button.
		Add<SoundFXStateToggler>(soundOff);
		// Starts empty; Status reports whatever text it holds later.
		mVersion = Text("Version", menuRoot.transform, 760f, -510f, "");
		GameObject credits = Obj("Credits", mainMenu.transform, 0f, -420f, false);
		Text("Code", credits.transform, 0f, 0f, "Code: the Space Duck team");
		Text("Art", credits.transform, 0f, 0f, "Art: the Space Duck team");
		GameObject exitNotice = Obj("ExitNotice", mainMenu.transform, 0f, -470f, false);
		UISprite(exitNotice, "exit_notice");
		Text("Label", exitNotice.transform, 0f, 0f, "Press back again to quit");
		MainMenu menu = Add<MainMenu>(mainMenu, m => {
			m.mMenuRoot = menuRoot; m.mMenuTop = top; m.mMenuBottom = bottom; m.mMenuTitle = title;
			m.mButtonAnchor = buttons.transform; m.mCredits = credits.transform; m.mVersion = mVersion; m.mExitNotice = exitNotice.transform;
			// The bars start at 700 and −700, outside the ±540 view, and rest at 460 and −460 as
			// placed above.
			m.mDuration = 0.5f; m.mMenuTopStart = 700f; m.mMenuCenterLine = 0f; m.mMenuBottomStart = -700f;
			m.mEaseInMode = Ease.OutBack; m.mEaseOutMode = Ease.InBack;
		});

		// game: swipe pad, pause button, score
		GameObject game = Obj("Game", root);
		// The pad root sits at (760, −540), on the bottom edge toward the right of a 1920-wide
		// layout, and stays inactive until shown.
		GameObject swipeRoot = Obj("SwipeInput", game.transform, 760f, -540f, false);
		GameObject swipe = Obj("Swipe", swipeRoot.transform);
		tk2dUIItem swipeItem = Add<tk2dUIItem>(swipe);
		Add<BoxCollider2D>(swipe);
		tk2dSprite padBox = UISprite("Box", swipe.transform, 0f, 0f, "swipe_box");
		tk2dSprite padDot = UISprite("Dot", padBox.transform, 0f, 0f, "swipe_dot");
		GameObject line = Obj("SwipeLine", swipe.transform);
		// SwipeLine lives under the pad but is also registered as a template, and the pool keeps
		// four of it.
		mPrefabs.Add(line.name, line);
		Sprite<tk2dSlicedSprite>(Obj("Sprite", line.transform, -10f, 0f), mUI, "swipe_line").dimensions = new Vector2(20f, 20f);
		mSwipe = Add<SwipeInput>(swipe, s => {
			s.uiItem = swipeItem; s.mBox = padBox; s.mDot = padDot; s.mLine = line;
			s.mSuccessSoundFX = mSounds["swipe_success"]; s.mFailSoundFX = mSounds["swipe_fail"];
			s.mSuccessColor = Color.green; s.mFailColor = Color.red;
		});
		// Places the tutorial half a pad height above the pad root, (3 cells × grid size +
		// padding) / 2. It uses whatever mGridSize and mPadding SwipeInput holds, since they
		// aren't assigned here.
		GameObject tutorial = Obj("Tutorial", swipeRoot.transform, 0f, (mSwipe.mGridSize * 3f + mSwipe.mPadding) * 0.5f);
		GameObject finger = Obj("Finger", tutorial.transform, 0f, 0f, false);
		UISprite(finger, "FingerUp");
		Add<SwipeTutorial>(tutorial, t => { t.mIdleThreshold = 3f; t.mFinger = finger.transform; t.mSwipeInput = mSwipe; });
		PauseButtonHandler pauseButton = Button<PauseButtonHandler>("PauseButton", game.transform, -860f, 440f, "round_button", false);
		mPauseIcon = UISprite("Icon", pauseButton.transform, 0f, 0f, "home");
		// The icon starts as "home"; Status reports its current sprite name.
		pauseButton.mIcon = mPauseIcon;
		mScore = Text("Score", game.transform, 0f, 460f, "0");
		mScore.gameObject.SetActive(false);
		Add<ScoreCounter>(mScore.gameObject);
		Add<Game>(game, g => {
			g.mSwipeInput = swipeRoot.transform; g.mPauseButton = pauseButton.transform; g.mScore = mScore.transform;
			g.mDuration = 0.4f; g.mSwipeInputStart = -500f; g.mPauseStart = 200f; g.mScoreStart = 200f;
			g.mEaseInMode = Ease.OutQuad; g.mEaseOutMode = Ease.InQuad;
		});

		// pause
		GameObject pause = Obj("Pause", root);
		GameObject pauseRoot = Obj("Root", pause.transform, 0f, 0f, false);
		tk2dSprite pauseFade = UISprite("Fade", pauseRoot.transform, 0f, 0f, "fade");
		// Black at 0.6 alpha dims the game behind the menu.
		pauseFade.color = new Color(0f, 0f, 0f, 0.6f);
		tk2dSprite pauseBg = UISprite("Background", pauseRoot.transform, 0f, 0f, "pause_bg");
		tk2dSprite pauseTitle = UISprite("Title", pauseRoot.transform, 0f, 330f, "pause_title");
		GameObject pauseButtons = Obj("Buttons", pauseRoot.transform, 0f, -360f);
		StateButton("Home", pauseButtons.transform, -160f, 0f, "button", "MainMenu");
		Button<RestartButton>("Restart", pauseButtons.transform, 160f, 0f, "button");
		// Resume is a direct child of Pause, outside pauseRoot, and starts inactive. It switches
		// back to "Game".
		ChangeStateButton resume = StateButton("Resume", pause.transform, 0f, 0f, "resume", "Game", false);
		Add<PauseMenu>(pause, p => {
			p.mRoot = pauseRoot.transform; p.mBackground = pauseBg.transform; p.mTitle = pauseTitle.transform;
			p.mPlayButton = resume.transform; p.mButtonAnchor = pauseButtons.transform; p.mFadeBg = pauseFade;
			p.mDuration = 0.4f; p.mTopSlideInStart = 300f; p.mBottomSlideInStart = -300f;
			p.mEaseInMode = Ease.OutBack; p.mEaseOutMode = Ease.InBack;
		});

		// game over
		GameObject gameOver = Obj("GameOver", root);
		GameObject overRoot = Obj("Root", gameOver.transform, 0f, 0f, false);
		tk2dSprite overFade = UISprite("Fade", overRoot.transform, 0f, 0f, "fade");
		overFade.color = new Color(0f, 0f, 0f, 0.6f);
		tk2dSprite shine = UISprite("Shine", overRoot.transform, -200f, 20f, "shine");
		tk2dSprite panel = UISprite("Panel", overRoot.transform, 0f, 0f, "gameover_panel");
		tk2dTextMesh scoreValue = Text("ScoreValue", panel.transform, 180f, 80f, "0");
		tk2dTextMesh bestValue = Text("BestValue", panel.transform, 180f, -80f, "0");
		GameObject medal = Obj("Medal", panel.transform, -200f, 20f);
		// Starts on the last medal sprite in the table, bronze.
		UISprite(medal, Medals[Medals.Length - 1].sprite);
		for (int i = 0; i < 2; i++)
			UISprite("Shine" + i, medal.transform, 0f, 0f, "medal_shine");
		// Keeps the table order, best first. Under the first-reached rule in the table's comment,
		// a score of 4 misses gold at 5 and takes silver at 3, and a score of 0 reaches none.
		mMedal = Add<Medal>(medal, m => m.mMedalScores = Array.ConvertAll(Medals, s => new MedalScore { mSpriteName = s.sprite, mMinScore = s.min, mShowShines = s.shines }));
		tk2dSprite overTitle = UISprite("Title", overRoot.transform, 0f, 380f, "gameover_title");
		GameObject overButtons = Obj("Buttons", overRoot.transform, 0f, -380f);
		StateButton("Retry", overButtons.transform, -160f, 0f, "button", "Game");
		StateButton("Home", overButtons.transform, 160f, 0f, "button", "MainMenu");
		Add<GameOverMenu>(gameOver, g => {
			g.mRoot = overRoot.transform; g.mPanel = panel.transform; g.mTitle = overTitle.transform; g.mButtonAnchor = overButtons.transform;
			g.mFadeBg = overFade; g.mScoreValue = scoreValue; g.mBestValue = bestValue; g.mMedal = mMedal; g.mShine = shine.transform;
			g.mDuration = 0.5f; g.mTopSlideInStart = 300f; g.mBottomSlideInStart = -300f;
			g.mEaseInMode = Ease.OutBack; g.mEaseOutMode = Ease.InBack;
		});

		// The main menu is the active state at the start.
		Add<StateMachine>(stateMachine, s => s.mActiveState = menu);
	}

	// ---- the commands ----

	public string Execute(string line)
	{
		// A null line counts as empty. Null separators split on any whitespace and drop empty
		// entries, so "  click   Play " gives two words. Lines starting with # are ignored.
		string[] words = (line ?? "").Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith("#"))
			return "";
		string arg = words.Length > 1 ? words[1] : "";
		switch (words[0])
		{
			case "wait":
				float seconds;
				// Invariant culture reads "0.5" the same in any locale, and negative values are
				// refused.
				if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) || seconds < 0f)
					return "wait needs a number of seconds";
				// Steps run at 60 per second: "wait 0.5" runs 30 steps, while "wait 0.005" rounds
				// 0.3 down to 0 and runs none.
				Frames(Mathf.RoundToInt(seconds * 60f));
				return "";
			case "click":
				return Click(arg);
			case "swipe":
				return Swipe(words);
			case "tap":
				return Tap();
			case "key":
				KeyCode key;
				// Enum.TryParse also accepts numbers, so the int check refuses "key 32". Names
				// match case-insensitively, as in "key escape".
				if (!Enum.TryParse(arg, true, out key) || int.TryParse(arg, out _))
					return "unknown key: " + arg;
				Input.PressKey(key);
				Frames(1);
				return "";
			case "focus":
				if (arg != "off" && arg != "on")
					return "focus takes off or on";
				// "off" sends a pause of true, and "on" sends false.
				Engine.SendApplicationPause(arg == "off");
				Frames(1);
				return "";
			case "status":
				return Status();
			case "quit":
				// Takes no step; Program's loop ends at its next check.
				Quit = true;
				return "";
			default:
				return "unknown command: " + words[0];
		}
	}

	void Frames(int count)
	{
		// Stops after count steps, or as soon as Quit is set partway through.
		for (int i = 0; i < count && !Quit; i++)
		{
			Engine.Step();
			if (Application.QuitRequested)
				Quit = true;
		}
	}

	string Click(string name)
	{
		// GameObject.Find only finds active objects, so a hidden button gives the error. An empty
		// name skips the search.
		GameObject go = name.Length > 0 ? GameObject.Find(name) : null;
		tk2dUIItem item = go != null ? go.GetComponent<tk2dUIItem>() : null;
		if (item == null)
			return "no button on screen named " + name;
		// Presses at the item's screen point, found through the UI camera, then releases at once.
		// One step follows so the click is handled.
		item.SimulateDown(mUICamera.WorldToScreenPoint(go.transform.position));
		item.SimulateUp();
		Frames(1);
		return "";
	}

	string Swipe(string[] words)
	{
		if (words.Length < 2)
			return "swipe needs cells 0..8";
		List<Vector2> points = new List<Vector2>();
		for (int i = 1; i < words.Length; i++)
		{
			int cell;
			Vector2 local;
			// "off" gives the local point (grid / 2, grid / 2) instead of a cell's dot.
			if (words[i] == "off")
				local = new Vector2(mSwipe.mGridSize * 0.5f, mSwipe.mGridSize * 0.5f);
			else if (int.TryParse(words[i], out cell) && cell >= 0 && cell < 9)
				local = mSwipe.getGridDot(new Point(cell % 3, cell / 3));
			else
				return "not a cell: " + words[i];
			// The pad-local point goes to world space by the pad's transform, then to screen space
			// through the UI camera.
			points.Add(mUICamera.WorldToScreenPoint(mSwipe.transform.TransformPoint(local)));
		}
		// Checked after parsing, so a bad cell is reported first.
		if (!mSwipe.gameObject.activeInHierarchy)
			return "the swipe pad is not on screen";
		// "swipe 0 4 8" presses at 0, moves to 4 and then 8 with one step each, and releases. Two
		// more steps follow, five steps in all.
		mSwipe.uiItem.SimulateDown(points[0]);
		Frames(1);
		for (int i = 1; i < points.Count; i++)
		{
			mSwipe.uiItem.SimulateMove(points[i]);
			Frames(1);
		}
		mSwipe.uiItem.SimulateUp();
		Frames(2);
		return "";
	}

	string Tap()
	{
		// Presses only the first on-screen Tappable that FindObjectsOfType returns, one per
		// command.
		foreach (Tappable t in Object.FindObjectsOfType<Tappable>())
		{
			if (!OnScreen(t))
				continue;
			t.uiItem.SimulateDown(mMainCamera.WorldToScreenPoint(t.transform.position));
			t.uiItem.SimulateUp();
			Frames(1);
			return "";
		}
		return "nothing to tap on screen";
	}

	bool OnScreen(Tappable t)
	{
		// All conditions must hold: a renderer exists and is enabled, the UI item exists and is
		// active in the hierarchy, and the position is in view.
		return t.renderer != null && t.renderer.enabled && t.uiItem != null && t.uiItem.gameObject.activeInHierarchy && InView(t.transform.position);
	}

	bool InView(Vector3 position)
	{
		Vector3 v = mMainCamera.WorldToViewportPoint(position);
		// Only x and y are checked against 0 to 1 inclusive, so depth doesn't matter.
		return v.x >= 0f && v.x <= 1f && v.y >= 0f && v.y <= 1f;
	}

	/// <summary>
	/// Two decimals with a dot: 3.14159 gives "3.14" and −0.5 gives "-0.50".
	/// </summary>
	static string F(float v) { return v.ToString("0.00", CultureInfo.InvariantCulture); }

	/// <summary>
	/// Returns one line of space-separated key=value pairs in a fixed order.
	/// </summary>
	string Status()
	{
		StringBuilder sb = new StringBuilder();
		StateMachine machine = StateMachine.instance;
		GameManager gm = GameManager.instance;
		GlobalStats stats = GlobalStats.instance;
		sb.Append("state=").Append(machine != null && machine.mActiveState != null ? machine.mActiveState.name : "none");
		sb.Append(" score=").Append(mScore.text);
		sb.Append(" best=").Append(stats.bestScore).Append(" played=").Append(stats.gamePlayedCount);
		sb.Append(" sound=").Append(stats.soundFXEnabled ? "on" : "off");
		sb.Append(" icon=").Append(mPauseIcon.CurrentSprite != null ? mPauseIcon.CurrentSprite.name : "none");
		tk2dSprite medal = mMedal.GetComponent<tk2dSprite>();
		// The medal is reported only while its object is active in the hierarchy.
		sb.Append(" medal=").Append(mMedal.gameObject.activeInHierarchy && medal.CurrentSprite != null ? medal.CurrentSprite.name : "none");
		sb.Append(" version=").Append(mVersion.text);
		sb.Append(" level=").Append(gm.CurrentLevel);
		sb.Append(" distance=").Append(F(gm.DistanceTraveled));
		Movable hero = gm.mHero;
		// Hero fields are filled only while the hero is active. Otherwise fixed placeholders keep
		// the same keys.
		if (hero != null && hero.gameObject.activeInHierarchy)
		{
			Vector3 p = hero.transform.position;
			Vector2 v = hero.GetComponent<Rigidbody2D>().velocity;
			tk2dSpriteAnimator animator = hero.GetComponentInChildren<tk2dSpriteAnimator>();
			sb.Append(" hero=").Append(F(p.x)).Append(',').Append(F(p.y));
			sb.Append(" velocity=").Append(F(v.x)).Append(',').Append(F(v.y));
			sb.Append(" grounded=").Append(hero.IsGrounded ? "true" : "false");
			sb.Append(" clip=").Append(animator != null && animator.CurrentClip != null ? animator.CurrentClip.name : "none");
		}
		else
		{
			sb.Append(" hero=none velocity=none grounded=false clip=none");
		}
		List<RandomSymbol> symbols = new List<RandomSymbol>();
		foreach (RandomSymbol s in Object.FindObjectsOfType<RandomSymbol>())
			if (s.mEvtSymbolMatched != null && InView(s.transform.position))
				symbols.Add(s);
		// Sorted left to right by world x.
		symbols.Sort((a, b) => a.transform.position.x.CompareTo(b.transform.position.x));
		List<string> cells = new List<string>();
		foreach (RandomSymbol s in symbols)
			cells.Add(string.Join("-", s._Sequence.ConvertAll(pt => (pt.y * 3 + pt.x).ToString())));
		sb.Append(" symbols=").Append(cells.Count > 0 ? string.Join(";", cells) : "none");
		int destructibles = 0;
		foreach (Tappable t in Object.FindObjectsOfType<Tappable>())
			if (OnScreen(t))
				destructibles++;
		sb.Append(" destructibles=").Append(destructibles);
		return sb.ToString();
	}
}
