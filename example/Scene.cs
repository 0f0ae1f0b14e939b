/*
 * Builds in code the objects that the menu and Game scenes need. Menu makes an object named Esc, a
 * NetworkManager and the SceneManage that drives scene loads. Game builds the deck controller, a
 * room builder whose background and button start hidden, a start room at the origin, and one card
 * in the hand whose RoomUI and effect the example and tests drive. BuildRoom lays out every room,
 * both the start room and those the prefab makes at run time. Box gives each box a square trigger
 * collider, and only boxes with a parent get an EntranceMaker.
 */
using Unity.Netcode;
using UnityEngine;

// Builds in code what the Game and menu scenes and their prefabs hold in the editor.
public static class Scene
{
    /// <summary>
    /// The NetworkManager must exist before SceneManage is used, because its Awake, which
    /// AddComponent runs, sets NetworkManager.Singleton, and the scene loader reads that to decide
    /// whether this process is the host.
    /// </summary>
    public static SceneManage Menu()
    {
        new GameObject("Esc");
        new GameObject("NetworkManager").AddComponent<NetworkManager>();
        return new GameObject("SceneManage").AddComponent<SceneManage>();
    }

    // Builds the Game scene and returns its one card.
    public static Card Game()
    {
        new GameObject("Deck Controller").AddComponent<CardDeckController>();
        // The builder panel and the card's RoomUI share one prefab. Engine.Prefab takes it out of
        // the scene list, so Find and Frame skip it, and each Instantiate runs BuildRoom again.
        GameObject roomPrefab = Engine.Prefab(() => BuildRoom());

        GameObject builderObject = new GameObject("RoomBuilder");
        RoomBuilderController controller = builderObject.AddComponent<RoomBuilderController>();
        controller.background = Child("Background", builderObject);
        controller.button = Child("Button", builderObject);
        controller.background.SetActive(false);
        controller.button.SetActive(false);
        RoomBuilder builder = Child("RoomBuilder Panel", builderObject).AddComponent<RoomBuilder>();
        builder.roomPrefab = roomPrefab;
        builder.Entrance = new GameObject[4];

        // The start room is placed, with every entrance open.
        Room startRoom = BuildRoom().GetComponent<Room>();

        GameObject hand = Child("Hand", new GameObject("Canvas"));
        GameObject card = Child("Card", hand);
        GameObject roomUIObject = Child("RoomUI", Child("Slot", card));
        // RoomUI stands 20 below its slot, and the selection tests measure its movement from this
        // place.
        roomUIObject.transform.localPosition = new Vector3(0, -20, 0);
        roomUIObject.AddComponent<UnityEngine.UI.Image>();
        RoomUI roomUI = roomUIObject.AddComponent<RoomUI>();
        roomUI.roomPrefab = roomPrefab;
        GameObject entrances = Child("Entrance", roomUIObject);
        // For each side, in the order top, right, bottom, left, this adds one entrance button to
        // the panel and one Entrance toggle to the card, and opens that side on the start room.
        // The toggle's child index is the side that GetChild reads.
        for (int side = 0; side < 4; side++)
        {
            builder.Entrance[side] = Child("Entrance Button", builder.gameObject);
            Child("Entrance", builder.Entrance[side]);
            Child("Entrance", entrances).AddComponent<Entrance>();
            startRoom.SetEntrance(side);
        }
        // Only the Room component goes, since a component is destroyed alone, so the object and
        // its boxes stay at the origin for held rooms to meet.
        Object.Destroy(startRoom);
        GameObject effects = Child("Effects", card);
        effects.AddComponent<CardEffects>();
        Child("Effect", effects).AddComponent<EffectUI>().effectPrefab = Engine.Prefab(() => new GameObject("Effect"));
        card.AddComponent<Card>().roomUI = roomUI;
        // With the canvas at the origin, the card's world position works out to (100, -300, 0).
        hand.transform.localPosition = new Vector3(0, -300, 0);
        card.transform.localPosition = new Vector3(100, 0, 0);
        return card.GetComponent<Card>();
    }

    // A room of 3x3 cells of 0.5; each side, in the order top, right, bottom, left, has an
    // entrance in its middle cell, inactive until SetEntrance, and a wall in each end cell.
    static GameObject BuildRoom()
    {
        // The root box has no parent, so it gets no EntranceMaker, and only the entrances and
        // walls count contacts.
        GameObject root = Box("Room", "room", null, 0, 0, 1.5f);
        root.AddComponent<Rigidbody2D>();
        root.AddComponent<SpriteRenderer>();
        Child("Effects", root);
        Room room = root.AddComponent<Room>();
        room.Entrance = new GameObject[4];
        room.Walls = new GameObject[8];
        room.Doors = new GameObject[4];
        float[] outwardX = { 0, 1, 0, -1 };
        float[] outwardY = { 1, 0, -1, 0 };
        for (int side = 0; side < 4; side++)
        {
            // Worked for side 3, the left: outward (-1, 0) puts the entrance at (-0.75, 0) and the
            // walls at (-0.75, -0.5) and (-0.75, 0.5). Each 0.5 box is centred on the edge of the
            // 1.5 room, so half of it reaches out to meet a neighbour's.
            float x = 0.75f * outwardX[side];
            float y = 0.75f * outwardY[side];
            room.Entrance[side] = Box("Entrance", "entrance", root, x, y, 0.5f);
            room.Entrance[side].SetActive(false);
            room.Walls[2 * side] = Box("Wall", "wall", root, x + 0.5f * outwardY[side], y + 0.5f * outwardX[side], 0.5f);
            room.Walls[2 * side + 1] = Box("Wall", "wall", root, x - 0.5f * outwardY[side], y - 0.5f * outwardX[side], 0.5f);
            room.Doors[side] = Child("Door", root);
            room.Doors[side].SetActive(false);
        }
        return root;
    }

    static GameObject Box(string name, string tag, GameObject parent, float x, float y, float size)
    {
        GameObject box = parent == null ? new GameObject(name) : Child(name, parent);
        box.tag = tag;
        box.transform.localPosition = new Vector3(x, y, 0);
        box.AddComponent<Collider2D>().size = new Vector3(size, size, 0);
        if (parent != null)
            box.AddComponent<EntranceMaker>();
        return box;
    }

    static GameObject Child(string name, GameObject parent)
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        return child;
    }
}
