/*
 * Keeps an on/off choice for each entrance slot of a room being designed and shows a slot's marker
 * on hover or when chosen. On CreateRoom it spawns a room that keeps the chosen entrances and
 * removes the rest. CreateRoom and Reset both clear the choices and deactivate the builder object.
 */
using UnityEngine;

public class RoomBuilder : MonoBehaviour
{
    public GameObject roomPrefab;
    public GameObject[] Entrance;

    private bool[] EntranceActive;
    
    void Start()
    {
        EntranceActive = new bool[Entrance.Length];
        for (int i = 0; i < Entrance.Length;i++)
        {
            // Swaps each slot for its first child, so from here on Entrance holds the markers that
            // are shown and hidden.
            Entrance[i] = Entrance[i].transform.GetChild(0).gameObject;
            Entrance[i].SetActive(false);
        }
    }

    public void ShowEntrance(int index)
    {
        if (Entrance.Length > index)
        {
            Entrance[index].SetActive(true);
        }
    }
    public void HideEntrance(int index)
    {
        if (Entrance.Length > index)
        {
            // A chosen slot stays visible when the pointer leaves.
            if(EntranceActive[index] == false)
                Entrance[index].SetActive(false);
        }
    }

    public void SetEntrance(int index)
    {
        if (Entrance.Length > index)
        {
            // Toggles, so a second call on the same slot unselects it.
            EntranceActive[index] = !EntranceActive[index];
        }
    }

    public void CreateRoom(GameObject card)
    {
        GameObject templateRoom = Instantiate(roomPrefab);

        templateRoom.GetComponent<Room>().SetCardReference(card);

        for (int i = 0; i < EntranceActive.Length; i++)
        {
            if(EntranceActive[i])
            {
                templateRoom.GetComponent<Room>().SetEntrance(i);
                // The flag is cleared before HideEntrance, because HideEntrance skips chosen
                // slots.
                EntranceActive[i] = false;
                HideEntrance(i);
            }
            else {
                // Entrances that were not chosen are destroyed on the new room.
                templateRoom.GetComponent<Room>().RemoveEntrance(i);
            }
        }

        GameObject.Find("RoomBuilder").SetActive(false);
    }

    public void Reset()
    {
        for (int i = 0; i < EntranceActive.Length; i++)
        {
            if (EntranceActive[i])
            {
                EntranceActive[i] = false;
                HideEntrance(i);
            }
        }
        GameObject.Find("RoomBuilder").SetActive(false);
    }
}
