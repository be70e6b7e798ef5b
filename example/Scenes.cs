// The game's three scenes, built in code the way the engine would load them: the objects the
// scripts name, their fields wired as the scenes wire them, and the buttons' listeners. Art is
// blank: sprites, materials, clips and avatars are named objects and nothing more.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Scenes
{
    /// <summary>
    /// Keys must match the names passed to Engine.Start and compared in Shell.Show, such as
    /// "GameScene"; each value is the method that builds that scene.
    /// </summary>
    public static void Register()
    {
        Engine.scenes["MainMenu"] = MainMenu;
        Engine.scenes["CharacterSelection"] = CharacterSelection;
        Engine.scenes["GameScene"] = GameScene;
    }

    /// <summary>
    /// SetParent with false keeps the local values, so positions set later are local to the parent;
    /// an object made inactive still exists but is skipped by Shell.Show, which lists only objects
    /// active in the hierarchy.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Art is a bare object of type T carrying only its name, such as a Sprite named "SoundOn".
    /// </summary>
    static T Asset<T>(string name) where T : Object, new()
    {
        return new T { name = name };
    }

    static Text Label(string name, Transform parent)
    {
        return Make(name, parent).AddComponent<Text>();
    }

    /// <summary>
    /// Each button also gets an Image whose sprite is named like the button, so Shell.Show prints
    /// both an Image and a Button line for it; Shell.Click invokes the onClick listener added here.
    /// </summary>
    static Button ButtonObject(string name, Transform parent, Action onClick)
    {
        GameObject go = Make(name, parent);
        go.AddComponent<Image>().sprite = Asset<Sprite>(name);
        Button button = go.AddComponent<Button>();
        button.onClick.AddListener(onClick);
        return button;
    }

    static BoxCollider Box(GameObject go, Vector3 center, Vector3 size, bool isTrigger)
    {
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.center = center;
        box.size = size;
        box.isTrigger = isTrigger;
        return box;
    }

    /// <summary>The seven characters, 0 to 6, each hidden until chosen.</summary>
    static Transform Characters(Transform parent)
    {
        Transform characters = Make("Characters", parent).transform;
        // Children are added in order, so child i is named "Character" followed by i.
        for (int i = 0; i < 7; i++)
        {
            Make("Character" + i, characters, false).AddComponent<SkinnedMeshRenderer>();
        }
        return characters;
    }

    /// <summary>Idle by default; Attack lasts half a second and ends the attack on exit; 1-6 are menu poses.</summary>
    static RuntimeAnimatorController Controller()
    {
        RuntimeAnimatorController controller = Asset<RuntimeAnimatorController>("CharacterController");
        // Each state maps to a pair of a length and the behaviours attached to it; the pose names
        // are the strings "1" to "6".
        controller.states["Idle"] = (0, new StateMachineBehaviour[0]);
        controller.states["Attack"] = (0.5f, new StateMachineBehaviour[] { new AttackAnimBehavior() });
        for (int pose = 1; pose <= 6; pose++)
        {
            controller.states[pose.ToString()] = (0, new StateMachineBehaviour[0]);
        }
        return controller;
    }

    static CurrentPlayer Showcase(string name)
    {
        // Builds the showcase both menus use: a root with CurrentPlayer, the seven characters
        // under a Characters child, a new controller and an avatar.
        CurrentPlayer showcase = Make(name).AddComponent<CurrentPlayer>();
        showcase.charactersParent = Characters(showcase.transform);
        showcase.controller = Controller();
        showcase.avatar = Asset<Avatar>("Avatar");
        return showcase;
    }

    static GameObject MainCamera(Vector3 position)
    {
        GameObject cam = Make("Main Camera");
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.transform.position = position;
        return cam;
    }

    static AudioSource Source(string name, Transform parent)
    {
        return Make(name, parent).AddComponent<AudioSource>();
    }

    /// <summary>The objects kept across scenes; a copy built with a later MainMenu removes itself.</summary>
    static void Statics()
    {
        // Everything hangs under one StaticsParent object; each of SoundManager's seven sources is
        // a child named after the field it fills.
        Transform statics = Make("StaticsParent").transform;
        statics.gameObject.AddComponent<StaticsParent>();
        Make("GameConstants", statics).AddComponent<GameConstants>();
        SoundManager sound = Make("SoundManager", statics).AddComponent<SoundManager>();
        sound.bgMusic = Source("BgMusic", sound.transform);
        sound.coinCollect = Source("CoinCollect", sound.transform);
        sound.buttonClick = Source("ButtonClick", sound.transform);
        sound.powerAttack = Source("PowerAttack", sound.transform);
        sound.selectCharacter = Source("SelectCharacter", sound.transform);
        sound.teleport = Source("Teleport", sound.transform);
        sound.roundComplete = Source("RoundComplete", sound.transform);
        Make("CustomAdsManager", statics).AddComponent<CustomAdsManager>();
        Make("UnityAds", statics).AddComponent<UnityAds>();
        Make("LeaderBoardManager", statics).AddComponent<LeaderBoardManager>();
    }

    static void MainMenu()
    {
        // Statics are built first, then the menu; every button listener here is a method of this
        // one menu instance.
        Statics();
        MainCamera(new Vector3(0, 1, -10));
        MainMenuManager menu = Make("MainMenuManager").AddComponent<MainMenuManager>();
        Transform canvas = Make("Canvas").transform;
        ButtonObject("PlayButton", canvas, menu.PlayButtonPressed);
        ButtonObject("ChangeCharacterButton", canvas, menu.ChangeCharacterButtonPressed);
        // The mute button's own Image is the one stored in muteConditionImage.
        menu.muteConditionImage = ButtonObject("MuteButton", canvas, menu.MuteButtonPressed).GetComponent<Image>();
        menu.soundOnImage = Asset<Sprite>("SoundOn");
        menu.soundOfImage = Asset<Sprite>("SoundOff");
        menu.incRoundTimeButton = ButtonObject("IncRoundTimeButton", canvas, menu.IncreaseRoundTime).gameObject;
        menu.decRoundTimeButton = ButtonObject("DecRoundTimeButton", canvas, menu.DecreaseRoundTime).gameObject;
        menu.leaderboardButton = ButtonObject("LeaderboardButton", canvas, menu.LeaderboardButtonPressed).gameObject;
        menu.nameField = Make("NameField", canvas).AddComponent<InputField>();
        // The lambda drops the entered text because NameChanged takes none; Shell's type command
        // reaches it through onEndEdit.
        menu.nameField.onEndEdit.AddListener(text => menu.NameChanged());
        menu.roundtime = Label("RoundTime", canvas);
        menu.player = Showcase("MenuCharacter").gameObject;
    }

    static CharacterUnlockCondition UnlockConditions()
    {
        // IncludeFields lets the deserializer fill public fields, and the string enum converter
        // reads enum values written as their names.
        JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, Converters = { new JsonStringEnumConverter() } };
        // The file is read from beside the executable, AppContext.BaseDirectory; if it is absent,
        // File.ReadAllText throws FileNotFoundException.
        string path = Path.Combine(AppContext.BaseDirectory, "CharacterUnlockCondition.json");
        CharacterUnlockCondition asset = JsonSerializer.Deserialize<CharacterUnlockCondition>(File.ReadAllText(path), options);
        // The name is set after reading, so it is the same whatever the JSON holds.
        asset.name = "CharacterUnlockCondition";
        return asset;
    }

    static void CharacterSelection()
    {
        MainCamera(Vector3.zero);
        CharacterSelectionManager manager = Make("CharacterSelectManager").AddComponent<CharacterSelectionManager>();
        Transform canvas = Make("Canvas").transform;
        manager.nextButton = ButtonObject("NextButton", canvas, manager.NextButtonPressed).gameObject;
        manager.prevButton = ButtonObject("PrevButton", canvas, manager.PrevButtonPressed).gameObject;
        // The select button's Image becomes the conditional image, and the unlock label is a child
        // of that button.
        Button select = ButtonObject("SelectButton", canvas, manager.SelectButtonPressed);
        manager.selectButtonConditionalImage = select.GetComponent<Image>();
        manager.unlockButtonText = Label("UnlockButtonText", select.transform);
        ButtonObject("BackButton", canvas, manager.BackButtonPressed);
        manager.totalKanjiText = Label("TotalKanjiText", canvas);
        manager.check = Asset<Sprite>("Check");
        manager.select = Asset<Sprite>("Select");
        manager.death = Asset<Sprite>("Death");
        manager.watchAd = Asset<Sprite>("WatchAd");
        manager.rateUs = Asset<Sprite>("RateUs");
        manager.kanji = Asset<Sprite>("Kanji");
        manager.unlockConditionAsset = UnlockConditions();
        manager.players = Showcase("Players").gameObject;
    }

    static GameObject Effect(string name)
    {
        // Each effect is a root with MiscManager and CFX_ShurikenThreadFix over a Particles child,
        // passed to Engine.Prefab; the fighters and OpponentManager keep references to these
        // objects.
        GameObject effect = Make(name);
        effect.AddComponent<MiscManager>();
        effect.AddComponent<CFX_ShurikenThreadFix>();
        Make("Particles", effect.transform).AddComponent<ParticleSystem>();
        Engine.Prefab(effect);
        return effect;
    }

    static List<AudioClip> Clips(string name, int count)
    {
        List<AudioClip> clips = new List<AudioClip>();
        // Numbered from 1: Clips("MaleAttack", 2) gives MaleAttack1 and MaleAttack2.
        for (int i = 1; i <= count; i++)
        {
            clips.Add(Asset<AudioClip>(name + i));
        }
        return clips;
    }

    /// <summary>A fighter: body collider and rigidbody, a sword trigger ahead, a tornado trigger around, the characters.</summary>
    static GameObject Fighter(string name, RuntimeAnimatorController controller)
    {
        // Child order is fixed: Sword is child 0, Tornado child 1 and Characters child 2, which
        // GameScene reads back with GetChild(0), GetChild(1) and GetChild(2); adding a child
        // before them breaks that wiring.
        GameObject fighter = Make(name);
        fighter.AddComponent<Rigidbody>();
        // The body box is 1 by 2 by 1 and centred 1 up, so it spans heights 0 to 2 above the
        // fighter's origin; it is solid, not a trigger.
        Box(fighter, new Vector3(0, 1, 0), new Vector3(1, 2, 1), false);
        fighter.AddComponent<PlayerStats>();
        PlayerSoundManager voice = fighter.AddComponent<PlayerSoundManager>();
        voice.playerAudioSource = fighter.AddComponent<AudioSource>();
        voice.maleAttackClips = Clips("MaleAttack", 2);
        voice.femaleAttackClips = Clips("FemaleAttack", 2);
        voice.maleDeathClips = Clips("MaleDeath", 1);
        voice.femaleDeathClips = Clips("FemaleDeath", 1);
        GameObject sword = Make("Sword", fighter.transform);
        sword.tag = "Sword";
        // The sword box sits 1.75 ahead and is 2.5 deep, so it reaches from 0.5 to 3 in front; its
        // collider starts disabled.
        sword.transform.localPosition = new Vector3(0, 1, 1.75f);
        Box(sword, Vector3.zero, new Vector3(1, 1, 2.5f), true).enabled = false;
        // The Tornado object starts inactive, its 5 by 5 trigger surrounding the body.
        GameObject tornado = Make("Tornado", fighter.transform, false);
        tornado.tag = "Tornado";
        Box(tornado, new Vector3(0, 1, 0), new Vector3(5, 2, 5), true);
        Characters(fighter.transform);
        return fighter;
    }

    static void Wall(float x, float z, float width, float depth)
    {
        // Walls are 10 high and centred at height 5, so each stands from 0 to 10, and all carry
        // the Bounds tag.
        GameObject wall = Make("Wall");
        wall.tag = "Bounds";
        wall.transform.position = new Vector3(x, 5, z);
        Box(wall, Vector3.zero, new Vector3(width, 10, depth), false);
    }

    static void GameScene()
    {
        Transform canvas = Make("Canvas").transform;
        InGameUIManager ui = Make("InGameUIManager").AddComponent<InGameUIManager>();
        // The joystick sits at (200, 200); Shell's drag command measures from this position.
        Make("Joystick", canvas).AddComponent<VirtualJoystick>().transform.position = new Vector3(200, 200, 0);
        ButtonObject("AttackButton", canvas, ui.AttackButtonPressed);
        ui.teleportButton = ButtonObject("TeleportButton", canvas, ui.TeleportButtonPressed);
        ui.teleportImage = ui.teleportButton.GetComponent<Image>();
        ui.powerAttackButton = ButtonObject("PowerAttackButton", canvas, ui.PowerAttackButtonPressed);
        ui.rageFillBar = ui.powerAttackButton.GetComponent<Image>();
        ButtonObject("PauseButton", canvas, ui.PauseButtonPressed);
        ui.pausePanel = Make("PausePanel", canvas);
        ui.muteConditionImage = ButtonObject("MuteButton", ui.pausePanel.transform, ui.MuteButtonPressed).GetComponent<Image>();
        ButtonObject("QuitButton", ui.pausePanel.transform, ui.QuitButtonPressed);
        ButtonObject("RestartButton", ui.pausePanel.transform, ui.RestartButtonPressed);
        ui.soundOnImage = Asset<Sprite>("SoundOn");
        ui.soundOfImage = Asset<Sprite>("SoundOff");
        ui.startingCountdownText = Label("StartingCountdown", canvas);
        ui.roundCountDownText = Label("RoundCountdown", canvas);
        ui.incomeTextGO = Label("IncomeText", canvas).gameObject;
        // The income label exists from the start but stays inactive.
        ui.incomeTextGO.SetActive(false);
        ui.singleLbItem = new List<InGameLBItem>();
        // Five rows, LB1 to LB5, are added to singleLbItem in that order; each starts inactive
        // with its own rank, name and score labels and two backgrounds.
        for (int i = 1; i <= 5; i++)
        {
            InGameLBItem row = Make("LB" + i, canvas, false).AddComponent<InGameLBItem>();
            row.itemBg = row.gameObject.AddComponent<Image>();
            row.rankText = Label("LB" + i + "Rank", row.transform);
            row.nameText = Label("LB" + i + "Name", row.transform);
            row.scoreText = Label("LB" + i + "Score", row.transform);
            row.defaultBg = Asset<Sprite>("RowDefault");
            row.playerBg = Asset<Sprite>("RowPlayer");
            ui.singleLbItem.Add(row);
        }
        GameObject end = Make("EndGamePanel", canvas, false);
        // The chained assignment stores the same RewardSysem in ui.rewardSystem and in reward.
        RewardSysem reward = ui.rewardSystem = end.AddComponent<RewardSysem>();
        ui.endGamePanel = end;
        reward.currentKills = Label("Kills", end.transform);
        reward.currentOrder = Label("Order", end.transform);
        reward.gainedKanji = Label("GainedKanji", end.transform);
        reward.currentKanji = Label("CurrentKanji", end.transform);
        reward.currentScore = Label("CurrentScore", end.transform);
        reward.doubleRewardButton = ButtonObject("DoubleRewardButton", end.transform, reward.DoubleYourRewardButtonPressed).gameObject;
        // The end panel's three buttons: double reward, home (the same QuitButtonPressed as the
        // pause menu's Quit) and play again (RestartButtonPressed).
        ui.endGameButtons = new[] { reward.doubleRewardButton,
            ButtonObject("HomeButton", end.transform, ui.QuitButtonPressed).gameObject,
            ButtonObject("PlayAgainButton", end.transform, ui.RestartButtonPressed).gameObject };

        // Each wall is 1 thick with its centre 25.5 from the middle, so its inner face is at 25
        // and the four enclose a 50 by 50 floor; the 52 length overlaps at the corners.
        Wall(0, 25.5f, 52, 1);
        Wall(0, -25.5f, 52, 1);
        Wall(25.5f, 0, 1, 52);
        Wall(-25.5f, 0, 1, 52);
        GameObject spawnEffect = Effect("SpawnEffect"), deathEffect = Effect("DeathEffect"), rebornEffect = Effect("RebornEffect");
        // The coin root has no collider; its child CoinTrigger carries the unit trigger box tagged
        // Bonus. The root is passed to Engine.Prefab and stored in manager.coin.
        GameObject coin = Make("Coin");
        GameObject coinTrigger = Make("CoinTrigger", coin.transform);
        coinTrigger.tag = "Bonus";
        Box(coinTrigger, Vector3.zero, Vector3.one, true);
        Engine.Prefab(coin);
        // One controller and one avatar serve both the opponent and the player.
        RuntimeAnimatorController controller = Controller();
        Avatar avatar = Asset<Avatar>("Avatar");

        GameObject opponent = Fighter("Opponent", controller);
        OpponentController bot = opponent.AddComponent<OpponentController>();
        bot.playerStats = opponent.GetComponent<PlayerStats>();
        bot.deathEffect = deathEffect;
        bot.rebornEffect = rebornEffect;
        // Tornado serves as the power attack effect, and Sword's box as the sword collider.
        bot.powerAttackEffect = opponent.transform.GetChild(1).gameObject;
        bot.swordCollider = opponent.transform.GetChild(0).GetComponent<BoxCollider>();
        bot.charactersParent = opponent.transform.GetChild(2);
        bot.controller = controller;
        bot.avatar = avatar;
        // A name label 3 units above the opponent, added after Characters so it is child 3 and the
        // GetChild indices above stay valid.
        GameObject nameLabel = Make("NameText", opponent.transform);
        nameLabel.transform.localPosition = new Vector3(0, 3, 0);
        bot.nameText = nameLabel.AddComponent<TextMesh>();
        nameLabel.AddComponent<IndependentRotation>();
        // The opponent is passed to Engine.Prefab and also given to OpponentManager.opponent
        // below.
        Engine.Prefab(opponent);

        GameObject player = Fighter("Player", controller);
        player.transform.position = new Vector3(0, 0, -5);
        PlayerController playerController = ui.playerController = player.AddComponent<PlayerController>();
        playerController.playerStats = player.GetComponent<PlayerStats>();
        // Only this fighter's PlayerStats is marked as the local player.
        playerController.playerStats.isLocalPlayer = true;
        playerController.deathEffect = deathEffect;
        playerController.rebornEffect = rebornEffect;
        playerController.powerAttackEffect = player.transform.GetChild(1).gameObject;
        playerController.swordCollider = player.transform.GetChild(0).GetComponent<BoxCollider>();
        playerController.charactersParent = player.transform.GetChild(2);
        playerController.controller = controller;
        playerController.avatar = avatar;
        playerController.playerMat = Asset<Material>("PlayerMaterial");
        playerController.playerDeathMat = Asset<Material>("DeathMaterial");

        // The camera sits at (0, 15, -15), behind and above the player's start at (0, 0, -5), with
        // CameraFollow pointed at the player.
        MainCamera(new Vector3(0, 15, -15)).AddComponent<CameraFollow>().player = player;
        OpponentManager opponents = Make("OpponentManager").AddComponent<OpponentManager>();
        opponents.opponent = opponent;
        opponents.spawnEffect = spawnEffect;
        opponents.firstPlayerStar = Make("LeaderStar");
        // GameManager is built last, and its fields point at the coin, opponents, player and UI
        // made above.
        GameManager manager = Make("GameManager").AddComponent<GameManager>();
        manager.coin = coin;
        manager.oppManager = opponents;
        manager.randomNames = Make("RandomNames").AddComponent<RandomNames>();
        manager.coinsParent = Make("Coins").transform;
        manager.spawningPointParent = Make("SpawningPoints").transform;
        manager.playerController = playerController;
        manager.inGameUIManager = ui;
    }
}
