using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

/// <summary>
/// Scene 1, "Game": what its scene file would hold, left of the rooms. The floor, the pit and its
/// kill zone, pickups and lava along the path left of the start, the player with its model, arm
/// and gun, the camera that follows it, the object pool and its prefabs, the HUD, pause and
/// game-over canvases and the managers. The rooms, enemies and everything at x > 3 come from
/// <see cref="GameRooms.Build"/>. OptionsManager and MusicManager come from the menu scene.
/// </summary>
public static class GameScene
{
    /// <summary>The pickups enemies drop: MedPickup, ArmourPickup, ShotgunPickup, MachineGun.</summary>
    public static GameObject[] PickupPrefabs;

    const int Terrain = 9, PlayerLayer = 11;

    public static void Build()
    {
        var blank = new Material("Blank");

        // ---- Geography: the floor's top is y = 0 from x = -36 to x = 400; left of it, the pit.
        var ground = Obj("Ground", position: new Vector3(182f, -0.5f, 0f), layer: Terrain);
        ground.Add<BoxCollider>(b => b.size = new Vector3(436f, 1f, 10f));
        ground.Add<MeshRenderer>(r => r.material = blank);
        var killZone = Obj("KillZone", position: new Vector3(-48f, -10f, 0f));
        killZone.Add<BoxCollider>(b => { b.isTrigger = true; b.size = new Vector3(24f, 4f, 10f); });
        killZone.Add<killscript>();

        // Pickups along the path left of the start, their trigger box at y = 1 (the player's body).
        PickupPrefabs = new[]
        {
            Pickup<MedPickup>("MedPickup", "Med", p => { p.amountToRotate = 2f; p.amountOfHealth = 25; }),
            Pickup<ArmourPickup>("ArmourPickup", "Armour", p => { p.amountToRotate = 2f; p.amountOfArmour = 25; }),
            Pickup<ShotgunPickup>("ShotgunPickup", "Shotgun", p => { p.amountToRotate = 2f; p.amountOfRounds = 10; }),
            Pickup<MachineGun>("MachineGun", "MachineGun", p => { p.amountToRotate = 2f; p.amountOfRounds = 30; }),
        };
        Place(PickupPrefabs[0], -4f);
        Place(PickupPrefabs[1], -7f);
        Place(PickupPrefabs[2], -10f);
        Place(PickupPrefabs[3], -13f);

        // A lava strip lying on the floor from x = -20 to x = -17, its top at y = 0.05.
        var lava = Obj("Lava", position: new Vector3(-18.5f, 0.025f, 0f), layer: Terrain);
        lava.Add<BoxCollider>(b => b.size = new Vector3(3f, 0.05f, 10f));
        lava.Add<MeshRenderer>(r => r.material = new Material("Lava"));
        lava.Add<LavaDamage>(l => l.damage = 10);

        // A shelter before the pit: the camera goes inside at x = -24 and back outside at x = -31.
        CameraSwitch("InsideTrigger", -24f, true);
        CameraSwitch("OutsideTrigger", -31f, false);

        // ---- The player, standing at x = 0 on the floor.
        var player = Obj("Player", position: Vector3.zero, tag: "Player", layer: PlayerLayer);
        player.Add<CharacterController>(c => { c.center = new Vector3(0f, 0.9f, 0f); c.height = 1.8f; c.radius = 0.3f; });

        var model = Obj("PlayerModel", player, layer: PlayerLayer);
        var body = Obj("Body", model, layer: PlayerLayer).Add<SkinnedMeshRenderer>(r => r.material = new Material("Skin"));
        var helmet = Obj("Helmet", model, layer: PlayerLayer).Add<SkinnedMeshRenderer>(r => r.material = new Material("Skin"));
        var rayObj = Obj("GroundRay", model, new Vector3(0f, 0.1f, 0f), layer: PlayerLayer);
        var hips = Obj("Hips", model, new Vector3(0f, 1f, 0f));
        hips.Add<Rigidbody>(r => r.isKinematic = true);
        hips.Add<BoxCollider>(b => b.size = new Vector3(0.4f, 0.3f, 0.3f));
        var head = Obj("Head", model, new Vector3(0f, 1.65f, 0f), layer: PlayerLayer);

        // The arm turns about the shoulder; the gun and the rifle end point along its +x.
        var arm = Obj("Arm", model, new Vector3(0f, 1.4f, 0f), layer: PlayerLayer);
        var gun = Obj("Gun", arm, new Vector3(0.3f, 1.4f, 0f), layer: PlayerLayer);
        var rifleEnd = Obj("RifleEnd", gun, new Vector3(0.9f, 1.4f, 0f), layer: PlayerLayer);
        var muzzleFlash = Obj("MuzzleFlash", gun, new Vector3(0.95f, 1.4f, 0f), layer: PlayerLayer, active: false);
        muzzleFlash.Add<MeshRenderer>(r => r.material = new Material("MuzzleFlash"));
        var aimPoint = Obj("AimPoint", gun, new Vector3(3f, 1.4f, 0f), layer: PlayerLayer);
        var leftHand = Obj("LeftHandMarker", gun, new Vector3(0.6f, 1.35f, 0f), layer: PlayerLayer);
        var rightHand = Obj("RightHandMarker", gun, new Vector3(0.3f, 1.3f, 0f), layer: PlayerLayer);
        gun.Add<AudioSource>();
        gun.Add<ShootingScript>(s =>
        {
            s.normalShotDelay = 0.3f; s.shotgunShotDelay = 0.6f; s.machinegunShotDelay = 0.1f;
            s.rifleEnd = rifleEnd; s.muzzleFlash = muzzleFlash; s.gunSound = Clip("GunShot", 0.4f);
        });
        arm.Add<AimScript>(a => { a.speed = 15f; a.head = head; a.gunPoint = aimPoint; a.player = model; });

        model.Add<Animator>();
        model.Add<AudioSource>();
        model.Add<AnimatorStats>(a => { a.player = model; a.playerRoot = player; a.rayObj = rayObj; a.distance = 0.3f; a.speed = 10f; });
        model.Add<IKHands>(k =>
        {
            k.leftHandMarker = leftHand; k.rightHandMarker = rightHand; k.headTarget = aimPoint; k.rootObj = player;
            k.step = Clip("Footstep", 0.3f);
        });
        model.Add<SkinSelector>(s => s.meshRenders = new[] { body, helmet });
        model.Add<PlayerSkinChanger>(s => s.meshRenders = new[] { body, helmet });

        // The lower body: a kinematic capsule switched off when the ragdoll takes over. It and the
        // ragdoll's hips stay on the Default layer: only the character controller is the player's
        // layer-11 body, so a pickup, the lava or the kill zone counts the player once.
        var bottom = Obj("PlayerBottom", player);
        bottom.Add<Rigidbody>(r => r.isKinematic = true);
        bottom.Add<CapsuleCollider>(c => { c.center = new Vector3(0f, 0.5f, 0f); c.radius = 0.3f; c.height = 1f; });

        player.Add<PlayerMovement>(m => { m.player = model; m.turnSpeed = 1000f; m.gravity = 30f; m.jumpSpeed = 12.5f; });
        player.Add<PlayerInput>();
        player.Add<PlayerManager>(m => m.weapon = gun);
        player.Add<PlayerDeath>(d =>
        {
            d.playerTop = player; d.playerBottom = bottom; d.cyborgTop = model; d.rigAss = hips;
            d.death = Clip("DeathScream", 1.5f);
            d.damageSounds = new[] { Clip("Grunt1", 0.5f), Clip("Grunt2", 0.5f), Clip("Grunt3", 0.5f) };
            d.pitch = 1f;
        });

        // ---- The camera follows the player (a child of its root, which never turns) and eases
        // its local position to the side the player leads.
        var camera = Obj("MainCamera", player, tag: "MainCamera");
        camera.transform.localPosition = new Vector3(3f, 2.5f, -12f);
        camera.transform.localRotation = Quaternion.Euler(5f, 0f, 0f);
        camera.Add<CameraLead>(c =>
        {
            c.leftPos = new Vector3(-3f, 2.5f, -12f); c.rightPos = new Vector3(3f, 2.5f, -12f); c.outsideRotation = new Vector3(5f, 0f, 0f);
            c.interiorLeftPOS = new Vector3(-1.5f, 2f, -7f); c.insideLeftRot = new Vector3(8f, 8f, 0f);
            c.interiorRightPOS = new Vector3(1.5f, 2f, -7f); c.insideRightRot = new Vector3(8f, -8f, 0f);
            c.speed = 5f;
        });

        // ---- The object pool.
        Obj("ObjectPool").Add<ObjectPool>(p => p.itemsToPool = new List<ObjectPoolItem>
        {
            PoolItem(BulletPrefab()), PoolItem(Hole("BulletHole")), PoolItem(Hole("BloodHole")),
            PoolItem(HitMarkerPrefab()), PoolItem(EnemyBulletPrefab()),
        });

        // ---- Screen: the HUD under GameUI, the pause screen, the debug overlay, game over.
        var canvas = Ui("GameCanvas", null);
        canvas.Add<Canvas>();
        var ui = Ui("GameUI", canvas);
        var scoreText = Label("ScoreText", ui, "0");
        var healthSlider = Slider("HealthSlider", ui, 100, 100);
        var armourSlider = Slider("ArmourSlider", ui, 100, 0);
        var ammoText = Label("AmmoText", ui, "0", active: false);
        var shotgunImage = Ui("ShotgunImage", ui, active: false).Add<Image>();
        var machineGunImage = Ui("MachineGunImage", ui, active: false).Add<Image>();
        var touchControls = Ui("TouchControls", ui);
        var leftStick = Ui("LeftStick", touchControls);
        leftStick.Add<Image>();
        var rightStick = Ui("RightStick", touchControls);
        rightStick.Add<Image>();
        var jumpControls = Ui("JumpControls", touchControls);
        jumpControls.Add<Image>();

        var tutorial = Ui("TouchTutorial", canvas);
        var leftNote = Label("LeftStickNote", tutorial, "Use the left stick to move").gameObject;
        var rightNote = Label("RightStickNote", tutorial, "Use the right stick to aim and shoot").gameObject;
        var jumpNote = Label("JumpNote", tutorial, "Press jump to jump").gameObject;
        tutorial.Add<TutorialTouch>(t =>
        {
            t.leftStick = leftStick; t.rightStick = rightStick; t.jumpControls = jumpControls;
            t.leftStickNote = leftNote; t.rightStickNote = rightNote; t.jumpNote = jumpNote;
        });

        var pause = Ui("PauseUI", canvas, active: false);
        Label("PausedText", pause, "Paused");
        Button("ResumeButton", pause, "Resume");

        var debug = Ui("DebugMenu", canvas);
        var fps = Label("FPSText", debug);
        var rooms = Label("RoomsText", debug);
        var timer = Label("TimerText", debug);
        var enemies = Label("EnemiesText", debug);
        debug.Add<DebugMenu>(d => { d.display_Text = fps; d.roomSpawner_Text = rooms; d.timerText = timer; d.enemyText = enemies; });

        var gameOver = Ui("GameOverCanvas", null, active: false);
        gameOver.Add<Canvas>();
        Label("GameOverTitle", gameOver, "Game Over");
        var gameOverScore = Label("GameOverScore", gameOver, "0");
        var gameOverCredits = Label("GameOverCredits", gameOver, "0");
        Button("ReturnToMenuButton", gameOver, "Return to menu");
        Button("WatchAdButton", gameOver, "Watch an ad");

        // ---- Managers.
        var tracker = Obj("ScoreTracker");
        tracker.Add<ScoreTracker>(s =>
        {
            s.health = 100; s.armour = 0;
            s.scoreBoardText = scoreText; s.healthSlider = healthSlider; s.armourSlider = armourSlider;
            s.gameOverCanvas = gameOver; s.gameOverScore = gameOverScore; s.gameOverCredits = gameOverCredits;
        });
        tracker.Add<ScoreUpdater>();
        Obj("UIManager").Add<UIManager>(m =>
        {
            m.shotgunImage = shotgunImage; m.machineGunImage = machineGunImage; m.touchControls = touchControls;
            m.touchTutorial = tutorial; m.ammoText = ammoText; m.uI = ui; m.pauseUI = pause;
        });
        Obj("StatsManager").Add<StatsManager>(s => { s.health = 100; s.armour = 0; });

        GameRooms.Build();
    }

