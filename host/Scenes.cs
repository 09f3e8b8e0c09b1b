/*
 * Builds each scene as a tree of GameObjects and fills their components' fields in code, with
 * Build as the one entry that the host hands to Engine. Menu builds the shop, the character
 * pickers, the music and the social panel. Game builds the arena, three fighter prefabs, bullets,
 * a bomb and the controllers that reference them, and adds network parts only when online. Every
 * helper creates objects through Make, so tag, parent, local position and active state are set the
 * same way throughout. The two arrays pair each character name with its price by index.
 */
using Photon.Pun;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds in code what the engine would load from the scenes and prefabs: scene 0 "Menu", scene 1
/// "Game" (local match) and scene 2 "Online". Art is left out; materials are named placeholders.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The order is the build index: Menu is 0, Game 1, Online 2.
    /// </summary>
    public static readonly string[] Names = { "Menu", "Game", "Online" };

    // The characters in allMans, with their prices.
    static readonly string[] Characters = { "Man1", "Man2", "Man3" };
    /// <summary>
    /// Matched to Characters by index, so Man2 costs 1500. Mans reads Prices[i] for each character,
    /// so both arrays must keep the same length.
    /// </summary>
    static readonly int[] Prices = { 1000, 1500, 2500 };

    public static void Build(int index)
    {
        if (index == 0)
        {
            Menu();
        }
        else
        {
            // Any index other than 0 builds the arena, and only 2 adds the network parts, so 1
            // gives a local match.
            Game(index == 2);
        }
    }

    static GameObject Make(string name, GameObject parent = null, bool active = true, string tag = "Untagged", float x = 0, float y = 0)
    {
        GameObject go = new GameObject(name);
        go.tag = tag;
        if (parent != null)
        {
            // With worldPositionStays false, the x and y below are offsets from the parent; a null
            // parent leaves a root at those coordinates.
            go.transform.SetParent(parent.transform, false);
        }
        // z is always 0, so every object lies in the XY plane.
        go.transform.localPosition = new Vector3(x, y, 0);
        // The active state is applied last. A caller that passes false still adds components to an
        // inactive object.
        go.SetActive(active);
        return go;
    }

    static Text Label(string name, GameObject parent = null)
    {
        return Make(name, parent).AddComponent<Text>();
    }

    static GameObject ButtonObject(string name, GameObject parent = null, bool active = true)
    {
        GameObject go = Make(name, parent, active);
        go.AddComponent<Button>();
        return go;
    }

    static Collider AddCollider(GameObject go, bool trigger)
    {
        Collider c = go.AddComponent<Collider>();
        c.isTrigger = trigger;
        return c;
    }

    static GameObject[] Mans(GameObject parent, bool online)
    {
        GameObject[] mans = new GameObject[Characters.Length];
        for (int i = 0; i < mans.Length; i++)
        {
            // Each character starts inactive; the caller or ManPrefScript decides which one shows.
            mans[i] = Make(Characters[i], parent, false);
            ChangeSkin skin = mans[i].AddComponent<ChangeSkin>();
            skin.price = Prices[i];
            skin.skin1 = new Material(Characters[i] + "Skin1");
            skin.skin2 = new Material(Characters[i] + "Skin2");
            // The renderer starts on skin1, the same Material object that ChangeSkin holds.
            mans[i].AddComponent<Renderer>().material = skin.skin1;
            mans[i].AddComponent<AudioSource>();
            if (online)
            {
                mans[i].AddComponent<PhotonView>();
            }
        }
        return mans;
    }

    // A character picker's figure in the menu.
    static GameObject Figure(string name, GameObject parent, bool firstShown)
    {
        GameObject figure = Make(name, parent);
        ManPrefScript man = figure.AddComponent<ManPrefScript>();
        man.menu = true;
        man.allMans = Mans(figure, false);
        // The shop's player figure starts with no character shown, while the two multiplayer
        // pickers show Man1.
        man.allMans[0].SetActive(firstShown);
        return figure;
    }

    static void Menu()
    {
        MenuController menu = Make("MenuController").AddComponent<MenuController>();
        menu.MoneyTXT = Label("MoneyTXT");
        menu.PriceTXT = Label("PriceTXT");
        menu.player = Figure("player", null, false);
        menu.player.AddComponent<RotateInMenu>();
        menu.lockedIMG = Make("lockedIMG");
        menu.unlockedIMG = Make("unlockedIMG");
        menu.BuyButton = ButtonObject("BuyButton");
        menu.BuySkinButton = ButtonObject("BuySkinButton");
        menu.ButtonSkin2 = ButtonObject("ButtonSkin2");
        menu.MultiplayerCanvas = Make("MultiplayerCanvas");
        menu.player1 = Figure("player1", menu.MultiplayerCanvas, true);
        menu.player2 = Figure("player2", menu.MultiplayerCanvas, true);

        GameObject music = Make("AudioOpt", tag: "audioOpt");
        music.AddComponent<AudioOpt>();
        music.AddComponent<DontDestroyAudio>();
        music.AddComponent<AudioSource>();

        GameObject social = Make("Social");
        Animator animator = social.AddComponent<Animator>();
        animator.SetInteger("Start", 0);
        animator.SetInteger("End", 0);
        RoflanSocialKostul kostul = Make("RoflanSocialKostul", social).AddComponent<RoflanSocialKostul>();
        // All four social buttons start hidden under Social.
        kostul.Buttons = new GameObject[] { ButtonObject("VK", social, false), ButtonObject("Facebook", social, false), ButtonObject("Instagram", social, false), ButtonObject("YouTube", social, false) };
        kostul.HideButtons = Make("HideButtons", social);
        kostul.HideButtons.AddComponent<Animator>().SetInteger("End", 0);

        Make("ChartboostAdListener").AddComponent<ChartboostAdListener>();
    }

    static void Game(bool online)
    {
        // Ground sits at y -2 and Death far below at y -12. Train is at x -14 and TrainDeath at x
        // 14. Each has a collider whose isTrigger stays false, so all four are solid.
        Make("Ground", tag: "Ground", y: -2).AddComponent<Collider>();
        Make("Death", tag: "Death", y: -12).AddComponent<Collider>();
        Make("Train", tag: "Train", x: -14).AddComponent<Collider>();
        Make("TrainDeath", tag: "TrainDeath", x: 14).AddComponent<Collider>();
        // Only Level1 starts active.
        GameObject[] levels = { Make("Level1"), Make("Level2", active: false), Make("Level3", active: false) };
        Make("Player1 Scored!");
        Make("Player2 Scored!");
        Make("AI Scored!");

        // Only player 1's prefab takes the online flag. Player 2 and the bot are always built
        // offline, without PhotonViews.
        GameObject playerPrefab = Fighter("Player", "Player", "ShootPointPlayer", 1, online);
        GameObject bomb = Bomb();
        PlayerController controller = Make("PlayerController").AddComponent<PlayerController>();
        // The two flags name the owner: PlayerBullet is player 1's, PlayerBullet2 player 2's, and
        // EnemyBullet sets neither.
        controller.PlayerBullet = BulletPrefab("PlayerBullet", true, false);
        controller.PlayerBullet2 = BulletPrefab("PlayerBullet2", false, true);
        controller.EnemyBullet = BulletPrefab("EnemyBullet", false, false);
        // Single-player objects start active and their multiplayer counterparts inactive.
        controller.SinglePlayerContr = Make("SinglePlayerContr");
        controller.MultiplayerContr = Make("MultiplayerContr", active: false);
        controller.localControls = Make("localControls");
        Make("Shoot", controller.localControls).AddComponent<Shoot>().Online = online;
        controller.jump = ButtonObject("jump", controller.localControls).GetComponent<Button>();
        controller.jump1 = ButtonObject("jump1", controller.localControls).GetComponent<Button>();
        controller.multiplayerControls = Make("multiplayerControls", active: false);
        Make("Shoot2", controller.multiplayerControls).AddComponent<Shoot2>();
        controller.jump2 = ButtonObject("jump2", controller.multiplayerControls).GetComponent<Button>();
        controller.levels = levels;

        GameController game = Make("GameController").AddComponent<GameController>();
        game.loading = Make("loading", active: false);
        game.RestartBTN = ButtonObject("RestartBTN");
        game.MainMenuBTN = ButtonObject("MainMenuBTN");
        game.MysCore = Label("MysCore");
        // Both score labels carry animators that start disabled.
        game.MysCore.gameObject.AddComponent<Animator>().enabled = false;
        game.EnemyScore = Label("EnemyScore");
        game.EnemyScore.gameObject.AddComponent<Animator>().enabled = false;
        game.levelOver = Make("levelOver", active: false);
        game.victoryImage = new GameObject[] { Make("victoryImage0", game.levelOver, false), Make("victoryImage1", game.levelOver, false), Make("victoryImage2", game.levelOver, false) };
        game.GameOverMoneyTXT = Label("GameOverMoneyTXT", game.levelOver);
        game.playerPrefab = playerPrefab;
        game.player2Prefab = Fighter("Player2", "Player2", "ShootPointPlayer2", 2, false);
        game.BotPrefab = Fighter("Bot", "Enemy", "Untagged", 0, false);
        // Player 1 waits at x -5; player 2 and the bot share x 5.
        game.playerPos = Make("playerPos", x: -5).transform;
        game.player2Pos = Make("player2Pos", x: 5).transform;
        game.BotPos = Make("BotPos", x: 5).transform;

        Tutorial tutorial = Make("Tutorial").AddComponent<Tutorial>();
        tutorial.b1 = Make("b1", tutorial.gameObject, false);
        tutorial.b2 = Make("b2", tutorial.gameObject, false);
        tutorial.b3 = Make("b3", tutorial.gameObject, false);

        BombSpawner spawner = Make("BombSpawner").AddComponent<BombSpawner>();
        spawner.prefabBomb = bomb;
        spawner.points = new GameObject[] { Make("point1", spawner.gameObject, x: -4, y: 8), Make("point2", spawner.gameObject, x: 4, y: 8) };
        spawner.Multiplayer = online;

        Make("DisableIfMulti").AddComponent<DisableIfMulti>().money = false;
        Make("DisableIfMultiMoney").AddComponent<DisableIfMulti>().money = true;

        if (online)
        {
            GameControllerMP network = Make("GameControllerMP").AddComponent<GameControllerMP>();
            network.playerPrefab = playerPrefab;
            network.spawnPoints = new Transform[] { Make("spawnPoint1", x: -5).transform, Make("spawnPoint2", x: 5).transform };
            controller.gameControllerMP = network;
            // GameControllerMP.Start spawns through PhotonNetwork.Instantiate by
            // playerPrefab.name, so each prefab is keyed by its own name, here "Player".
            PhotonNetwork.prefabs[playerPrefab.name] = playerPrefab;
            PhotonNetwork.prefabs[controller.PlayerBullet.name] = controller.PlayerBullet;
            PhotonNetwork.prefabs[bomb.name] = bomb;
        }
    }

    // side: 1 player, 2 player 2, 0 the bot.
    static GameObject Fighter(string name, string tag, string shootPointTag, int side, bool online)
    {
        GameObject fighter = Make(name, tag: tag);
        fighter.AddComponent<Rigidbody>();
        fighter.AddComponent<AudioSource>();
        // The body has one solid and one trigger collider, so a touch against a solid object
        // raises both trigger and collision messages.
        AddCollider(fighter, false);
        AddCollider(fighter, true);
        ActionMan action = fighter.AddComponent<ActionMan>();
        ManPrefScript man = fighter.AddComponent<ManPrefScript>();
        man.BOT = side == 0;
        man.allMans = Mans(fighter, online);
        man.destroyModel = Make("destroyModel", fighter, false);
        // destroyModel starts inactive with two Rigidbody pieces under it.
        man.destroyModels = new GameObject[] { Make("piece1", man.destroyModel), Make("piece2", man.destroyModel) };
        foreach (GameObject piece in man.destroyModels)
        {
            piece.AddComponent<Rigidbody>();
        }

        GameObject hand = Make("Hand", fighter, x: -0.5f, y: 0.5f);
        // At rest player 1 aims to +X; player 2 and the bot aim to -X, and their -Y turn stays in the play plane.
        hand.transform.localRotation = side == 1 ? Quaternion.Euler(0, 0, 180) : Quaternion.Euler(90, 0, 0);
        hand.AddComponent<HingeJoint>();
        hand.AddComponent<Rigidbody>();
        // ShootPoint hangs one unit out along the hand. The bot's shoot point is tagged
        // "Untagged".
        GameObject shootPoint = Make("ShootPoint", hand, tag: shootPointTag, x: -1);
        man.ShootPoint = shootPoint.transform;
        GameObject muzzle = Make("Muzzle", fighter, x: -1.5f, y: 0.5f);
        muzzle.AddComponent<ParticleSystem>();
        // Only the bot's ActionMan receives the hand, shoot point and muzzle.
        if (side == 0)
        {
            action.BOT = true;
            action.botHand = hand.transform;
            action.botShootPoint = shootPoint.transform;
            action.AiMuzzle = muzzle;
        }

        GameObject feet = Make("Feet", fighter, y: -1);
        feet.AddComponent<CheckGround>();
        AddCollider(feet, true);
        setmypos follow = feet.AddComponent<setmypos>();
        // The feet's setmypos points back at the fighter's own transform.
        follow.MyPose = fighter.transform;
        follow.feet = true;
        follow.Online = online;
        if (online)
        {
            // Online, the feet also get a Rigidbody and a PhotonView, and the death detector gets
            // a PhotonView below.
            feet.AddComponent<Rigidbody>();
            feet.AddComponent<PhotonView>();
        }

        GameObject head = Make("Head", fighter, y: 1);
        head.AddComponent<HeadDetector>();
        AddCollider(head, true);

        GameObject deathDetector = Make("DeathDetector", fighter);
        DetectDeath death = deathDetector.AddComponent<DetectDeath>();
        // At most one of player and player2 is true; for the bot both stay false.
        death.player = side == 1;
        death.player2 = side == 2;
        deathDetector.AddComponent<AudioSource>();
        AddCollider(deathDetector, true);
        if (online)
        {
            deathDetector.AddComponent<PhotonView>();
        }
        Engine.MarkPrefab(fighter);
        return fighter;
    }

    static GameObject BulletPrefab(string name, bool playerBullet, bool player2Bullet)
    {
        GameObject go = Make(name);
        Bullet bullet = go.AddComponent<Bullet>();
        bullet.playerBullet = playerBullet;
        bullet.player2Bullet = player2Bullet;
        // The box collider's isTrigger stays false, so a bullet is solid.
        go.AddComponent<BoxCollider>();
        bullet.bloodHit = Make("bloodHit", go, false);
        Engine.MarkPrefab(go);
        return go;
    }

    static GameObject Bomb()
    {
        GameObject go = Make("Bomb");
        BombBOOM boom = go.AddComponent<BombBOOM>();
        // coll keeps the bomb's solid collider; the only trigger sits on BombChild.
        boom.coll = AddCollider(go, false);
        go.AddComponent<Renderer>().material = new Material("Bomb");
        // The bomb's AudioSource starts disabled, so Play on it logs instead of counting a play.
        go.AddComponent<AudioSource>().enabled = false;
        boom.expl = Make("expl", go, false);
        ExplodeOnEnable explode = boom.expl.AddComponent<ExplodeOnEnable>();
        // expl starts inactive with two Rigidbody pieces, which ExplodeOnEnable holds in r.
        explode.r = new Rigidbody[] { Make("piece1", boom.expl).AddComponent<Rigidbody>(), Make("piece2", boom.expl).AddComponent<Rigidbody>() };
        boom.fire = Make("fire", go, false);
        GameObject child = Make("BombChild", go);
        child.AddComponent<BombChild>();
        child.AddComponent<Renderer>().material = new Material("BombChild");
        AddCollider(child, true);
        Engine.MarkPrefab(go);
        return go;
    }
}
