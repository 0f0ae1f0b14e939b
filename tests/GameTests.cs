/*
 * Plays the game through Scene's builders and Engine frames, with each test starting from an empty
 * engine. The helpers chain together: SelectCard builds the Game scene, selects and shows the card
 * and opens one entrance. BuildRoom then places the effect and presses the builder's button,
 * returning the room put on hand. MoveTo and Click set Input between frames. The checks read the
 * results through public fields, the held room's colour, GameObject.Find and the null comparison
 * that destroyed objects give.
 */
using TMPro;
using Unity.Netcode;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// One class, so that the tests, which share the engine's static scene, run one at a time.
public class GameTests
{
    /// <summary>
    /// These are compared exactly with the held room's SpriteRenderer.color, so each component must
    /// match the value the room sets.
    /// </summary>
    static readonly Color White = new Color(1, 1, 1, 1);
    static readonly Color Red = new Color(1, 0.5f, 0.5f, 0.7f);

    /// <summary>
    /// xUnit makes a new instance for each test, so this clears the static objects, coroutines,
    /// contacts and held input before every test.
    /// </summary>
    public GameTests()
    {
        Engine.Reset();
    }

    static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
            Engine.Frame();
    }

    static CardDeckController Deck()
    {
        return GameObject.Find("Deck Controller").GetComponent<CardDeckController>();
    }

    static RoomBuilderController Builder()
    {
        return GameObject.Find("RoomBuilder").GetComponent<RoomBuilderController>();
    }

    static Entrance CardEntrance(Card card, int side)
    {
        return card.roomUI.transform.Find("Entrance").GetChild(side).GetComponent<Entrance>();
    }

    // Builds the Game scene, selects the card as its button does, shows it and picks one entrance.
    static Card SelectCard(int side)
    {
        Card card = Scene.Game();
        Engine.Frame();
        card.roomUI.Select();
        Builder().ShowUI(card.gameObject);
        // Ninety frames are allowed for the card to move and grow before the entrance is toggled.
        Frames(90);
        CardEntrance(card, side).Toggle();
        return card;
    }

    // Places the effect in the middle cell and presses the builder's button; returns the held room.
    static GameObject BuildRoom(Card card)
    {
        // Cell 4 is the middle of the 3x3 grid from the top-left, and the room is only made once
        // every effect has a cell.
        card.transform.Find("Effects").GetChild(0).GetComponent<EffectUI>().SetEffectPosition(4);
        Builder().CreateRoom();
        Engine.Frame();
        return Deck().onHandReference;
    }

    static Color MoveTo(GameObject room, float x, float y)
    {
        Input.mousePosition = new Vector3(x, y, 0);
        // Two frames are needed because each frame runs triggers before Update. The first frame's
        // Update moves the room, and only the second frame's triggers and Update see where it
        // ended.
        Frames(2);
        return room.GetComponent<SpriteRenderer>().color;
    }

    static void Click(int button)
    {
        // Held for one frame, the button reads as down in that frame. The release then shows as up
        // in the next frame.
        Input.SetMouseButton(button, true);
        Engine.Frame();
        Input.SetMouseButton(button, false);
    }

    [Fact]
    public void RoomBuilderTogglesEntrancesAndCopiesThemOntoANewRoom()
    {
        Card card = Scene.Game();
        GameObject builderObject = GameObject.Find("RoomBuilder");
        Engine.Frame();
        RoomBuilder builder = GameObject.Find("RoomBuilder Panel").GetComponent<RoomBuilder>();
        builder.ShowEntrance(0);
        Assert.True(builder.Entrance[0].activeSelf);
        builder.HideEntrance(0);
        Assert.False(builder.Entrance[0].activeSelf);

        builder.SetEntrance(1);
        // Setting side 1 twice and side 3 once and then calling Reset leaves only side 2, set
        // later, open on the new room, as the last checks show.
        builder.SetEntrance(1);
        builder.SetEntrance(3);
        builder.Reset();
        Assert.False(builderObject.activeSelf);
        builderObject.SetActive(true);
        builder.SetEntrance(2);
        builder.ShowEntrance(2);
        builder.HideEntrance(2);
        // HideEntrance leaves a side that has been set showing.
        Assert.True(builder.Entrance[2].activeSelf);
        builder.CreateRoom(card.gameObject);
        Assert.False(builderObject.activeSelf);
        Engine.Frame();
        Room room = Deck().onHandReference.GetComponent<Room>();
        Assert.True(room.Entrance[2].activeSelf);
        // Sides that were never set come out destroyed, and a destroyed object compares equal to
        // null.
        Assert.True(room.Entrance[0] == null && room.Entrance[1] == null && room.Entrance[3] == null);
    }

    [Fact]
    public void MenuLoadsEachSceneAndStartsTheGameOnlyOnTheHost()
    {
        SceneManage menu = Scene.Menu();
        menu.Tutorial();
        menu.Client();
        // The client is not the host, so the network scene loader refuses the load and the
        // Tutorial scene stays active.
        menu.StartGame();
        Assert.Equal("Tutorial", SceneManager.GetActiveScene().name);
        menu.Host();
        Assert.Equal("Lobby", SceneManager.GetActiveScene().name);
        Assert.True(NetworkManager.Singleton.IsHost);
        menu.StartGame();
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
        menu.Credits();
        Assert.Equal("Credits", SceneManager.GetActiveScene().name);
        menu.MultiPlayer();
        Assert.Equal("Multi", SceneManager.GetActiveScene().name);
        menu.MainMenu();
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.Null(GameObject.Find("Esc"));
        // menu itself ends up destroyed, which the overloaded == reports as null.
        Assert.True(menu == null);
    }

    [Fact]
    public void WaitingLabelAddsADotEachSecondThenStartsAgain()
    {
        GameObject label = new GameObject("Waiting");
        TextMeshProUGUI text = label.AddComponent<TextMeshProUGUI>();
        label.AddComponent<WaitingTurn>();
        // Each text appears on one frame and holds for the next 59. The engine counts 60 frames as
        // a second, so the label changes once a second and returns to no dots after three.
        foreach (string dots in new[] { "", " .", " . .", " . . .", "" })
        {
            Engine.Frame();
            Assert.Equal("Waiting For Your Turn" + dots, text.text);
            Frames(59);
            Assert.Equal("Waiting For Your Turn" + dots, text.text);
        }
    }

    [Fact]
    public void HeldRoomIsPlacedWithAClickOnlyAgainstAnOpenEntrance()
    {
        GameObject room = BuildRoom(SelectCard(3));
        // At (5, 5) the held room touches nothing, so its left entrance is attached to no
        // entrance.
        Assert.Equal(Red, MoveTo(room, 5, 5));
        Click(0);
        Assert.Same(room, Deck().onHandReference);

        Assert.Equal(White, MoveTo(room, 1.6f, 0.1f));
        Click(0);
        MoveTo(room, 4, 4);
        // The mouse was at (1.6, 0.1), yet the room ends at (1.5, 0). There its left entrance, at
        // 1.5 - 0.75 = 0.75, lies right on the start room's right entrance.
        Assert.Equal(new Vector3(1.5f, 0, 0), room.transform.position);
        Assert.Null(Deck().onHandReference);
        Assert.Null(GameObject.Find("Card"));
    }

    [Fact]
    public void HeldRoomIsRedAgainstAWallOrOverARoomAndTurnsWithR()
    {
        GameObject room = BuildRoom(SelectCard(3));
        Room held = room.GetComponent<Room>();
        EntranceMaker entrance = held.Entrance[3].GetComponent<EntranceMaker>();
        // Half a cell along the start room's side puts the entrance against a wall, and a wall
        // against the start room's entrance.
        Assert.Equal(Red, MoveTo(room, 1.5f, 0.5f));
        // At (1.5, 0.5) the held left entrance sits at (0.75, 0.5), on the start room's wall at
        // (0.75, 0.5). It is 0.5 away from the start room's entrance at (0.75, 0), which is only
        // touching, so it is not attached.
        Assert.False(entrance.IsValid() || entrance.IsAttatchedToEntrance());
        // Walls[6], the left side's first wall, sits at (0.75, 0), right on the start room's right
        // entrance.
        Assert.False(held.Walls[6].GetComponent<EntranceMaker>().IsValid());
        Click(0);
        Assert.Same(room, Deck().onHandReference);
        // Right on the start room every entrance meets an entrance and every wall a wall.
        Assert.Equal(Red, MoveTo(room, 0, 0));

        // A quarter turn clockwise brings the left entrance to the top, facing the start room from below.
        Input.SetKey(KeyCode.R, true);
        Assert.Equal(White, MoveTo(room, 0, -1.5f));
    }

    [Fact]
    public void QuickRightClickDeletesTheHeldRoomAndALongOneDoesNot()
    {
        GameObject room = BuildRoom(SelectCard(0));
        Input.SetMouseButton(1, true);
        // Held for ten frames and then released, the right button is a long press and must leave
        // the room in place.
        Frames(10);
        Input.SetMouseButton(1, false);
        Frames(10);
        Assert.False(room == null);
        Click(1);
        Frames(10);
        Assert.True(room == null);
        // The card survives a deletion, so only the held room is taken out of play.
        Assert.NotNull(GameObject.Find("Card"));
    }

    [Fact]
    public void BuilderButtonMakesARoomOnlyOnceEveryEffectIsPlaced()
    {
        Card card = SelectCard(1);
        // No effect has a cell yet, so pressing the button makes no room and the builder's
        // background stays shown.
        Builder().CreateRoom();
        Engine.Frame();
        Assert.Null(Deck().onHandReference);
        Assert.True(Builder().background.activeSelf);

        Room room = BuildRoom(card).GetComponent<Room>();
        Assert.True(room.Entrance[1].activeSelf);
        Assert.True(room.Entrance[0] == null && room.Entrance[2] == null && room.Entrance[3] == null);
        // Cell 4, the middle cell, ends at the room's centre, (0, 0, 0).
        Assert.Equal(new Vector3(0, 0, 0), room.transform.Find("Effects").GetChild(0).localPosition);
        Assert.False(Builder().background.activeSelf || Builder().button.activeSelf);
        // Building the room resets the card's entrance toggle.
        Assert.False(CardEntrance(card, 1).IsActive());
    }

    [Fact]
    public void SelectedCardGrowsAndMovesUpThenARightClickCancels()
    {
        // The card's RoomUI stands 20 below its slot, so 100 up from the card once shown.
        Card card = SelectCard(0);
        Transform roomUI = card.roomUI.transform;
        Assert.Equal(card.transform.position + new Vector3(0, 100, 0), roomUI.position);
        Assert.Equal(new Vector3(4, 4, 4), roomUI.localScale);

        Click(1);
        Assert.False(Builder().background.activeSelf);
        // Just after the cancelling click the RoomUI is still 100 up. Its return to -20 and scale
        // 1 takes the following 90 frames.
        Assert.Equal(card.transform.position.y + 100, roomUI.position.y, 0);
        Frames(90);
        Assert.Equal(new Vector3(0, -20, 0), roomUI.localPosition);
        Assert.Equal(new Vector3(1, 1, 1), roomUI.localScale);
    }
}
