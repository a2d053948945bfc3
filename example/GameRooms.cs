using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using static SceneKit;

/// <summary>
/// Scene 1, "Game", right of the player's start (x > 3): what its scene file would hold for the
/// endless rooms and everything that fights the player. Called at the end of <see cref="GameScene.Build"/>.
///
/// Layout along +x (the floor's top is y = 0):
///   5..37   StartingRoom: an entrance piece (its closed EntranceDoor shields the start), two straight
///           pieces and an end piece (8 units each). Inside it: the Crate on a shelf (x 8, y 2.2..3.2),
///           the TankTurret (x 12), FlyingEnemy (x 14), EnemyGunner (x 16), the DestructableWall on a
///           ledge (x 20, y 2.5..5) with the SecretRoom behind it, and LinkEnemy patrolling
///           x 28.5 &lt;-&gt; 34 across the OffMeshLink (x 30 &lt;-&gt; 32).
///   37..    the four spawned rooms (32 units each), each starting with a closed Door at its entrance.
/// The ledge, shelf and wall sit above y = 2, over the enemies' eye rays (heads at y = 1.7) and their
/// fire, so they neither hide the player nor get shot away before the player reaches them.
/// </summary>
public static class GameRooms
{
    const int Terrain = 9, EnemyLayer = 10, CrateLayer = 13, HeadLayer = 14;
    const float PieceLength = 8f;

    /// <summary>Enemies face -x (toward the player coming from the left) when they appear.</summary>
    static readonly Quaternion FaceLeft = Quaternion.Euler(0f, -90f, 0f);

    public static void Build()
    {
        // ---- Navigation: the surface BasicRoom rebuilds when a room spawns its enemies.
        Obj("NavMeshSurface", tag: "NavMeshSurface").Add<NavMeshSurface>();

        // ---- Room pieces and rooms (prefabs).
        var entrancePiece = StartPiecePrefab("EntrancePiece", "EntranceDoor");
        var startPiece = StartPiecePrefab("StartPiece", "Door");
        var straightPieces = new[]
        {
            StraightPiecePrefab("StraightPiece", 1.5f, 6.5f),
            StraightPiecePrefab("StraightPieceB", 2.5f, 5.5f),
        };
        var endPiece = EndPiecePrefab();

        var enemy = EnemyPrefab();
        var room = Prefab("Room");
        FillRoom(room, enemy, new[] { startPiece.transform }, straightPieces, endPiece);

        // ---- The starting room, already in the scene at x = 5. Its entrance door (EntranceDoor,
        // never opened: no room before it) shields the start from its enemies until the player walks
        // in. It also holds the placed LinkEnemy, so its enemy count starts at 1.
        var startingRoom = Obj("StartingRoom", position: new Vector3(5f, 0f, 0f));
        FillRoom(startingRoom, enemy, new[] { entrancePiece.transform }, straightPieces, endPiece);
        startingRoom.GetComponent<BasicRoom>().enemiesSpawned = 1;

        Obj("RoomSpawner").Add<RoomSpawner>(s =>
        {
            s.rooms = new[] { room.transform };
            s.startingRoom = startingRoom;
        });

        // ---- Hazards and oddities inside the starting room.
        BuildTankTurret();
        BuildFlyingEnemy();
        BuildGunner();
        BuildWallAndSecretRoom();
        BuildCrate();
        BuildLinkEnemy(enemy, startingRoom);
    }

    // ------------------------------------------------------------------ rooms

    static void FillRoom(GameObject room, GameObject enemy, Transform[] starts, GameObject[] straights, GameObject end)
    {
        var startPos = Obj("StartPos", room);
        startPos.transform.localPosition = Vector3.zero;
        room.Add<BasicRoom>(b =>
        {
            b.enemys = new[] { enemy.transform };
            b.enemySpawns = new List<GameObject>();
            b.navPoints = new List<Transform>();
        });
        room.Add<RandomRoomGen>(g =>
        {
            g.startPiece = starts;
            g.straightPiece = System.Array.ConvertAll(straights, p => p.transform);
            g.endPiece = new[] { end.transform };
            g.piecesToSpawn = 3;
            g.startPos = startPos;
        });
        // The trigger by which BasicRoom sees the player: the whole room (4 pieces), floor to y = 5.
        room.Add<BoxCollider>(c =>
        {
            c.isTrigger = true;
            c.center = new Vector3(2f * PieceLength, 2.5f, 0f);
            c.size = new Vector3(4f * PieceLength, 5f, 10f);
        });
    }

