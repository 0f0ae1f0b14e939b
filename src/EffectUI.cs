using UnityEngine;

public class EffectUI : MonoBehaviour
{
    public GameObject effectPrefab;
    /// <summary>
    /// Cell 0 to 8 of the room's 3x3 grid, from the top-left; -1 while not placed.
    /// </summary>
    private int effectPosition = -1;

    public int GetEffectPosition()
    {
        return effectPosition;
    }

    public void SetEffectPosition(int cell)
    {
        effectPosition = cell;
    }
}
