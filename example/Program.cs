// The start: does only the engine's and the scene's part. It builds the scene's objects, sets what
// the scene's inspector would set, then runs the engine stand-in's host on standard input.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    static void Main()
    {
        // The whole scene is built before Host.Run starts reading standard input, so every field a
        // control reads in Start or in a click handler is already assigned by then.
        BuildScene();
        Host.Run(System.Console.In);
    }

    /// <summary>
    /// Creates a named object under parent and sets its position relative to that parent; a null
    /// parent makes it a root object, and x, y and z default to 0.
    /// </summary>
    static GameObject New(string name, Transform parent, float x = 0f, float y = 0f, float z = 0f)
    {
        var g = new GameObject(name);
        g.transform.parent = parent;
        g.transform.localPosition = new Vector3(x, y, z);
        return g;
    }

    /// <summary>
    /// Every component made this way gets a GameObject of its own, named after the name given,
    /// placed at the parent's origin.
    /// </summary>
    static T Add<T>(string name, Transform parent) where T : Component, new() => New(name, parent).AddComponent<T>();

    static Button Button(string name, Transform parent) => Add<Button>(name, parent);

    static Text Text(string name, Transform parent, string text = "")
    {
        Text t = Add<Text>(name, parent);
        t.text = text;
        return t;
    }

    static Image Image(string name, Transform parent, string sprite)
    {
        Image image = Add<Image>(name, parent);
        image.sprite = new Sprite(sprite);
        return image;
    }

    /// <summary>
    /// The fill Image is a child of the bar's own object and is named with a "Fill" suffix, so
    /// "SelfHealthBar" gets "SelfHealthBarFill". BarControl.ChangeValue sets fillAmount on exactly
    /// this image.
    /// </summary>
    static BarControl Bar(string name, Transform parent)
    {
        BarControl bar = Add<BarControl>(name, parent);
        bar.fillImage = Image(name + "Fill", bar.transform, "BarFill");
        return bar;
    }

    // 一个有画布组的界面
    static T Panel<T>(string name, Transform parent) where T : Component, new()
    {
        T panel = Add<T>(name, parent);
        // The CanvasGroup goes on the same object as the panel component, because CriteControl,
        // ResultControl, SettingControl and StartGameControl fetch it with GetComponent in Start
        // and show or hide themselves through its alpha and blocksRaycasts.
        panel.gameObject.AddComponent<CanvasGroup>();
        return panel;
    }

    static GameHUDControl HUD(string side, Transform parent)
    {
        // Every name is prefixed with side, so "Enemy" gives "EnemyHUD", "EnemyNameText",
        // "EnemyHealthBar" and "EnemyEnergyBar". The Self and Enemy HUDs are built the same way.
        GameHUDControl hud = Add<GameHUDControl>(side + "HUD", parent);
        hud.headPhotoImage = Add<Image>(side + "HeadPhotoImage", hud.transform);
        hud.nameText = Text(side + "NameText", hud.transform);
        hud.healthBarControl = Bar(side + "HealthBar", hud.transform);
        hud.energyBarControl = Bar(side + "EnergyBar", hud.transform);
        return hud;
    }

    // 特效Prefab，到时自动销毁
    static GameObject Effect(string name, Transform parent, float destroyTime)
    {
        // Sets the delay that AutoDestroyControl uses on this template. The GameObject is returned
        // because that is what callers later clone with Instantiate, as the gyros' Explode does
        // with explosionP.
        AutoDestroyControl effect = Add<AutoDestroyControl>(name, parent);
        effect.destroyTime = destroyTime;
        return effect.gameObject;
    }

    public static void BuildScene()
    {
        Host.Clear();
        // Camera is added next to CameraControl, and later lines reach this object only through
        // Camera.main, including the CameraControl handed to GameControl.
        Add<CameraControl>("MainCamera", null).gameObject.AddComponent<Camera>();
        Camera.main.transform.position = new Vector3(0f, 50f, 0f);
        AudioSource music = Add<AudioSource>("BackgroundMusic", null);
        ADControl aDControl = Add<ADControl>("AD", null);
        GroundControl ground = Add<GroundControl>("Ground", null);
        ground.gameObject.AddComponent<SpriteRenderer>();
        // RandomGround picks one of these three sprites and shows it on the SpriteRenderer added
        // just above.
        ground.groundSpritesList = new List<Sprite> { new Sprite("Ground0"), new Sprite("Ground1"), new Sprite("Ground2") };
        // The two spawn points sit 20 units apart along x, with the player's on the negative side.
        Transform selfSpawn = New("SelfGyroSpawnPoint", null, -10f).transform;
        Transform enemySpawn = New("EnemyGyroSpawnPoint", null, 10f).transform;

        // Prefab（不激活）
        GameObject prefabs = New("Prefabs", null);
        // Deactivating the parent keeps every template below it inactive in the hierarchy, so none
        // of their Start or Update methods run. Clones that Instantiate places elsewhere keep
        // their own active flag.
        prefabs.SetActive(false);
        GameObject explosionP = Effect("Explosion", prefabs.transform, 2f);
        GameObject criteTextP = Effect("CriteText", prefabs.transform, 1f);
        // The crit text template is an auto-destroying effect that carries a Text component; the
        // same object is handed to GameControl as criteTextP.
        criteTextP.AddComponent<Text>().text = "暴击！";

        Transform canvas = New("Canvas", null).transform;

        // 游戏场景
        GameControl game = Add<GameControl>("Game", canvas);
        game.gameObject.AddComponent<RectTransform>();
        game.returnButton = Button("GameReturnButton", game.transform);
        game.settingButton = Button("GameSettingButton", game.transform);
        game.selfGameHUDControl = HUD("Self", game.transform);
        game.enemyGameHUDControl = HUD("Enemy", game.transform);
        game.lockPosToggle = Add<Toggle>("LockPosToggle", game.transform);
        game.virtualJoystickControl = Add<VirtualJoystickControl>("Joystick", game.transform);
        // Canvas and Game both sit at the origin, so this is also the world position that
        // VirtualJoystickControl.OnDrag subtracts from the pointer position.
        game.virtualJoystickControl.transform.localPosition = new Vector3(200f, 300f, 0f);
        game.fireButton = Button("FireButton", game.transform);
        game.iceButton = Button("IceButton", game.transform);
        game.godButton = Button("GodButton", game.transform);
        game.fireBallP = Effect("FireBall", prefabs.transform, 1f);
        game.iceP = Effect("Ice", prefabs.transform, 1f);
        game.electroP = Effect("Electro", prefabs.transform, 1f);
        game.criteTextP = criteTextP;
        game.groundControl = ground;
        game.selfGyroSpawnPointT = selfSpawn;
        game.enemyGyroSpawnPoint = enemySpawn;
        game.cameraControl = Camera.main.GetComponent<CameraControl>();
        // Builds 12 player gyro templates and 12 enemy gyro templates, all sharing the one
        // explosion template. The order of the lists matters: an index into enemyGyroPsList is
        // also used to pick the enemy's sprite.
        for (int i = 0; i < 12; i++)
        {
            SelfGyroControl self = Add<SelfGyroControl>("SelfGyro" + i, prefabs.transform);
            self.explosionP = explosionP;
            game.selfGyroPsList.Add(self.gameObject);
            EnemyGyroControl enemy = Add<EnemyGyroControl>("EnemyGyro" + i, prefabs.transform);
            enemy.explosionP = explosionP;
            game.enemyGyroPsList.Add(enemy.gameObject);
        }
        // The crit panel is a child of Game, so it is placed together with the match UI and not as
        // a screen of its own on the canvas.
        game.criteControl = Panel<CriteControl>("Crite", game.transform);
        game.criteControl.criteButton = Button("CriteButton", game.criteControl.transform);

        // 开始游戏界面
        StartGameControl start = Panel<StartGameControl>("StartGame", canvas);
        // The start screen and the game link to each other because each one hands control back to
        // the other.
        game.startGameControl = start;
        start.gameControl = game;
        start.aDControl = aDControl;
        start.gyroImage = Add<Image>("GyroImage", start.transform);
        start.playerNameText = Text("PlayerNameText", start.transform);
        start.rankCodeText = Text("RankCodeText", start.transform);
        start.starsCountText = Text("StarsCountText", start.transform);
        start.doubleStarsText = Text("DoubleStarsText", start.transform);
        start.gyroBaseButton = Button("GyroBaseButton", start.transform);
        start.settingButton = Button("StartSettingButton", start.transform);
        start.doubleStarsButton = Button("DoubleStarsButton", start.transform);
        start.returnButton = Button("StartReturnButton", start.transform);
        start.startGameButton = Button("StartGameButton", start.transform);
        // Gives 12 sprites, EnemyGyro0 to EnemyGyro11. This count has to match enemyGyroPsList,
        // since StartGameControl draws an index from that list and then uses the same index here.
        start.enemyGyroSpritesList = Enumerable.Range(0, 12).Select(i => new Sprite("EnemyGyro" + i)).ToList();
        // The start button picks one of these names at random for each match.
        start.enemyNamesList = new List<string> { "小明", "小红", "阿强", "大卫" };

        // 陀螺仓库
        GyroBaseControl gyroBase = Panel<GyroBaseControl>("GyroBase", canvas);
        start.gyroBaseControl = gyroBase;
        gyroBase.startGameControl = start;
        gyroBase.returnButton = Button("GyroBaseReturnButton", gyroBase.transform);
        gyroBase.settingButton = Button("GyroBaseSettingButton", gyroBase.transform);
        gyroBase.scrollRect = Add<ScrollRect>("GyroScrollView", gyroBase.transform);
        for (int i = 0; i < 12; i++)
        {
            string name = "GyroItem" + i;
            // The items are children of the scroll view and are added to gyroItemControlsList in
            // order, so list index i is item GyroItem i.
            GyroItemControl item = Add<GyroItemControl>(name, gyroBase.scrollRect.transform);
            item.showImage = Image(name + "ShowImage", item.transform, "Gyro" + i);
            item.attackBarControl = Bar(name + "AttackBar", item.transform);
            item.defenseBarControl = Bar(name + "DefenseBar", item.transform);
            item.healthBarControl = Bar(name + "HealthBar", item.transform);
            item.playButton = Button(name + "PlayButton", item.transform);
            item.lockImageG = Image(name + "LockImage", item.transform, "Lock").gameObject;
            // Only item 0 has no unlock progress bar. Every other item gets one, with the fill
            // image and text that ProgressBarControl writes to.
            if (i > 0)
            {
                item.unlockProgressBarControl = Add<ProgressBarControl>(name + "UnlockProgressBar", item.transform);
                item.unlockProgressBarControl.fillImage = Image(name + "UnlockProgressFill", item.unlockProgressBarControl.transform, "BarFill");
                item.unlockProgressBarControl.progressText = Text(name + "UnlockProgressText", item.unlockProgressBarControl.transform);
            }
            gyroBase.gyroItemControlsList.Add(item);
        }

        // 游戏结果
        ResultControl result = Panel<ResultControl>("Result", canvas);
        // The result panel uses start and gyroBase to refresh the store's unlock progress, to
        // save, and to return to the start screen.
        game.resultControl = result;
        result.startGameControl = start;
        result.gyroBaseControl = gyroBase;
        result.resultText = Text("ResultText", result.transform);
        result.rankCodeText = Text("ResultRankCodeText", result.transform);
        result.starsCountText = Text("ResultStarsCountText", result.transform);
        result.returnButton = Button("ResultReturnButton", result.transform);

        // 注册/登录
        LoginControl login = Panel<LoginControl>("Login", canvas);
        start.loginControl = login;
        login.startGameControl = start;
        login.gyroBaseControl = gyroBase;
        login.resultControl = result;
        login.aDControl = aDControl;
        login.quitButton = Button("QuitButton", login.transform);
        login.settingButton = Button("LoginSettingButton", login.transform);
        // The player name typed here is read by LoginControl when the enter button is pressed.
        login.playerNameInputField = Add<InputField>("PlayerNameInputField", login.transform);
        login.enterGameButton = Button("EnterGameButton", login.transform);

        // 设置
        SettingControl setting = Panel<SettingControl>("Setting", canvas);
        setting.backgroundMusicAudioSource = music;
        setting.backgroundMusicToggle = Add<Toggle>("BackgroundMusicToggle", setting.transform);
        // isOn is set before SettingControl.Start adds its onValueChanged listener, so this mutes
        // nothing. The music begins unmuted, which matches the toggle being on.
        setting.backgroundMusicToggle.isOn = true;
        setting.closeButton = Button("SettingCloseButton", setting.transform);
        // A single Setting panel is shared: the setting buttons on the game, start, store and
        // login screens all open this same instance.
        game.settingControl = setting;
        start.settingControl = setting;
        gyroBase.settingControl = setting;
        login.settingControl = setting;
    }
}
