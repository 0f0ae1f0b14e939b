using UnityEngine;

/// <summary>
/// On the card's child "Effects", whose children are the card's effects.
/// </summary>
public class CardEffects : MonoBehaviour
{
    public bool AllEffectUsed()
    {
        foreach (Transform effect in transform)
        {
            if (effect.GetComponent<EffectUI>().GetEffectPosition() == -1)
                return false;
        }
        return true;
    }

    public void DeselectCard()
    {
        // Leaves the entrances and the effects' places alone, as RoomUI.CreateRoom reads them after.
        GameObject.Find("RoomBuilder").GetComponent<RoomBuilderController>().HideUI();
    }
}
