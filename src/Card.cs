using UnityEngine;

public class Card : MonoBehaviour
{
    /// <summary>
    /// Set by the scene, as RoomUI leaves the card's hierarchy while the card is shown.
    /// </summary>
    public RoomUI roomUI;

    public void CreateRoom()
    {
        roomUI.CreateRoom();
    }

    public void CancleSelect()
    {
        roomUI.Reset();
        transform.Find("Effects").GetComponent<CardEffects>().DeselectCard();
    }
}