    static GameObject Marker(string name, GameObject parent, Vector3 local, Quaternion? rotation = null)
    {
        var go = Obj(name, parent);
        go.transform.localPosition = local;
        go.transform.localRotation = rotation ?? Quaternion.identity;
        return go;
    }

    /// <summary>The first piece of a room: its door at the entrance (x = 0), a Terrain wall 4 high
    /// that stops sight and bullets until it opens (the player's controller passes walls).</summary>
    static GameObject StartPiecePrefab(string name, string doorName)
    {
        var piece = Prefab(name);
        var spawnPos = Marker("SpawnPos", piece, new Vector3(PieceLength, 0f, 0f));
        var door = Marker(doorName, piece, Vector3.zero);
        door.layer = Terrain;
        door.Add<Animator>();
        door.Add<MeshRenderer>(r => r.material = new Material("Door"));
        door.Add<BoxCollider>(c => { c.center = new Vector3(0f, 2f, 0f); c.size = new Vector3(0.4f, 4f, 10f); });
        door.Add<DoorAnimation>();
        piece.Add<RoomPiece>(p => { p.spawnPos = spawnPos; p.door = door; });
        return piece;
    }

    /// <summary>A straight piece: an enemy spawn in its middle and two nav markers on the floor.</summary>
    static GameObject StraightPiecePrefab(string name, float leftNav, float rightNav)
    {
        var piece = Prefab(name);
        var spawnPos = Marker("SpawnPos", piece, new Vector3(PieceLength, 0f, 0f));
        var enemySpawn = Marker("EnemySpawn", piece, new Vector3(PieceLength / 2f, 0f, 0f), FaceLeft);
        var left = Marker("NavMarkerLeft", piece, new Vector3(leftNav, 0f, 0f));
        var right = Marker("NavMarkerRight", piece, new Vector3(rightNav, 0f, 0f));
        piece.Add<RoomPiece>(p =>
        {
            p.spawnPos = spawnPos;
            p.enemySpawn = enemySpawn;
            p.navMarker = new[] { left.transform, right.transform };
        });
        return piece;
    }

    /// <summary>The last piece: the next room starts at its far end (endPos).</summary>
    static GameObject EndPiecePrefab()
    {
        var piece = Prefab("EndPiece");
        var spawnPos = Marker("SpawnPos", piece, new Vector3(PieceLength, 0f, 0f));
        var endPos = Marker("EndPos", piece, new Vector3(PieceLength, 0f, 0f));
        piece.Add<RoomPiece>(p => { p.spawnPos = spawnPos; p.endPos = endPos; });
        return piece;
    }

    // ------------------------------------------------------------------ the enemy

