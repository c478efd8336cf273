// Stands in for the game's scenes and Resources prefabs: the objects each level holds that the code looks up,
// with their inspector values, and the asset templates whose values the code reads (art stays blank).
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Scenes
{
	/// <summary>
	/// Each level index gets its builder (0 boots, 1 is the garage, 2 to 4 share Run), and the
	/// asset templates are registered at once, so they exist before any level is built.
	/// </summary>
	public static void Register()
	{
		UnityHost.RegisterLevel(0, Boot);
		UnityHost.RegisterLevel(1, Garage);
		for (int level = 2; level <= 4; level++)
			UnityHost.RegisterLevel(level, Run);
		RegisterAssets();
	}

	/// <summary>
	/// A null parent leaves the object at the scene root.
	/// </summary>
	static GameObject Obj(string name, Transform parent)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.parent = parent;
		return go;
	}

	// Prefab parts shown and hidden with their owner (a button's or price tag's labels).
	static void Under(Component owner, params Component[] parts)
	{
		foreach (Component c in parts)
			c.transform.parent = owner.transform;
	}

	// A part of a prefab: outside the scene until the prefab is instantiated.
	static T Part<T>(string name, Transform parent) where T : Component
	{
		GameObject go = UnityHost.NewPrefab(name);
		go.transform.parent = parent;
		return go.AddComponent<T>();
	}

	/// <summary>
	/// The Camera component goes on before the given scripts so their Awake can already find it, as
	/// CameraLogic's does.
	/// </summary>
	static GameObject Camera(params Type[] scripts)
	{
		GameObject cam = new GameObject("Main Camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		foreach (Type t in scripts)
			cam.AddComponent(t);
		return cam;
	}

	// Level 0: the "CGame" object (it keeps itself across levels) with the game's managers, the menus and popups under it.
	static void Boot()
	{
		GameObject cg = new GameObject("CGame");
		// Kept inactive while its components are added and filled in, so their Awake does not run
		// on empty lists; activation at the end wakes them all.
		cg.SetActive(false);
		Localization loc = cg.AddComponent<Localization>();
		loc.defaultLanguageId = Language.eLanguage.English;
		loc.languages = new List<Language> { Words(Language.eLanguage.English) };
		for (Language.eLanguage id = Language.eLanguage.French; id < Language.eLanguage.MAX; id++)
			loc.languages.Add(new Language { language = id });	// the scene holds every language; words missing fall back to English
		cg.AddComponent<RoadControll>();
		cg.AddComponent<SoundManager>();
		cg.AddComponent<Storage>();
		cg.AddComponent<UController>();
		cg.AddComponent<ParticleManager>();
		cg.AddComponent<LocalNotification>();
		MenuLayer menus = Obj("MenuLayer", cg.transform).AddComponent<MenuLayer>();
		menus.p_startGameModeGUI_p.btn_garage.gameObject.AddComponent<ZButton>();
		menus.p_resultsGUI_p.btn_garage.gameObject.AddComponent<ZButton>();
		menus.p_resultsGUI_p._onename.Add("Zed");	// the results' rival names, set in the prefab's inspector
		menus.p_resultsGUI_p._twoname.Add("Rex");
		menus.p_resultsGUI_p._threename.Add("Kat");
		HUD hud = menus.p_HUD_p;	// the revive offer's parts sit under its panel
		// Parenting these to the revive panel makes them show and hide together with it.
		foreach (Component c in new Component[] { hud.btn_revive_refuel, hud.btn_revive_repair, hud.pb_revive_refuel, hud.pb_revive_repair, hud.lbl_revive_refuel_value, hud.lbl_revive_repair_value })
			c.transform.parent = hud.go_revive_comps.transform;
		PopupLayer popups = Obj("PopupLayer", cg.transform).AddComponent<PopupLayer>();
		Object.DestroyImmediate(popups.check18GUI.gameObject);
		popups.check18GUI = null;	// the open 18+ popup's slot: None in the inspector
		WeaponInfoGUI wi = popups.p_WeaponPopupGUI_p.p_WeaponInfoGUI;
		Under(wi.btn_buy_weapon, wi.lbl_buy_now_title, wi.lbl_buy_now_price);
		Under(wi.btn_ammo_buy, wi.lbl_upgrade_title, wi.lbl_upgrade_ammo_price);
		Under(wi.btn_lock, wi.lbl_lock, wi.lbl_lock_shadow);
		Under(popups.p_EnergieBuyGUI_p.btn_free, popups.p_EnergieBuyGUI_p.lbl_free);
		Under(popups.p_EnergieBuyGUI_p.btn_buy_coin, popups.p_EnergieBuyGUI_p.lbl_coin_value);
		RemindPopupGUI remind = popups.p_RemindPopupGUI_p;
		Under(remind.btn_upgrade, remind.lbl_upgrade_title);
		// CGame goes on after every manager and both layers are already on the object.
		cg.AddComponent<CGame>();
		cg.SetActive(true);
	}

	// The English words, shipped as Data/English.txt (KEY=text lines).
	static Language Words(Language.eLanguage id)
	{
		Language lang = new Language { language = id };
		// The path is Data/<language id>.txt beside the program; ReadAllLines throws if that file
		// is missing.
		string file = Path.Combine(AppContext.BaseDirectory, "Data", id + ".txt");
		foreach (string line in File.ReadAllLines(file))
		{
			int eq = line.IndexOf('=');
			// Lines without '=', with '=' first, or starting with '#' are skipped; the key ends at
			// the first '=', so "TITLE=A=B" gives key TITLE and text "A=B".
			if (eq > 0 && !line.StartsWith("#"))
				lang.dictionary.Add(new Language.Word(line.Substring(0, eq), line.Substring(eq + 1), false));
		}
		return lang;
	}

	// Level 1: the garage, its 3D scene showing the selected car, the menu's turning camera and the menu zombies around it.
	static void Garage()
	{
		Camera(typeof(GarageCamera));
		GameObject menuCam = Obj("MainMenuCamera", null);
		menuCam.transform.position = new Vector3(0, 3, -10);
		menuCam.AddComponent<MainMenuCamera>();
		GameObject scene = Obj("3DScene", null);
		scene.AddComponent<GarageScene>().zombies = new GameObject[0];
		for (int i = 0; i < 3; i++)
		{
			GameObject z = Obj("MenuZombie" + i, scene.transform);
			// Each zombie is inactive while its clip and texture are set, then activated with both
			// in place.
			z.SetActive(false);
			Animation anim = z.AddComponent<Animation>();
			anim.clip = Resources.Load<AnimationClip>("zombie_attack");
			MenuZombie mz = z.AddComponent<MenuZombie>();
			mz.textures.Add(Resources.Load<Texture2D>("zombie_skin"));
			z.SetActive(true);
		}
	}

	// Levels 2-4 (city, desert, winter): the game logic, the road and road-object generators, the particles, the camera.
	static void Run()
	{
		GameObject cam = Camera(typeof(CameraLogic));
		GameObject dirt = Obj("FakeLensDirt", cam.transform);	// hidden until FakeLensDirt.Start finds the quality high
		dirt.AddComponent<MeshRenderer>().enabled = false;
		dirt.AddComponent<FakeLensDirt>();
		if (Application.loadedLevel == (int)Game.eLevel.CITY)	// the code names no level for the rain: the city, the one wet map
			Obj("Rain", null).AddComponent<Rain>();
		GameObject gl = Obj("Gamelogic", null);
		// Gamelogic, the road generator, the road object generator and the particle manager are
		// each kept inactive until their inspector fields are set, then activated.
		gl.SetActive(false);
		GameObject start = UnityHost.NewPrefab("StartGameScene");
		start.AddComponent<StartGameScene>();
		gl.AddComponent<Gamelogic>().StartGameScenePrefab = start;
		gl.SetActive(true);

		GameObject rg = Obj("RoadGenerator", null);
		rg.SetActive(false);
		RoadGenerator roads = rg.AddComponent<RoadGenerator>();
		roads.roadTypePaths = RoadPaths.ToArray();
		rg.SetActive(true);

		GameObject rog = Obj("RoadObjectGenerator", null);
		rog.SetActive(false);
		RoadObjectGenerator gen = rog.AddComponent<RoadObjectGenerator>();
		// The patterns become children of the generator's own globalPatternsParent.
		Patterns(gen.globalPatternsParent);
		gen.objectPoolItems = new List<RoadObjectGenerator.ObjectPoolItem>();
		foreach (RoadObject.eType t in RoadObjectTypes)
			gen.objectPoolItems.Add(new RoadObjectGenerator.ObjectPoolItem { type = t, startCount = 4, paths = new List<string> { "RoadObjects/" + t } });
		rog.SetActive(true);

		GameObject pm = Obj("ParticleManager", null);
		pm.SetActive(false);
		ParticleManager particles = pm.AddComponent<ParticleManager>();
		for (int i = 0; i < (int)ParticleManager.eParticleType.Max; i++)
			particles.particles.Add(new ParticleItem { particleHigh = Particle("fx" + i), particleLow = Particle("fx" + i), poolDepth = 2 });
		pm.SetActive(true);
	}

	static GameObject Trigger(string name, Transform parent, Vector3 at, Vector3 size)
	{
		// A child at the given local position holding a trigger box of the given size.
		GameObject go = Obj(name, parent);
		go.transform.localPosition = at;
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.isTrigger = true;
		box.size = size;
		return go;
	}

	static GameObject Particle(string name)
	{
		GameObject p = UnityHost.NewPrefab(name);
		p.AddComponent<ParticleSystem>();
		return p;
	}

	// The road-object patterns, each a 500 m stretch: {difficulty, type, x, z, chance} rows.
	static readonly object[][] PatternRows = {
		new object[] { -1, RoadObject.eType.zombie_normal, 0f, 100f, 1f, RoadObject.eType.zombie_normal, -3f, 250f, 1f, RoadObject.eType.powerup_coin_pattern_line, 2f, 350f, 1f, RoadObject.eType.powerup_fuel, 0f, 450f, 1f },
		new object[] { 0, RoadObject.eType.zombie_normal, -2f, 80f, 1f, RoadObject.eType.roadblock_car, 3f, 200f, 1f, RoadObject.eType.zombie_normal, 2f, 300f, 1f, RoadObject.eType.explosive, -3f, 380f, 1f, RoadObject.eType.powerup_fuel, 0f, 460f, 1f },
		new object[] { 1, RoadObject.eType.zombie_normal, 0f, 60f, 1f, RoadObject.eType.zombie_striker, -2f, 150f, 1f, RoadObject.eType.roadblock_brick, 2f, 260f, 1f, RoadObject.eType.powerup_ammo, 0f, 340f, 1f, RoadObject.eType.roadblock_explodingcar, -3f, 420f, 1f },
		new object[] { 2, RoadObject.eType.zombie_jumper, 0f, 90f, 1f, RoadObject.eType.zombie_normal, 3f, 160f, 1f, RoadObject.eType.roadblock_car, -2f, 240f, 1f, RoadObject.eType.powerup_coin_pattern_line, 0f, 330f, 1f, RoadObject.eType.powerup_repairkit, 2f, 440f, 1f },
		new object[] { 3, RoadObject.eType.zombie_striker, 2f, 70f, 1f, RoadObject.eType.zombie_jumper, -2f, 140f, 1f, RoadObject.eType.roadblock_explodingcar, 0f, 230f, 1f, RoadObject.eType.explosive, 3f, 310f, 1f, RoadObject.eType.powerup_nitro, 0f, 410f, 1f, RoadObject.eType.roadblock_meteor, -3f, 480f, 1f },
	};

	/// <summary>
	/// Each row becomes a RoadObjectPattern whose id is its row index; after the difficulty the row
	/// is read in groups of four (type, x, z, chance), so row 0's 17 entries give four elements at
	/// z 100, 250, 350 and 450.
	/// </summary>
	static void Patterns(Transform all)
	{
		for (int i = 0; i < PatternRows.Length; i++)
		{
			object[] row = PatternRows[i];
			GameObject p = Obj("Pattern" + i, all);
			RoadObjectPattern rop = p.AddComponent<RoadObjectPattern>();
			rop.id = i;
			// The casts unbox, so difficulties must be written as int literals and positions and
			// chances as float literals; a bare 100 where 100f is expected throws
			// InvalidCastException.
			rop.difficulty = (int)row[0];
			for (int j = 1; j < row.Length; j += 4)
			{
				RoadObject.eType type = (RoadObject.eType)row[j];
				GameObject e = Obj(type.ToString(), p.transform);
				e.transform.localPosition = new Vector3((float)row[j + 1], 0, (float)row[j + 2]);
				RoadObjectPatternElement el = e.AddComponent<RoadObjectPatternElement>();
				el.type = type;
				el.chance = (float)row[j + 3];
				// A coin line gets five coin children spaced 4 m apart, at local z 0, 4, 8, 12 and
				// 16.
				if (type == RoadObject.eType.powerup_coin_pattern_line)
					for (int c = 0; c < 5; c++)
						Obj("coin" + c, e.transform).AddComponent<RoadObjectPatternElement>().transform.localPosition = new Vector3(0, 0, c * 4f);
			}
		}
	}

	// Asset templates: roads, road objects, vehicles, weapons.
	static readonly List<string> RoadPaths = new List<string>();

	static readonly RoadObject.eType[] RoadObjectTypes = {
		RoadObject.eType.zombie_normal, RoadObject.eType.zombie_striker, RoadObject.eType.zombie_jumper,
		RoadObject.eType.roadblock_car, RoadObject.eType.roadblock_explodingcar, RoadObject.eType.roadblock_brick, RoadObject.eType.roadblock_friendmarker, RoadObject.eType.roadblock_meteor,
		RoadObject.eType.explosive, RoadObject.eType.powerup_repairkit, RoadObject.eType.powerup_fuel, RoadObject.eType.powerup_nitro,
		RoadObject.eType.powerup_ammo, RoadObject.eType.powerup_coin,
	};

	static void RegisterAssets()
	{
		// Cleared so calling Register again does not list every road path twice.
		RoadPaths.Clear();
		// {type, count, length, width, chance}: the generator keeps one copy of each, and needs spare urban stretches.
		object[][] roads = {
			new object[] { Road.eType.urban, 6, 100f, 8f, 100f }, new object[] { Road.eType.urban_cross, 2, 100f, 8f, 100f },
			new object[] { Road.eType.urban_crater, 2, 100f, 8f, 100f }, new object[] { Road.eType.bridge, 2, 150f, 7f, 100f },
			new object[] { Road.eType.tunnel, 1, 200f, 7f, 100f },
		};
		foreach (object[] r in roads)
			for (int i = 0; i < (int)r[1]; i++)
			{
				string path = "Roads/" + r[0] + "_" + i;
				Road road = UnityHost.NewPrefab(path).AddComponent<Road>();
				road.type = (Road.eType)r[0];
				road.length = (float)r[2];
				road.width = (float)r[3];
				road.chance = (float)r[4];
				if (road.type == Road.eType.urban_crater)	// the crater: the missing left part of the road, at odd metres so no pattern zombie stands in it
					Trigger("Crater", road.transform, new Vector3(-road.width * 0.6f, 0, 45f), new Vector3(road.width * 0.8f, 2f, 6f)).AddComponent<MissingRoadTrigger>();
				if (road.type == Road.eType.urban)
				{
					// The urban road trigger spans twice the road width (16 for width 8) at z =
					// 55, with one trigger object listed on it.
					RoadTrigger rt = Trigger("RoadTrigger", road.transform, new Vector3(0, 0, 55f), new Vector3(road.width * 2, 2f, 1f)).AddComponent<RoadTrigger>();
					rt.objs.Add(Obj("RoadTriggerObject", road.transform).AddComponent<RoadTriggerObject>());
				}
				UnityHost.RegisterAsset(path, road);
				RoadPaths.Add(path);
			}

		foreach (RoadObject.eType t in RoadObjectTypes)
		{
			GameObject go = UnityHost.NewPrefab(t.ToString());
			BoxCollider box = go.AddComponent<BoxCollider>();
			box.isTrigger = true;
			// Every road object gets the same 1.5 × 2 × 1.5 trigger box, which later becomes its
			// RoadObject collider.
			box.size = new Vector3(1.5f, 2f, 1.5f);
			if (t < RoadObject.eType.MAX_ZOMBIE)
			{
				// The zombie types load an animation clip named after their type and get a
				// kinematic body.
				go.AddComponent<Animation>().clip = Resources.Load<AnimationClip>(t.ToString());
				go.AddComponent<Rigidbody>().isKinematic = true;
			}
			if (t == RoadObject.eType.roadblock_explodingcar)	// it jumps at the car and falls
				go.AddComponent<Rigidbody>();
			if (t == RoadObject.eType.roadblock_friendmarker)
				go.AddComponent<FriendMarker>();
			if (t < RoadObject.eType.MAX_ZOMBIE)	// the body hides and its gibs show on a hit
			{
				Slicer sl = go.AddComponent<Slicer>();
				for (int i = 0; i < 3; i++)
					sl.gibs.Add(Obj("gib" + i, sl.gibs_parent.transform));
			}
			if (t == RoadObject.eType.powerup_coin)
				Obj("coin", go.transform).AddComponent<CoinRotateAnim>();
			RoadObject ro = go.AddComponent<RoadObject>();
			ro.type = t;
			Object.DestroyImmediate(ro._collider.gameObject);	// only the box the prefab holds
			ro._collider = box;
			ro.FX = new ParticleSystem[0];
			// Registered as a Transform under RoadObjects/<type>, the path the pool entries in Run
			// load.
			UnityHost.RegisterAsset("RoadObjects/" + t, go.transform);
		}

		// GUI prefabs whose inspector lists the code reads.
		MainMenuGUI menu = UnityHost.NewPrefab("MainMenuGUI").AddComponent<MainMenuGUI>();
		menu.storyLabels = new SpriteText[3];
		// Three story labels, each a prefab part under the menu.
		for (int i = 0; i < 3; i++)
			menu.storyLabels[i] = Part<SpriteText>("lbl_story" + i, menu.transform);
		Object.DestroyImmediate(menu.pop.gameObject);	// found at Start, not set in the scene
		Under(menu.bt.transform, menu.btn_play, menu.lbl_play, menu.btn_options, menu.btn_leaderboard, menu.btn_stats, menu.btn_facebook_login, menu.btn_facebook_logout, menu.btn_moregames);	// shown once a name is given
		UnityHost.RegisterAsset("MainMenuGUI", menu);
		MapGUI maps = UnityHost.NewPrefab("MapGUI").AddComponent<MapGUI>();
		// The map list is built in the order desert, city, winter, each item carrying a
		// UIListItemContainer.
		maps.p_mapItemGUIs = new List<MapItemGUI>();
		foreach (Map.eMapId id in new[] { Map.eMapId.desert, Map.eMapId.city, Map.eMapId.winter })
		{
			GameObject item = UnityHost.NewPrefab("MapItemGUI_" + id);
			item.AddComponent<UIListItemContainer>();
			MapItemGUI mi = item.AddComponent<MapItemGUI>();
			mi.MapId = id;
			maps.p_mapItemGUIs.Add(mi);
		}
		UnityHost.RegisterAsset("MapGUI", maps);
		WhatsNewGUI news = UnityHost.NewPrefab("WhatsNewGUI").AddComponent<WhatsNewGUI>();
		// The item template on the new prefab is replaced by a separate prefab carrying a
		// UIListItemContainer.
		Object.DestroyImmediate(news.p_WhatsNewItemGUI.gameObject);
		GameObject newsItem = UnityHost.NewPrefab("WhatsNewItemGUI");
		newsItem.AddComponent<UIListItemContainer>();
		news.p_WhatsNewItemGUI = newsItem.AddComponent<WhatsNewItemGUI>();
		UnityHost.RegisterAsset("WhatsNewGUI", news);
		DailyBonusGUI daily = UnityHost.NewPrefab("DailyBonusGUI").AddComponent<DailyBonusGUI>();
		ResultsCoinParticles coins = UnityHost.NewPrefab("p_coinParticlesScript").AddComponent<ResultsCoinParticles>();
		coins.coins = new Transform[5];
		// Five coin transforms for the coin particles, each a prefab part under that prefab.
		for (int i = 0; i < 5; i++)
			coins.coins[i] = Part<UIButton>("coin" + i, coins.transform).transform;
		daily.p_coinParticlesScript = coins;
		UnityHost.RegisterAsset("DailyBonusGUI", daily);
		GarageGUI garage = UnityHost.NewPrefab("GarageGUI").AddComponent<GarageGUI>();
		garage.btn_weapon_select.gameObject.AddComponent<ZButton>();
		Under(garage.btn_lock, garage.btn_early_unlock_vehicle);	// the unlock offer sits on the lock of a car above the player's level
		Under(garage.btn_early_unlock_vehicle, garage.lbl_early_unlock_vehicle_title, garage.lbl_early_unlock_vehicle_price);
		Under(garage.ps_upgrade_armor_price, garage.lbl_upgrade_armor_price);
		Under(garage.ps_upgrade_fuel_price, garage.lbl_upgrade_fuel_price);
		garage._carKey = "Energy already upgraded";	// shown for 2 s instead of the upgrade offer
		UnityHost.RegisterAsset("GarageGUI", garage);
		OptionsGUI options = UnityHost.NewPrefab("OptionsGUI").AddComponent<OptionsGUI>();
		// The label goes under the coin object and that object under the like button, so hiding
		// the button hides both.
		Under(options.go_like_coins.transform, options.lbl_like_coins);	// the like reward, on the like button
		Under(options.btn_like, options.go_like_coins.transform);
		UnityHost.RegisterAsset("OptionsGUI", options);
		GameCreditsGUI credits = UnityHost.NewPrefab("GameCreditsGUI").AddComponent<GameCreditsGUI>();
		// Every credits list template gets a UIListItemContainer.
		foreach (Component item in new Component[] { credits.p_GameCreditsTitle, credits.p_GameCreditsName, credits.p_GameCreditsStartEmpty.transform, credits.p_GameCreditsEmpty.transform })
			item.gameObject.AddComponent<UIListItemContainer>();
		UnityHost.RegisterAsset("GameCreditsGUI", credits);

		foreach (Vehicle.eVehicleID id in Enum.GetValues(typeof(Vehicle.eVehicleID)))
		{
			// Only ids with entries in vehicleParams get a prefab.
			if (!Vehicle.vehicleParams.ContainsKey(id))
				continue;
			GameObject go = UnityHost.NewPrefab(id.ToString());
			go.tag = "Vehicle";
			go.AddComponent<BoxCollider>().size = new Vector3(2f, 1.5f, 4f);
			go.AddComponent<Rigidbody>();
			// VehiclePhysics goes on before Vehicle, so Vehicle's Awake can already find it.
			go.AddComponent<VehiclePhysics>();
			Vehicle v = go.AddComponent<Vehicle>();
			v.type = id;
			v.fx_Pickup_Colors = new List<Color> { Color.green, Color.yellow, Color.red, Color.blue };
			GameObject near = v.nearMissTriggers;
			// The near-miss trigger object is tagged and given a 5 × 2 × 5 trigger box.
			near.tag = "NearMissTrigger";
			BoxCollider nearBox = near.AddComponent<BoxCollider>();
			nearBox.isTrigger = true;
			nearBox.size = new Vector3(5f, 2f, 5f);
			UnityHost.RegisterAsset("Vehicles/" + id, v);
		}

		foreach (Weapon.eWeaponID id in Enum.GetValues(typeof(Weapon.eWeaponID)))
		{
			// weaponParams has no entries for None and MAX, so only the five weapons get a prefab,
			// each registered as Weapons/<id>.
			if (!Weapon.weaponParams.ContainsKey(id))
				continue;
			Weapon w = UnityHost.NewPrefab(id.ToString()).AddComponent<Weapon>();
			w.ID = id;
			UnityHost.RegisterAsset("Weapons/" + id, w);
		}
	}
}
