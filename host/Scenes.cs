// The five scenes, built in code as Unity would load them: the objects the scripts find or are
// given, their public values, and each Button and Slider wired to the method the scene calls.
// Art and sounds are named blank placeholders.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Each scene name is paired with the method that builds it; Program loads "SplashScreen" by
    /// this name first.
    /// </summary>
    public static void Register()
    {
        Engine.RegisterScene("SplashScreen", SplashScreen);
        Engine.RegisterScene("MainMenu", MainMenu);
        Engine.RegisterScene("LoadingScreen", LoadingScreen);
        Engine.RegisterScene("GenerateMapGameScene", GenerateMapGameScene);
        Engine.RegisterScene("TutorialScene", TutorialScene);
    }

    /// <summary>
    /// The parent is set before activation, so an object made inactive under a parent stays hidden
    /// until SetActive(true) is called on it; commands reach only active objects, so its buttons
    /// cannot be named until then.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, string tag = null, bool active = true)
    {
        GameObject g = new GameObject(name);
        if (parent != null)
            g.transform.parent = parent.transform;
        if (tag != null)
            g.tag = tag;
        g.SetActive(active);
        return g;
    }

    static GameObject At(GameObject g, float x, float z)
    {
        // Height is always 0, so x and z place the object on the floor plane that the top-down
        // view reads as screen x and y.
        g.transform.position = new Vector3(x, 0f, z);
        return g;
    }

    static Text MakeText(string name, GameObject parent, string text = "", bool active = true)
    {
        Text t = Make(name, parent, null, active).AddComponent<Text>();
        t.text = text;
        return t;
    }

    static Image MakeImage(string name, GameObject parent, string sprite = null, bool active = true)
    {
        Image image = Make(name, parent, null, active).AddComponent<Image>();
        // A null sprite name leaves the Image with no sprite, and the screen listing then leaves
        // the image out.
        image.sprite = sprite == null ? null : new Sprite(sprite);
        return image;
    }

    static Button MakeButton(string name, GameObject parent, UnityAction onClick)
    {
        Button button = Make(name, parent).AddComponent<Button>();
        button.onClick.AddListener(onClick);
        return button;
    }

    static Slider MakeSlider(string name, GameObject parent, float maxValue)
    {
        Slider slider = Make(name, parent).AddComponent<Slider>();
        // Only the maximum is set: the volume sliders use 100, the loading and mana bars 1.
        slider.maxValue = maxValue;
        return slider;
    }

    static GameObject MakePrefab(GameObject prefab)
    {
        // Hands back the same object so the call can sit inside a field assignment.
        Engine.MakePrefab(prefab);
        return prefab;
    }

    static void SplashScreen()
    {
        SplashScreenController splash = Make("SplashScreen").AddComponent<SplashScreenController>();
        splash.logo = MakeImage("Logo", splash.gameObject, "logo");
    }

    static void MainMenu()
    {
        MakeAudio();
        MainMenuController menu = Make("MainMenu").AddComponent<MainMenuController>();
        // The pop-up and the credits panel start inactive, so their buttons can be clicked only
        // after the panel is shown.
        menu.tutorialPopUp = Make("TutorialPopUp", menu.gameObject, null, false);
        MakeButton("PlayTutorial", menu.tutorialPopUp, menu.LoadTutorial);
        MakeButton("RefuseTutorial", menu.tutorialPopUp, menu.RefuseTutorial);
        menu.creditsPanel = Make("CreditsPanel", menu.gameObject, null, false);
        // ShowCredits takes whether to show: Credits passes true and CloseCredits false.
        MakeButton("CloseCredits", menu.creditsPanel, () => menu.ShowCredits(false));
        MakeButton("Campaign", menu.gameObject, menu.LoadCampaignBattle);
        MakeButton("Tutorial", menu.gameObject, menu.LoadTutorial);
        MakeButton("Exit", menu.gameObject, menu.ExitGame);
        MakeButton("Twitter", menu.gameObject, menu.openTwitter);
        MakeButton("Facebook", menu.gameObject, menu.openFacebook);
        MakeButton("Tumblr", menu.gameObject, menu.openTumblr);
        MakeButton("WaterFlame", menu.gameObject, menu.openWaterFlame);
        MakeButton("YouTube", menu.gameObject, menu.openYouTubeWaterFlame);
        MakeButton("Achievements", menu.gameObject, menu.openGPAchievements);
        MakeButton("Credits", menu.gameObject, () => menu.ShowCredits(true));
        MakeSettings(menu.gameObject);

        GameObject customPanel = Make("CustomBattlePanel", menu.gameObject, null, false);
        // This button activates the panel directly rather than through a controller method.
        MakeButton("CustomBattle", menu.gameObject, () => customPanel.SetActive(true));
        CustomBattleMenu custom = customPanel.AddComponent<CustomBattleMenu>();
        string[] selectors = { "GameMode", "Players", "Scenario", "Nodes", "SpecialNodes" };
        custom.selectorTexts = new Text[selectors.Length];
        for (int i = 0; i < selectors.Length; i++)
        {
            // Each lambda needs its own copy: capturing i would give every button the final loop
            // value 5, one past the last selector.
            int index = i;
            // Each selector has a text named after it plus a Next and a Previous button, such as
            // "GameMode", "GameModeNext" and "GameModePrevious".
            custom.selectorTexts[i] = MakeText(selectors[i], customPanel);
            MakeButton(selectors[i] + "Next", customPanel, () => custom.increaseSelector(index));
            MakeButton(selectors[i] + "Previous", customPanel, () => custom.decreaseSelector(index));
        }
        // StartBattle always passes 0.
        MakeButton("StartBattle", customPanel, () => custom.startBattle(0));

        StageInfoPanel stageInfo = Make("StageInfo", menu.gameObject).AddComponent<StageInfoPanel>();
        stageInfo.aiLevelText = MakeText("AILevel", stageInfo.gameObject);
        GearScriptCool gear = Make("StageGear", menu.gameObject).AddComponent<GearScriptCool>();
        GameObject frame = Make("GearFrame", gear.gameObject);
        MakeImage("GearIcon", frame, "gear");
        MakeText("StageProgress", frame);
        MakeImage("StageProgressBar", gear.gameObject, "progress_bar");
        gear.stageText = MakeText("StageNumber", gear.gameObject);
    }

    static void LoadingScreen()
    {
        LoadingController loading = Make("Loading").AddComponent<LoadingController>();
        loading.loadingSlider = MakeSlider("LoadingSlider", loading.gameObject, 1f);
    }

    static void MakeAudio()
    {
        GameObject audio = Make("AudioController");
        // The controller object and its Music child each get their own AudioSource.
        audio.AddComponent<AudioSource>();
        Make("Music", audio).AddComponent<AudioSource>();
        AudioController sounds = audio.AddComponent<AudioController>();
        sounds.menu_button_click = new AudioClip("menu_button_click");
        sounds.win = new AudioClip("win");
        sounds.freeze = new AudioClip("freeze");
        sounds.fireball = new AudioClip("fireball");
        sounds.regen = new AudioClip("regen");
        sounds.defeat = new AudioClip("defeat");
        sounds.attack = new AudioClip("attack");
        sounds.towerShoot = new AudioClip("tower_shoot");
        sounds.defense = new AudioClip("defense");
        sounds.bloop = new AudioClip("bloop");
    }

    // The settings panel of the menu, and the pause panel of a battle.
    static void MakeSettings(GameObject parent)
    {
        SettingsController settings = Make("Settings", parent).AddComponent<SettingsController>();
        // The panel starts hidden; SettingsButton and CloseSettings show and hide it through the
        // controller.
        settings.settingsPanel = Make("SettingsPanel", settings.gameObject, null, false);
        MakeButton("SettingsButton", settings.gameObject, settings.ShowSettings);
        settings.musicVolumeSlider = MakeSlider("MusicSlider", settings.settingsPanel, 100f);
        // The listener drops the new value, so UpdateMusicVolume is called without arguments on
        // every change; the effects slider below works the same way.
        settings.musicVolumeSlider.onValueChanged.AddListener(value => settings.UpdateMusicVolume());
        settings.musicVolumeText = MakeText("MusicVolume", settings.settingsPanel);
        settings.effectsVolumeSlider = MakeSlider("EffectsSlider", settings.settingsPanel, 100f);
        settings.effectsVolumeSlider.onValueChanged.AddListener(value => settings.UpdateEffectsVolume());
        settings.effectsVolumeText = MakeText("EffectsVolume", settings.settingsPanel);
        settings.muteOFFSprite = new Sprite("mute_off");
        settings.muteONSprite = new Sprite("mute_on");
        settings.musicMuteButton = MakeButton("MusicMute", settings.settingsPanel, settings.MuteMusic);
        // Both mute buttons start with the same off sprite object, on an Image added to the
        // button's own object.
        settings.musicMuteButton.gameObject.AddComponent<Image>().sprite = settings.muteOFFSprite;
        settings.effectsMuteButton = MakeButton("EffectsMute", settings.settingsPanel, settings.MuteEffects);
        settings.effectsMuteButton.gameObject.AddComponent<Image>().sprite = settings.muteOFFSprite;
        MakeButton("CloseSettings", settings.settingsPanel, settings.HideSettings);
    }

    // What the campaign map and the tutorial share.
    class Battle
    {
        /// <summary>
        /// Indexed by player number: 0 Neutral, 1 Blue, 2 Red.
        /// </summary>
        public Player[] players;
        /// <summary>
        /// The troop prefab that MakeNode hands to every node; the projectile goes to every tower.
        /// </summary>
        public GameObject troop;
        public GameObject projectile;
    }

    static Battle MakeBattle()
    {
        Battle battle = new Battle();
        Make("Main Camera", null, "MainCamera").AddComponent<Camera>();
        BoxCollider floor = Make("Floor", null, "Floor").AddComponent<BoxCollider>();
        // A center of -0.05 and a height of 0.1 put the floor's top face at exactly y 0, where At
        // places every node; 40 by 40 spans x and z from -20 to 20.
        floor.center = new Vector3(0f, -0.05f, 0f);
        floor.size = new Vector3(40f, 0.1f, 40f);
        MakeAudio();

        GameObject controller = Make("GameController");
        controller.AddComponent<GameController>();
        // GameController, GameOver and AdManager share one object, which AdManager also receives
        // as its gameController.
        GameOver gameOver = controller.AddComponent<GameOver>();
        AdManager ads = controller.AddComponent<AdManager>();
        gameOver.defeatSprite = new Sprite("defeat");
        gameOver.victorySprite = new Sprite("victory");
        gameOver.gameOverUI = Make("GameOverUI", controller, null, false);
        MakeImage("GameOverBackground", gameOver.gameOverUI, "game_over_background");
        gameOver.gameOverImage = MakeImage("GameOverImage", gameOver.gameOverUI).gameObject;
        // The stage text is made under GameOverUI but handed to the gear, so both show one Text.
        Text stageText = MakeText("GameOverStage", gameOver.gameOverUI);
        MakeButton("BackToMenu", gameOver.gameOverUI, gameOver.BackToMenu);
        GearScript gear = Make("GearProgress", Make("Gear", gameOver.gameOverUI)).AddComponent<GearScript>();
        gear.stageText = stageText;
        MakeImage("ProgressBar", gear.gameObject, "progress_bar");
        Make("GearWheel", gear.gameObject).AddComponent<Animator>();
        MakeText("Progress", gear.gameObject);
        gameOver.endGameUI = Make("EndGameUI", controller, null, false);
        MakeText("EndGameText", gameOver.endGameUI, "You have completed the campaign!");
        // The chained assignment gives GameOver and AdManager the very same panel object.
        gameOver.adPanel = ads.adPanel = Make("AdPanel", controller, null, false);
        ads.gameController = controller;
        ads.watchVideoButton = MakeButton("WatchAd", ads.adPanel, ads.ShowRewardedAd);
        ads.retryButton = MakeButton("Retry", ads.adPanel, gameOver.PlayAgain);
        // Retry starts non-interactable, so clicking it reports that until something enables it.
        ads.retryButton.interactable = false;
        ads.surrenderButton = MakeButton("Surrender", ads.adPanel, ads.HideAdPanel);

        GameObject playersObject = Make("Players");
        string[] names = { "Neutral", "Blue", "Red" };
        battle.players = new Player[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            // Index, id and team are equal, which the screen listing relies on when it names an
            // owner by its child index under Players.
            Player p = battle.players[i] = Make(names[i], playersObject).AddComponent<Player>();
            p.id = p.team = i;
            p.playerMaterial = new Material();
            p.playerNode = new Sprite("node_" + names[i]);
            p.playerTower = new Sprite("tower_" + names[i]);
            // Eight tower sprites per player, from "tower_Blue_0" to "tower_Blue_7" for Blue.
            p.playerTowers = new Sprite[8];
            for (int d = 0; d < 8; d++)
                p.playerTowers[d] = new Sprite("tower_" + names[i] + "_" + d);
            p.playerTroops = new Sprite("troops_" + names[i]);
            p.troopsAnim = new RuntimeAnimatorController("troops_" + names[i]);
        }
        // Starting at 1 leaves Neutral without a ManaController; Blue and Red each start at 4 of
        // 10.
        for (int i = 1; i < names.Length; i++)
        {
            ManaController mana = battle.players[i].gameObject.AddComponent<ManaController>();
            mana.initialMana = 4f;
            mana.maxMana = 10f;
            mana.manaRegenPerSecond = 0.25f;
            // Only Blue, player 1, gets the on-screen mana bar and text.
            if (i == 1)
            {
                mana.sliderGO = MakeSlider("ManaBar", controller, 1f).gameObject;
                mana.textGO = MakeText("Mana", controller).gameObject;
            }
        }

        InputControllerSpell input = Make("InputController").AddComponent<InputControllerSpell>();
        input.connectionLine = MakePrefab(Make("RouteLine"));
        input.connectionLine.AddComponent<LineRenderer>();
        input.blueSelectionEffect = MakePrefab(Make("BlueSelection"));
        input.redSelecctionEffect = MakePrefab(Make("RedSelection"));

        SpellCaster caster = Make("SpellCaster").AddComponent<SpellCaster>();
        caster.inputControllerSpell = input;
        // The caster works with Blue's ManaController, the one that has the mana bar.
        caster.playerMana = battle.players[1].GetComponent<ManaController>();
        caster.notEnoughManaText = MakeText("NotEnoughMana", caster.gameObject, "Not enough mana!", false).gameObject;
        GameObject skills = Make("SkillsButtons", caster.gameObject);
        // Costs are 4, 4, 6, 8 and 4 in the order the skills are made, the same order spellList
        // lists them below.
        RegenBuff_Spell regen = Skill<RegenBuff_Spell>("Regeneration", skills, caster, 4);
        regen.duration = 10f;
        regen.regenRate = 1.2f;
        // Regeneration and defense effects get radius 0 and so no trigger; the three area spells
        // get radius 1.
        regen.regenPrefab = Effect("RegenEffect", 0f);
        DefenseBuff_Spell defense = Skill<DefenseBuff_Spell>("Defense", skills, caster, 4);
        defense.duration = 10f;
        defense.defenseValue = 2f;
        defense.defenseBuffPrefab = Effect("DefenseEffect", 0f);
        AttackBuff_Spell attack = Skill<AttackBuff_Spell>("AttackBuff", skills, caster, 6);
        attack.areaDuration = 3f;
        attack.buffDuration = 5f;
        attack.attackValue = 2f;
        attack.attackBuffPrefab = Effect("AttackBuffArea", 1f);
        attack.attackBuffPrefab.AddComponent<AttackBuffController>();
        Fireball_Spell fireball = Skill<Fireball_Spell>("Fireball", skills, caster, 8);
        fireball.areaDuration = 0.5f;
        fireball.damagePoints = 3f;
        fireball.fireballPrefab = Effect("FireballArea", 1f);
        fireball.fireballPrefab.AddComponent<FireballController>();
        Freeze_Spell freeze = Skill<Freeze_Spell>("Freeze", skills, caster, 4);
        freeze.areaDuration = 3f;
        freeze.buffDuration = 4f;
        freeze.movementValue = 0.1f;
        freeze.freezePrefab = Effect("FreezeArea", 1f);
        freeze.freezePrefab.AddComponent<FreezeController>();
        caster.spellList = new Spell[] { regen, defense, attack, fireball, freeze };

        // Troops carry the Troops tag; an attack of 1 is what the screen listing treats as
        // unbuffed.
        battle.troop = MakePrefab(Make("Troop", null, "Troops"));
        TroopsController troop = battle.troop.AddComponent<TroopsController>();
        troop.strength = 3f;
        troop.speed = 0.6f;
        troop.attackValue = 1f;
        troop.attackCooldown = 1f;
        battle.troop.AddComponent<SpriteRenderer>();
        battle.troop.AddComponent<Animator>();
        battle.troop.AddComponent<NavMeshAgent>();
        battle.troop.AddComponent<SphereCollider>().radius = 0.1f;
        battle.projectile = MakePrefab(Make("Projectile"));
        battle.projectile.AddComponent<SpriteRenderer>();
        battle.projectile.AddComponent<ProjectileMovement>().speed = 4f;
        // The projectile's trigger has the same 0.1 radius as a troop's collider.
        SphereCollider shot = battle.projectile.AddComponent<SphereCollider>();
        shot.isTrigger = true;
        shot.radius = 0.1f;
        // The battle's settings panel sits under GameController, beside the game-over UI.
        MakeSettings(controller);
        return battle;
    }

    static T Skill<T>(string name, GameObject skills, SpellCaster caster, int manaCost) where T : Spell
    {
        // The spell object itself becomes the button, so "click Fireball" selects that spell
        // through SetSpellBeingCast.
        T spell = Make(name, skills).AddComponent<T>();
        spell.spellName = name;
        spell.manaCost = manaCost;
        spell.gameObject.AddComponent<Button>().onClick.AddListener(() => caster.SetSpellBeingCast(spell));
        // Sprite names are the lower-cased skill name: "AttackBuff" gives "attackbuff" and
        // "attackbuff_highlight"; the highlight starts hidden.
        MakeImage(name + "Highlight", spell.gameObject, name.ToLowerInvariant() + "_highlight", false);
        MakeImage(name + "Icon", spell.gameObject, name.ToLowerInvariant());
        return spell;
    }

    // A spell's effect, shown as a placeholder of its name; an area spell's effect has a trigger
    // of that radius.
    static GameObject Effect(string name, float radius)
    {
        GameObject effect = MakePrefab(MakeImage(name, null, name).gameObject);
        // Effects sit at height 0.3, above the floor's top at 0.
        effect.transform.position = new Vector3(0f, 0.3f, 0f);
        if (radius > 0f)
        {
            SphereCollider area = effect.AddComponent<SphereCollider>();
            area.isTrigger = true;
            area.radius = radius;
        }
        return effect;
    }

    // A NodeSlot whose child 0 is the Node, with its strength text and, on towers, its range.
    static NodeController MakeNode(Battle battle, string name, GameObject parent, float x, float z, int owner, bool tower, float strength)
    {
        GameObject slot = At(Make(name + "Slot", parent, "NodeSlot"), x, z);
        // The node is the slot's only direct child, made at the same x and z, so child 0 of a slot
        // is its node.
        GameObject nodeObject = At(Make(name, slot, "Node"), x, z);
        NodeController node = nodeObject.AddComponent<NodeController>();
        // The id is the slot's index among its parent's children: on the campaign map Paths is
        // child 0, so PlayerNode gets 1 and AINode 5; on the tutorial map PlayerNode gets 0 and
        // RedNode2 4.
        node.id = slot.transform.parent.childCount - 1;
        node.player = owner;
        node.isTower = tower;
        node.initialStrength = strength;
        node.maxStrength = 30f;
        node.neutralRegenRate = 0f;
        // Towers get a regenRate of 0, other nodes 0.4, and every node a neutralRegenRate of 0.
        node.regenRate = tower ? 0f : 0.4f;
        node.defensiveValue = 1f;
        node.offensiveValue = 1f;
        node.adjacentNodes = new List<GameObject>();
        node.troopPrefab = battle.troop;
        // A tower takes its owner's tower sprite, any other node its owner's node sprite.
        nodeObject.AddComponent<SpriteRenderer>().sprite = tower ? battle.players[owner].playerTower : battle.players[owner].playerNode;
        nodeObject.AddComponent<SphereCollider>().radius = 0.5f;
        GameObject text = Make(name + "Strength", nodeObject);
        text.AddComponent<TextMesh>();
        text.AddComponent<MeshRenderer>();
        if (tower)
        {
            // Only towers get this range child: a trigger of radius 1.5, three times the node's
            // own 0.5, with attack damage 3, cooldown 1 and the shared projectile.
            TowerController range = Make(name + "Range", nodeObject).AddComponent<TowerController>();
            range.attackDamage = 3f;
            range.attackCooldown = 1f;
            range.projectilePrefab = battle.projectile;
            SphereCollider reach = range.gameObject.AddComponent<SphereCollider>();
            reach.isTrigger = true;
            reach.radius = 1.5f;
        }
        return node;
    }

    static void Connect(NodeController a, NodeController b)
    {
        // Adjacency lists hold the slots, the nodes' parents, not the nodes, and each call adds
        // the link both ways.
        a.adjacentNodes.Add(b.transform.parent.gameObject);
        b.adjacentNodes.Add(a.transform.parent.gameObject);
    }

    static void GenerateMapGameScene()
    {
        Battle battle = MakeBattle();
        MapGenerator map = Make("MapGenerator").AddComponent<MapGenerator>();
        map.forestPath = new Sprite("forest_path");
        map.lavaPath = new Sprite("lava_path");
        // There are 36 structures but only 13 environments, so only structures 0 to 12 have a
        // matching environment; all start inactive.
        map.environments = new GameObject[13];
        map.nodeStructures = new GameObject[36];
        for (int i = 0; i < map.nodeStructures.Length; i++)
        {
            if (i < map.environments.Length)
            {
                map.environments[i] = Make("Environment" + i, null, null, false);
                map.environments[i].AddComponent<SpriteRenderer>().sprite = new Sprite("environment_" + i);
            }
            GameObject structure = map.nodeStructures[i] = Make("NodeStructure" + i, null, null, false);
            // Paths and Roads are made before any node, so Paths is child 0, as the screen
            // listing's road lookup and the node ids both assume.
            GameObject roads = Make("Roads", Make("Paths", structure));
            // Every structure has the same five nodes: Blue at (-4, 0) and Red at (4, 0) with 20,
            // neutrals of 5 at (-2, 1.5) and (2, 1.5), and a neutral tower of 8 at the middle.
            NodeController player = MakeNode(battle, "PlayerNode", structure, -4f, 0f, 1, false, 20f);
            NodeController neutral1 = MakeNode(battle, "NeutralNode1", structure, -2f, 1.5f, 0, false, 5f);
            NodeController tower = MakeNode(battle, "Tower", structure, 0f, 0f, 0, true, 8f);
            NodeController neutral2 = MakeNode(battle, "NeutralNode2", structure, 2f, 1.5f, 0, false, 5f);
            NodeController ai = MakeNode(battle, "AINode", structure, 4f, 0f, 2, false, 20f);
            NodeController[][] edges = { new[] { player, neutral1 }, new[] { player, tower }, new[] { neutral1, tower }, new[] { tower, neutral2 }, new[] { tower, ai }, new[] { neutral2, ai } };
            foreach (NodeController[] edge in edges)
            {
                Connect(edge[0], edge[1]);
                // Each road is named after its two nodes, such as "PlayerNode-NeutralNode1", and
                // starts without a sprite, so the screen's roads line appears only once one is
                // set.
                Make(edge[0].name + "-" + edge[1].name, roads).AddComponent<SpriteRenderer>();
            }
        }
        // Stage n plays the template n - 1: levels 1 to 4, two stages each.
        GameObject templates = Make("AITemplates", null, null, false);
        map.aiList = new AIController[8];
        for (int i = 0; i < map.aiList.Length; i++)
        {
            // i / 2 picks the level: templates 0 and 1 use AI_Level01, 2 and 3 AI_Level02, on up
            // to 6 and 7 with AI_Level04.
            Type level = new[] { typeof(AI_Level01), typeof(AI_Level02), typeof(AI_Level03), typeof(AI_Level04) }[i / 2];
            map.aiList[i] = (AIController)templates.AddComponent(level);
            // Timers shorten as i grows: template 0 gets 4 and 7, template 7 gets 1.9 and 3.5.
            map.aiList[i].minAttackTimer = 4f - i * 0.3f;
            map.aiList[i].maxAttackTimer = 7f - i * 0.5f;
        }
        // Red, player 2, is the only AI player.
        map.aiPlayers = new[] { battle.players[2].gameObject };
    }

    static void TutorialScene()
    {
        Battle battle = MakeBattle();
        GameObject structure = Make("TutorialMap");
        // Blue starts at 30, the nodes' maximum strength.
        NodeController player = MakeNode(battle, "PlayerNode", structure, -4f, 0f, 1, false, 30f);
        NodeController neutral = MakeNode(battle, "NeutralNode", structure, -2.5f, 2f, 0, false, 5f);
        NodeController tower = MakeNode(battle, "Tower", structure, -1f, 0f, 0, true, 8f);
        NodeController red1 = MakeNode(battle, "RedNode1", structure, 2f, 0f, 2, false, 20f);
        NodeController red2 = MakeNode(battle, "RedNode2", structure, 5f, 3f, 2, false, 10f);
        Connect(player, neutral);
        Connect(player, tower);
        Connect(neutral, tower);
        // RedNode2 is linked only to RedNode1, which is linked back to the tower.
        Connect(tower, red1);
        Connect(red1, red2);

        TutorialController tutorial = Make("Tutorial").AddComponent<TutorialController>();
        // These lookups find active objects that MakeBattle made, so they must come after it.
        tutorial.inputController = GameObject.Find("InputController");
        tutorial.skillsButtons = GameObject.Find("SkillsButtons");
        tutorial.tutorialText = MakeText("TutorialText", tutorial.gameObject);
        tutorial.nextStepButton = MakeButton("NextStep", tutorial.gameObject, tutorial.NextTutorialStep).gameObject;
        MakeButton("BackButton", tutorial.gameObject, tutorial.BackToMainMenu);
        tutorial.towerNode = tower;
        tutorial.redFirstNode = red1;
        tutorial.redSecondNode = red2;
        tutorial.regenButtonArrow = Arrow("RegenButtonArrow", tutorial);
        tutorial.defenseButtonArrow = Arrow("DefenseButtonArrow", tutorial);
        tutorial.attackButtonArrow = Arrow("AttackButtonArrow", tutorial);
        tutorial.fireballButtonArrow = Arrow("FireballButtonArrow", tutorial);
        tutorial.freezeButtonArrow = Arrow("FreezeButtonArrow", tutorial);
        tutorial.regenCastArrow = Arrow("RegenCastArrow", tutorial);
        tutorial.attackCastArrow = Arrow("AttackCastArrow", tutorial);
        tutorial.fireballCastArrow = Arrow("FireballCastArrow", tutorial);
        tutorial.freezeCastArrow = Arrow("FreezeCastArrow", tutorial);
        tutorial.defenseCastArrow = Arrow("DefenseCastArrow", tutorial);
        tutorial.conquerTowerArrow = Arrow("ConquerTowerArrow", tutorial);
        tutorial.conquerFirstRedArrow = Arrow("ConquerFirstRedArrow", tutorial);
        tutorial.conquerSecondRedArrow = Arrow("ConquerSecondRedArrow", tutorial);
        tutorial.firstDragStepArrow = Arrow("FirstDragStepArrow", tutorial);
    }

    static GameObject Arrow(string name, TutorialController tutorial)
    {
        // Every arrow is a hidden image with the sprite name "arrow".
        return MakeImage(name, tutorial.gameObject, "arrow", false).gameObject;
    }
}
