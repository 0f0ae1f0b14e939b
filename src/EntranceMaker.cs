using UnityEngine;

/// <summary>
/// On each entrance and wall of a room: counts the entrances and walls of other rooms it touches.
/// An entrance is valid while it touches no wall, a wall while it touches no entrance.
/// </summary>
public class EntranceMaker : MonoBehaviour
{
    // Enter and exit must stay paired, as with Room's own count.
    int entranceCount = 0;
    int wallCount = 0;

    public bool IsAttatchedToEntrance()
    {
        return entranceCount > 0;
    }

    public bool IsValid()
    {
        if (gameObject.tag == "entrance")
            return wallCount == 0;

        return entranceCount == 0;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        Count(other, 1);
    }

    void OnTriggerExit2D(Collider2D other)
    {
        Count(other, -1);
    }

    void Count(Collider2D other, int change)
    {
        if (other.gameObject.tag == "entrance")
            entranceCount += change;
        else if (other.gameObject.tag == "wall")
            wallCount += change;
    }
}
