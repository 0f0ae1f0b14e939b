/*
 * Shows and hides the room builder's background and button for one card, forwards room creation to
 * that card, and cancels its selection on a right click while the background is visible; ShowUI
 * must run first to set the card.
 */
using UnityEngine;

public class RoomBuilderController : MonoBehaviour
{
    private GameObject cardReference;
    public GameObject background;
    public GameObject button;

    public void ShowUI(GameObject card)
    {
        cardReference = card;
        background.SetActive(true);
        button.SetActive(true);
    }

    public void HideUI()
    {
        background.SetActive(false);
        button.SetActive(false);
    
    }

    public void CreateRoom()
    {
        cardReference.GetComponent<Card>().CreateRoom();
    }
    void Update()
    {
        if (background.activeSelf && Input.GetMouseButtonDown(1))
        {
            cardReference.GetComponent<Card>().CancleSelect();
        }
    }
}
