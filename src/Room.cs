/*
 * Drives a room piece that is being placed. Each frame it follows the mouse on a half-unit grid,
 * rotates on R, and tints itself red and translucent unless it overlaps no other room and its
 * entrance and wall markers report valid. A left click while valid places it: the deck's on-hand
 * reference is cleared, the EntranceMaker components are stripped, the card is removed, and only
 * this component is destroyed, so the room stays in the scene. A quick right click, released
 * within the grace period, destroys the room and deselects its card.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Room : MonoBehaviour
{
    private GameObject cardReference;
    public GameObject[] Entrance;
    public GameObject[] Walls;
    public GameObject[] Doors;
    /// <summary>
    /// Number of overlapping colliders tagged room, kept by the trigger callbacks; placement needs
    /// it to be zero.
    /// </summary>
    int overlapCount = 0;
    /// <summary>
    /// Together these detect a short right click: the coroutine sets coroutineRunning while it
    /// waits, and a release during that wait sets requestDelete.
    /// </summary>
    bool coroutineRunning = false;
    bool requestDelete = false;
    private float deleteGracePeriod = 0.15f;
    // Start is called before the first frame update
    void Start()
    {
        // Registers this object as the room in hand, so the deck controller tracks it until
        // placement clears it with null.
        GameObject.Find("Deck Controller").GetComponent<CardDeckController>().SetOnHandReferenct(this.gameObject);
    }

    /// <summary>
    /// Indices past the end of the array are ignored, here and in RemoveEntrance and SetDoors.
    /// </summary>
    public void SetEntrance(int index)
    {
        if (Entrance.Length > index)
        {
            Entrance[index].SetActive(true);
        }
    }
    /// <summary>
    /// Destroys the marker rather than hiding it, so the loops in Update compare it equal to null
    /// and skip it.
    /// </summary>
    public void RemoveEntrance(int index)
    {
        if (Entrance.Length > index)
        {
            Destroy(Entrance[index]);
        }
    }

    public void SetDoors(int index)
    {
        if (Doors.Length > index)
        {
            Doors[index].SetActive(true);
        }
    }

    public void SetEffects(GameObject effect, int index)
    {
        // Spawns the effect's prefab under the room with local placement, so the offsets below are
        // in room space.
        GameObject instance = Instantiate(effect.GetComponent<EffectUI>().effectPrefab, transform, false);
        float shift = 0.5f;
        // Lays effects out on a three-column grid with half-unit spacing, starting top left: index
        // 4 is column 1, row 1, so x = -0.5 + 0.5 = 0 and y = 0.5 - 0.5 = 0.
        instance.transform.localPosition = new Vector3(-shift + ((index % 3) * 0.5f), shift - (Mathf.FloorToInt(index / 3) * 0.5f), 0);
        // Assigning parent keeps the world position just set, so the icon stays in place while it
        // is grouped under the Effects child.
        instance.transform.parent = transform.Find("Effects");
    }

    public void SetCardReference(GameObject cardReference)
    {
        this.cardReference = cardReference;
    }

    // Update is called once per frame
    void Update()
    {
        transform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);

        // Snaps to the nearest multiple of 0.5 and forces z to 0, because ScreenToWorldPoint keeps
        // the camera's depth. For x = 1.3, 2.6 rounds to 3, giving 1.5. Math.Round sends exact
        // halves to even, so 0.25 becomes 0.
        transform.position = new Vector3((float)(System.Math.Round(transform.position.x / 0.5)) * 0.5f, (float)(System.Math.Round(transform.position.y / 0.5)) * 0.5f, 0);

        if (Input.GetKeyDown(KeyCode.R))
        {
            // Negative rotation turns the body a quarter turn clockwise per press.
            this.gameObject.GetComponent<Rigidbody2D>().rotation += -90;
        }
        if(Input.GetMouseButtonDown(1))
        {
            // Each press starts a new wait, and only a release during it turns the press into a
            // delete.
            StartCoroutine(DeleteRoom());
        }
        if (Input.GetMouseButtonUp(1) && coroutineRunning == true)
        {
            requestDelete = true;
        }
        bool entranceValid = true;
        int entranceCount = 0;
        foreach (GameObject ent in Entrance)
        {
            if (ent == null)
                continue;

            // One invalid marker makes the entrances invalid, and at least one marker must be
            // attached to an existing entrance, or placement is refused.
            entranceValid = entranceValid && ent.GetComponent<EntranceMaker>().IsValid();
            if(ent.GetComponent<EntranceMaker>().IsAttatchedToEntrance() == true)
                entranceCount++;
        }
        if (entranceCount == 0) entranceValid = false;

        bool wallValid = true;
        foreach (GameObject w in Walls)
        {
            if (w == null)
                continue;

            wallValid = wallValid && w.GetComponent<EntranceMaker>().IsValid();
        }

        // The same three conditions gate placement below; the tint previews them.
        if (overlapCount == 0 && entranceValid && wallValid)
        {
            this.gameObject.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
        }
        else
        {
            this.gameObject.GetComponent<SpriteRenderer>().color = new Color(1, 0.5f, 0.5f, 0.7f);
        }

        // Holding the left button is enough, so placement happens on the first frame the room
        // becomes valid.
        if (Input.GetMouseButton(0) && overlapCount == 0 && entranceValid && wallValid)
        {
            GameObject.Find("Deck Controller").GetComponent<CardDeckController>().SetOnHandReferenct(null);

            foreach (GameObject ent in Entrance)
            {
                if (ent == null)
                    continue;
                // Removing the EntranceMakers freezes the entrances, while the markers stay as
                // children of the placed room.
                Destroy(ent.GetComponent<EntranceMaker>());
            }
            GameObject.Find("Deck Controller").GetComponent<CardDeckController>().RemoveCard(cardReference);
            // Destroys only this component, which leaves the room object in place and stops it
            // following the mouse.
            Destroy(this);
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // Only colliders tagged room count; enters and exits pair up, so the count returns to zero
        // once the room is clear.
        if(other.gameObject.tag != "room")
            return;

        overlapCount++;
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.tag != "room")
            return;

        overlapCount--;
    }

    IEnumerator DeleteRoom()
    {
        coroutineRunning = true;
        yield return new WaitForSeconds(deleteGracePeriod);
        if (requestDelete)
        {
            // Deleting releases the card so it can be picked again, then removes the whole room.
            cardReference.transform.Find("Effects").GetComponent<CardEffects>().DeselectCard();
            Destroy(this.gameObject);
        }
        coroutineRunning = false;
    }
}
