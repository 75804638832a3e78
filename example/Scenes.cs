/*
 * The engine's part in building scenes: level 0, the lobby, and level 2, the flight level, with
 * the objects that the scripts look up by name and tag, their scripts, and blank placeholders for
 * the art and sounds. Engine scenes are not written here, so the levels are built in code.
 */
using System.Reflection;
using UnityEngine;

static class Scenes
{
    internal static void Lobby()
    {
        var menu = new GameObject("Menu");
        Add<AudioSource>(menu);
        Add<GameMenu>(menu);
        Add<NewGame>(menu).enabled = false;
        Add<JoinGame>(menu).enabled = false;
        Add<WaitGame>(menu).enabled = false;
        Add<WaitGameFromJoin>(menu).enabled = false;
        Add<MenuConnection>(menu);
    }

    // Player1's side is on layer 8 and Player2's on layer 9, as the masks in Hit and BotFire read.
    // The players start far apart, facing each other, their bots behind them.
    internal static void Level2()
    {
        var explosion = new GameObject("Explosion") { active = false };
        Add<Detonator>(explosion);
        Add<SkyboxSelection>(new GameObject("Skybox"));
        Transform ship1 = Player("Player1", 8, -10000, explosion.transform);
        Transform ship2 = Player("Player2", 9, 10000, explosion.transform);
        Label("Player1NameText", ship1);
        Label("Player2NameText", ship2);
        foreach (var (player, layer, z) in new[] { ("Player1", 8, -11500), ("Player2", 9, 11500) })
            for (int x = 1; x <= 4; x++)
            {
                GameObject bot = Object(player + "Bot" + x + "Ship", null, layer, new Vector3(x * 300 - 750, 0, z));
                Add<ShipMove>(bot);
                Add<BotFire>(bot);
                Add<Renderer>(bot);
                Add<Collider>(bot).radius = 20;
                Label(player + "Bot" + x + "Name", bot.transform);
            }
    }

    static Transform Player(string tag, int layer, float z, Transform explosion)
    {
        GameObject player = Object(tag, null, layer, new Vector3(0, 0, z));
        player.transform.eulerAngles = new Vector3(0, z < 0 ? 0 : 180, 0);
        Add<CharacterController>(player).radius = 10;
        Add<characterMovement>(player);
        Add<ConnectionManager>(player);
        Add<CollisionEffect>(player).explosionPrefab = explosion;
        Add<AudioSource>(player);
        if (tag == "Player1")
            Add<Log>(player);

        // The ship's model points along its own x axis, so rotateShip rolls it about x.
        GameObject ship = Object(tag + "Ship", player.transform, layer, new Vector3(0, 0, 0));
        ship.transform.localEulerAngles = new Vector3(0, 270, 0);
        Add<rotateShip>(ship);
        Add<Renderer>(ship);
        Add<Collider>(ship).radius = 20;
        if (tag == "Player1")
            Add<SpaceCraftSelection>(ship);
        else
            Add<SpaceCraftSelection2>(ship);
        foreach (string part in new[] { "Fighter1", "Fighter2", "_object_1", "_object_2", "_object_3", "_object_4" })
            Object(tag + part, ship.transform, layer, new Vector3(0, 0, 0));
        Add<ParticleEmitter>(Object(tag + "OuterCoreLeft", ship.transform, layer, new Vector3(10, 0, -3))).maxSize = 30;
        Add<ParticleEmitter>(Object(tag + "OuterCoreRight", ship.transform, layer, new Vector3(10, 0, 3))).maxSize = 30;

        GameObject left = Object(tag + "FireLeft", player.transform, layer, new Vector3(-5, 0, 15));
        Add<FireLeft>(left);
        GameObject right = Object(tag + "FireRight", player.transform, layer, new Vector3(5, 0, 15));
        Add<FireRight>(right);
        foreach (GameObject gun in new[] { left, right })
        {
            Add<Hit>(gun).explosionPrefab = explosion;
            Add<AudioSource>(gun);
        }

        GameObject camera = Object(tag + "Camera", player.transform, layer, new Vector3(0, 30, -120));
        Add<Camera>(camera);
        Add<Zoom>(camera);
        GameObject map = Object(tag + "Map", null, layer, new Vector3(0, 50, z));
        map.transform.eulerAngles = new Vector3(90, 0, 0);
        Add<Camera>(map);
        Add<MiniMap>(map);
        return ship.transform;
    }

    // A name label, switched on by characterMovement once the main camera is known.
    static void Label(string name, Transform ship)
    {
        GameObject label = Object(name, null, 0, new Vector3(0, 0, 0));
        Add<GUIText>(label);
        playername script = Add<playername>(label);
        script.controller = ship;
        script.enabled = false;
    }

    static GameObject Object(string name, Transform parent, int layer, Vector3 localPosition)
    {
        var o = new GameObject(name) { tag = name, layer = layer };
        o.transform.parent = parent;
        o.transform.localPosition = localPosition;
        return o;
    }

    // Adds the component with a blank, named placeholder in each of its art and sound fields.
    static T Add<T>(GameObject o) where T : Component
    {
        T c = o.AddComponent<T>();
        foreach (FieldInfo f in typeof(T).GetFields())
            if (typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType) && !typeof(Component).IsAssignableFrom(f.FieldType))
            {
                var asset = (UnityEngine.Object)System.Activator.CreateInstance(f.FieldType);
                asset.name = f.Name;
                f.SetValue(c, asset);
            }
        return c;
    }
}
