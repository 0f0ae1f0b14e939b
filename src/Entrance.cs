using UnityEngine;

/// <summary>
/// One entrance toggle on the card, in the same order as Room.Entrance.
/// </summary>
public class Entrance : MonoBehaviour
{
    private bool active = false;

    public bool IsActive()
    {
        return active;
    }

    public void Toggle()
    {
        active = !active;
    }

    public void Reset()
    {
        active = false;
    }
}
