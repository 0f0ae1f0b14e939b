using System;
using UnityEngine;
using UnityEngine.SceneManagement;

// Plays the host: hosts a game, turns the card into a room and places it by the start room.
SceneManage menu = Scene.Menu();
menu.Host();
menu.StartGame();
Card card = Scene.Game();
Engine.Frame();

// As the card's button does.
RoomBuilderController builder = GameObject.Find("RoomBuilder").GetComponent<RoomBuilderController>();
card.roomUI.Select();
builder.ShowUI(card.gameObject);
for (int frame = 0; frame < 90; frame++)
    Engine.Frame();

// The left entrance, facing the start room; the effect in the middle cell.
card.roomUI.transform.Find("Entrance").GetChild(3).GetComponent<Entrance>().Toggle();
card.transform.Find("Effects").GetChild(0).GetComponent<EffectUI>().SetEffectPosition(4);
builder.CreateRoom();
Engine.Frame();

CardDeckController deck = GameObject.Find("Deck Controller").GetComponent<CardDeckController>();
GameObject room = deck.onHandReference;
Input.mousePosition = new Vector3(1.6f, 0.1f, 0);
Engine.Frame();
Engine.Frame();
Input.SetMouseButton(0, true);
Engine.Frame();

Console.WriteLine("Scene loaded: " + SceneManager.GetActiveScene().name);
Console.WriteLine("Room placed at " + room.transform.position + ", colour " + room.GetComponent<SpriteRenderer>().color);
Console.WriteLine("Room on hand: " + (deck.onHandReference == null ? "none" : deck.onHandReference.name));
Console.WriteLine("Card gone: " + (card == null));
