using UnityEngine;

/// <summary>
/// Keeps the room the player holds and takes used cards out of play.
/// </summary>
public class CardDeckController : MonoBehaviour
{
    public GameObject onHandReference;

    public void SetOnHandReferenct(GameObject room)
    {
        onHandReference = room;
    }

    public void RemoveCard(GameObject card)
    {
        Destroy(card);
    }
}