    /// <summary>A placed copy of a pickup prefab, named as the prefab, its box centred at y = 1.</summary>
    static void Place(GameObject prefab, float x)
    {
        var go = Object.Instantiate(prefab, new Vector3(x, 1f, 0f), Quaternion.identity);
        go.name = prefab.name;
    }

    static void CameraSwitch(string name, float x, bool inside)
    {
        var go = Obj(name, position: new Vector3(x, 2f, 0f));
        go.Add<BoxCollider>(b => { b.isTrigger = true; b.size = new Vector3(1f, 4f, 10f); });
        go.Add<cameraSwitcher>(c => c.inside = inside);
    }

    static ObjectPoolItem PoolItem(GameObject prefab) => new ObjectPoolItem { objectToPool = prefab, amountToPool = 20, shouldExpand = true };

    // ---- Prefabs (host-made: they never tick; Instantiate makes live copies).

    static GameObject Pickup<T>(string name, string material, System.Action<T> init) where T : Component
    {
        var go = Prefab(name);
        go.Add<BoxCollider>(b => { b.isTrigger = true; b.size = Vector3.one; });
        go.Add<MeshRenderer>(r => r.material = new Material(material));
        go.Add(init);
        return go;
    }

    static GameObject BulletPrefab()
    {
        var go = Prefab("Bullet", tag: "Bullet");
        var trail = Obj("Trail", go);
        trail.Add<TrailRenderer>();
        go.Add<Rigidbody>(r => { r.isKinematic = true; r.useGravity = false; });
        go.Add<BoxCollider>(b => b.size = new Vector3(0.2f, 0.2f, 0.2f));
        go.Add<AudioSource>();
        go.Add<BulletLogic>(b =>
        {
            b.lifeTime = 2f; b.force = 0.5f; b.damage = 25; b.trail = trail;
            b.bodyHit = Clip("BodyHit", 0.3f); b.floorHit = Clip("FloorHit", 0.3f);
        });
        return go;
    }

    static GameObject EnemyBulletPrefab()
    {
        var go = Prefab("EnemyBullet", tag: "EnemyBullet");
        go.Add<Rigidbody>(r => r.useGravity = false);
        go.Add<SphereCollider>(c => { c.isTrigger = true; c.radius = 0.1f; });
        go.Add<AudioSource>();
        go.Add<EnemyBullet>(b =>
        {
            b.lifeTime = 3f; b.force = 10f; b.damage = 10;
            b.bodyHit = Clip("BodyHit", 0.3f); b.floorHit = Clip("FloorHit", 0.3f);
        });
        return go;
    }

    static GameObject Hole(string name)
    {
        var go = Prefab(name, tag: name);
        go.Add<MeshRenderer>(r => r.material = new Material(name));
        return go;
    }

    static GameObject HitMarkerPrefab()
    {
        var go = Prefab("HitMarker", tag: "HitMarker");
        var amount = Label("HitAmount", go, "0");
        go.Add<HitMarker>(h => { h.HitAmount = amount; h.movementSpeed = 0.01f; });
        return go;
    }
}