    /// <summary>
    /// The soldier: root "Enemy" (tag Enemy, layer 10, feet at its origin, facing its local +z) with
    /// a body capsule (y 0.05..1.45); the model with the hips and the head (layer 14, y 1.5..1.9, the
    /// eyes at y 1.7); the weapon, an aim pivot at hip height whose forward is the line of fire, with
    /// the rifle end 0.8 above that line so shots aimed at the player's origin (the feet) arrive at
    /// body height instead of hitting the floor in front of them; the health bar above the head.
    /// </summary>
    static GameObject EnemyPrefab()
    {
        var root = Prefab("Enemy", tag: "Enemy", layer: EnemyLayer);
        root.Add<CapsuleCollider>(c => { c.center = new Vector3(0f, 0.75f, 0f); c.radius = 0.35f; c.height = 1.4f; });

        // Health bar.
        var bar = Ui("EnemyHealthBar", root);
        bar.layer = EnemyLayer;
        bar.transform.localPosition = new Vector3(0f, 2.3f, 0f);
        var slider = bar.Add<Slider>(s => { s.maxValue = 100; s.value = 100; });
        bar.Add<Animator>();
        bar.Add<EnemyHealthBar>(h => { h.healthSlider = slider; h.enemyRoot = root; });

        // Model: animator, hips (ragdoll root) and head.
        var model = Obj("EnemyModel", root, layer: EnemyLayer);
        model.transform.localPosition = Vector3.zero;
        var hips = Marker("Hips", model, new Vector3(0f, 1f, 0f));
        hips.layer = EnemyLayer;
        hips.Add<Rigidbody>(r => r.isKinematic = true);
        hips.Add<BoxCollider>(c => c.size = new Vector3(0.3f, 0.3f, 0.3f));
        var head = Marker("EnemyHead", model, new Vector3(0f, 1.7f, 0f));
        head.layer = HeadLayer;
        head.Add<BoxCollider>(c => c.size = new Vector3(0.35f, 0.4f, 0.35f));
        head.Add<HeadshotCalculator>(h => h.enemyController = root);
        Obj("Body", model, layer: EnemyLayer).Add<SkinnedMeshRenderer>(r => r.material = new Material("EnemySkin"));

        // Weapon: pivot at hip height in front of the body; the rifle end's +x runs along the
        // pivot's forward (the bullet flies along its right).
        var weapon = Marker("EnemyWeapon", root, new Vector3(0f, 0.55f, 0.3f));
        weapon.layer = EnemyLayer;
        var rifleEnd = Marker("RifleEnd", weapon, new Vector3(0f, 0.8f, 0.75f), Quaternion.Euler(0f, -90f, 0f));
        var leftGrip = Marker("LeftHandTarget", weapon, new Vector3(0f, 0.75f, 0.45f));
        var rightGrip = Marker("RightHandTarget", weapon, new Vector3(0f, 0.7f, 0.05f));
        // aimSpeed: from its rest pose (pointing along the body's right) it swings onto the player
        // in about half a second, so the first burst after spotting the player goes wide.
        weapon.Add<EnemyWeapon>(w =>
        {
            w.aimSpeed = 6f;
            w.enemyController = root;
            w.rifleEnd = rifleEnd;
            w.shotDelay = 0.2f;
            w.readyToShoot = true;
        });

        model.Add<Animator>();
        model.Add<AudioSource>();
        model.Add<EnemyAnim>(a =>
        {
            a.rootObj = root; a.leftTarget = leftGrip; a.rightTarget = rightGrip;
            a.step = Clip("EnemyStep", 0.3f);
        });

        root.Add<EnemyStats>(s =>
        {
            s.enemyHealth = 50;
            s.deathScore = 100;
            s.sliderController = bar;
            s.grunts = new[] { Clip("EnemyGrunt1", 0.5f), Clip("EnemyGrunt2", 0.5f), Clip("EnemyGrunt3", 0.6f) };
        });
        root.Add<EnemyMovement>(m => { m.animatorComponent = model; m.headObj = head; });
        root.Add<NavMeshAgent>(a => { a.speed = 2f; a.angularSpeed = 270f; a.baseOffset = 0f; });
        root.Add<AgentLinkMover>(l =>
        {
            l.method = OffMeshLinkMoveMethod.Parabola;
            l.curve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.5f, 1.5f), new Keyframe(1f, 0f));
        });
        root.Add<EnemyDeath>(d =>
        {
            d.animRoot = model;
            d.hipsRigigbody = hips;
            d.drops = GameScene.PickupPrefabs;
            d.headObject = head;
            d.randomFactor = 2;
            d.dropnumbers = new[] { 0 };
        });
        return root;
    }

    /// <summary>A placed soldier that patrols across the off-mesh link near the starting room's end.</summary>
    static void BuildLinkEnemy(GameObject enemyPrefab, GameObject startingRoom)
    {
        var pointA = Obj("LinkPointA", position: new Vector3(28.5f, 0f, 0f));
        var pointB = Obj("LinkPointB", position: new Vector3(34f, 0f, 0f));

        var link = Obj("OffMeshLink", position: new Vector3(31f, 0f, 0f));
        var start = Obj("LinkStart", link);
        start.transform.localPosition = new Vector3(-1f, 0f, 0f);
        var end = Obj("LinkEnd", link);
        end.transform.localPosition = new Vector3(1f, 0f, 0f);
        link.Add<OffMeshLink>(l => { l.startTransform = start.transform; l.endTransform = end.transform; l.biDirectional = true; });
        // The low barrier the link jumps (scenery only).
        Obj("LinkBarrier", position: new Vector3(31f, 0.4f, 0f)).Add<MeshRenderer>(r => r.material = new Material("Barrier"));

        var linkEnemy = Object.Instantiate(enemyPrefab, pointA.transform.position, FaceLeft);
        linkEnemy.name = "LinkEnemy";
        linkEnemy.GetComponent<EnemyStats>().room = startingRoom;
        linkEnemy.GetComponent<EnemyMovement>().navPoints = new[] { pointA.transform, pointB.transform };
    }

    // ------------------------------------------------------------------ other enemies

    static void BuildTankTurret()
    {
        var tank = Obj("TankTurret", position: new Vector3(12f, 0f, 0f));
        tank.Add<MeshRenderer>(r => r.material = new Material("Tank"));
        var turret = Obj("Turret", tank);
        turret.transform.localPosition = new Vector3(0f, 1.2f, 0f);
        turret.Add<MeshRenderer>(r => r.material = new Material("Tank"));
        var barrel = Obj("Barrel", turret);
        barrel.transform.localPosition = new Vector3(0f, 0.1f, 0.6f);
        barrel.Add<MeshRenderer>(r => r.material = new Material("Tank"));
        tank.Add<TankTurret>(t => { t.turret = turret; t.barrel = barrel; });
    }

    static void BuildFlyingEnemy()
    {
        var flyer = Obj("FlyingEnemy", position: new Vector3(14f, 1.5f, 0f), tag: "Enemy", layer: EnemyLayer);
        var body = Obj("EnemyBody", flyer, layer: EnemyLayer);
        body.transform.localPosition = new Vector3(0f, 1f, 0f);
        body.Add<MeshRenderer>(r => r.material = new Material("Drone"));
        flyer.Add<FlyingEnemyScript>(f => { f.EnemyBody = body.transform; f.speed = 2f; });
    }

    /// <summary>The walker: it stands where its foot target is, so the foot targets are a separate
    /// object (a child would drag it along); its hand targets ride on it.</summary>
    static void BuildGunner()
    {
        var foot = Obj("GunnerFootTarget", position: new Vector3(16f, 0f, 0f));
        foot.transform.rotation = FaceLeft;
        var leftFoot = Obj("GunnerLeftFootTarget", foot);
        leftFoot.transform.localPosition = new Vector3(0.1f, 0f, 0.25f);
        var rightFoot = Obj("GunnerRightFootTarget", foot);
        rightFoot.transform.localPosition = new Vector3(-0.1f, 0f, -0.25f);

        var gunner = Obj("EnemyGunner", position: new Vector3(16f, 0f, 0f), tag: "Enemy");
        gunner.transform.rotation = FaceLeft;
        var leftHand = Obj("GunnerLeftHandTarget", gunner);
        leftHand.transform.localPosition = new Vector3(-0.2f, 1.3f, 0.5f);
        var rightHand = Obj("GunnerRightHandTarget", gunner);
        rightHand.transform.localPosition = new Vector3(0.2f, 1.2f, 0.2f);
        gunner.Add<Animator>();
        gunner.Add<EnemyGunner>(g =>
        {
            g.leftTarget = leftHand; g.rightTarget = rightHand;
            g.footTarget = foot; g.leftFootTarget = leftFoot; g.rightFootTarget = rightFoot;
        });
    }

    // ------------------------------------------------------------------ destructibles

    static void BuildWallAndSecretRoom()
    {
        // A ledge above head height (y 2.2..2.5) from x = 19 to x = 26; the wall closes its left end.
        var ledge = Obj("Ledge", position: new Vector3(22.5f, 2.35f, 0f), layer: Terrain);
        ledge.Add<BoxCollider>(c => c.size = new Vector3(7f, 0.3f, 4f));
        ledge.Add<MeshRenderer>(r => r.material = new Material("Concrete"));

        var secretRoom = Obj("SecretRoom", position: new Vector3(23f, 2.5f, 0f), active: false);
        secretRoom.Add<MeshRenderer>(r => r.material = new Material("SecretRoom"));
        var reward = Object.Instantiate(GameScene.PickupPrefabs[1], new Vector3(23.5f, 3f, 0f), Quaternion.identity, secretRoom.transform);
        reward.name = "SecretArmour";

        var wall = Obj("DestructableWall", position: new Vector3(20f, 3.75f, 0f), layer: Terrain);
        wall.Add<BoxCollider>(c => c.size = new Vector3(1f, 2.5f, 4f));
        wall.Add<MeshRenderer>(r => r.material = new Material("CrackedWall"));
        wall.Add<DestructableWall>(w => { w.health = 100; w.shakeAmount = 0.1f; w.secretRoom = secretRoom; });
    }

    static void BuildCrate()
    {
        var shelf = Obj("CrateShelf", position: new Vector3(8f, 2.1f, 0f), layer: Terrain);
        shelf.Add<BoxCollider>(c => c.size = new Vector3(2f, 0.2f, 2f));

        // The crate's pivot is its bottom centre, standing on the shelf (box y 2.2..3.2).
        var crate = Obj("Crate", position: new Vector3(8f, 2.2f, 0f), layer: CrateLayer);
        crate.Add<BoxCollider>(c => { c.center = new Vector3(0f, 0.5f, 0f); c.size = Vector3.one; });
        crate.Add<MeshFilter>(f => f.mesh = CubeMesh());
        crate.Add<MeshRenderer>(r => r.material = new Material("CrateWood"));
        crate.Add<CrateExploder>(c => c.crateHealth = 50);
    }

    /// <summary>A unit cube of 8 corners standing on its pivot (y 0..1): corner normals, uvs and
    /// 12 triangles (one submesh).</summary>
    static Mesh CubeMesh()
    {
        var v = new Vector3[8];
        for (int i = 0; i < 8; i++)
            v[i] = new Vector3((i & 1) == 0 ? -0.5f : 0.5f, (i & 2) == 0 ? 0f : 1f, (i & 4) == 0 ? -0.5f : 0.5f);
        var normals = System.Array.ConvertAll(v, p => (p - new Vector3(0f, 0.5f, 0f)).normalized);
        var uv = System.Array.ConvertAll(v, p => new Vector2(p.x + 0.5f, p.y));
        // Corner i: bit 0 = +x, bit 1 = +y, bit 2 = +z.
        int[] triangles =
        {
            0, 2, 1, 1, 2, 3, // back  (z-)
            4, 5, 6, 5, 7, 6, // front (z+)
            0, 4, 2, 2, 4, 6, // left  (x-)
            1, 3, 5, 3, 7, 5, // right (x+)
            0, 1, 4, 1, 5, 4, // bottom (y-)
            2, 6, 3, 3, 6, 7, // top   (y+)
        };
        var mesh = new Mesh { name = "CrateCube", vertices = v, normals = normals, uv = uv };
        mesh.triangles = triangles;
        return mesh;
    }
}

/// <summary>
/// Stands in for a room door's animation clips (the engine stand-in's Animator keeps parameters
/// but plays no clip): when the Animator's "Open" trigger is set the door slides up out of the
/// doorway, and when "Close" is set it slides back down. It only reads the triggers; it never
/// resets them.
/// </summary>
public class DoorAnimation : MonoBehaviour
{
    public float openHeight = 4.5f;
    public float speed = 4.5f;
    public bool open;

    Animator anim;
    Vector3 closedPosition;
    bool wasOpen, wasClose;

    void Start()
    {
        anim = GetComponent<Animator>();
        closedPosition = transform.localPosition;
    }

    void Update()
    {
        bool openSet = anim.GetBool("Open"), closeSet = anim.GetBool("Close");
        if (openSet && !wasOpen) open = true;
        if (closeSet && !wasClose) open = false;
        wasOpen = openSet;
        wasClose = closeSet;
        Vector3 target = closedPosition + (open ? Vector3.up * openHeight : Vector3.zero);
        transform.localPosition = Vector3.MoveTowards(transform.localPosition, target, speed * Time.deltaTime);
    }
}
