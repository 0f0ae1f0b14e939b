/*
 * Animates a card's room preview between its place in the card and an enlarged display position,
 * then builds a Room from the entrance and effect choices made on it. Select and Reset set flags
 * that Update turns into one step per frame of MoveToShow or ResetPosition. Both steps move
 * currentDeg between 0 and 90 and use the sine of that angle as the easing factor. While shown,
 * the preview is reparented four levels up, and it returns to its own parent when hidden.
 * CreateRoom needs every card effect to be used; it then spawns the room and starts the return
 * animation.
 */
using UnityEngine;

public class RoomUI : MonoBehaviour
{
    public GameObject roomPrefab;
    private GameObject cardReference;
    private Vector3 originalLocalPosition;
    private Vector3 targetLocalPosition;
    /// <summary>
    /// Target for the show animation; toTargetVector is measured from the starting local position.
    /// </summary>
    private Vector3 targetPosition = new Vector3(0, 100, 0);
    private Transform originalParent;
    private float originalWorldScale;
    private float originalLocalScale;
    private float maxScale = 4;
    private float targetScale;
    private float speed = 1;
    private float currentDeg = 0;
    private Vector3 toTargetVector;
    private Vector3 newLocalPosition;
    private bool moveToShowToggle = false;
    private bool resetToggle = false;
    private int cardType;
    // Start is called before the first frame update
    void Start()
    {
        // Assumes the card is the grandparent, and records the resting local position where the
        // return animation ends.
        cardReference = transform.parent.parent.gameObject;
        originalParent = transform.parent;
        originalLocalPosition = this.transform.localPosition;

        //meaning hardcoded!!!!!!!!
        transform.parent = transform.parent.parent.parent.parent;
        transform.parent = originalParent;

        // Offset added during the show animation; it is scaled by sin(currentDeg), so the full
        // offset is reached at 90 degrees.
        toTargetVector = targetPosition - originalLocalPosition;

        // The preview ignores pointer raycasts until it is shown.
        gameObject.GetComponent<UnityEngine.UI.Image>().raycastTarget = false;
    }
    void MoveToShow()
    {
        resetToggle = false;
        gameObject.GetComponent<UnityEngine.UI.Image>().raycastTarget = true;
        // On the first step only, the preview moves to the ancestor four levels up, keeping its
        // world pose. Its position and scale under that parent become the start of the animation.
        if (currentDeg == 0)
        {

            originalLocalScale = transform.localScale.x;
            //meaning hardcoded!!!!!!!!
            transform.parent = transform.parent.parent.parent.parent;
            newLocalPosition = transform.localPosition;
            transform.rotation = Quaternion.identity;

            originalWorldScale = transform.localScale.x;
        }

        if (currentDeg < 90)
        {
            // With speed 1 the angle rises in whole degrees and lands on exactly 90 after 90
            // frames, which the equality check below relies on.
            currentDeg += speed;
            float value = Mathf.Sin(Mathf.Deg2Rad * currentDeg);

            transform.localPosition = newLocalPosition + (value * toTargetVector);

            // Scale eases toward maxScale: from a start of 1, at 30 degrees sin is 0.5, so the
            // scale is 1 + 0.5 * 3 = 2.5.
            float x_Scale = originalWorldScale + (value * (maxScale - originalWorldScale));
            transform.localScale = new Vector3(x_Scale, x_Scale, x_Scale);
        }

        if (currentDeg == 90)
        {
            moveToShowToggle = false;
        }
    }

    void ResetPosition()
    {
        moveToShowToggle = false;
        gameObject.GetComponent<UnityEngine.UI.Image>().raycastTarget = false;
        // First step back: returning to the original parent while keeping the world pose gives the
        // local position and scale the return starts from.
        if (currentDeg == 90)
        {
            transform.parent = originalParent;
            targetLocalPosition = transform.localPosition;

            targetScale = transform.localScale.x;
        }

        if (currentDeg > 0)
        {
            currentDeg -= speed;
            float value = Mathf.Sin(Mathf.Deg2Rad * currentDeg);

            // Eases from the recorded pose back to originalLocalPosition at 0 degrees.
            transform.localPosition = originalLocalPosition + (value * (targetLocalPosition - originalLocalPosition));

            // At 0 degrees this gives the scale recorded before the show, so the preview ends at
            // its original size.
            float x_Scale = originalLocalScale + (value * (targetScale - originalLocalScale));
            transform.localScale = new Vector3(x_Scale, x_Scale, x_Scale);
        }

        // Once the preview is at rest, its rotation is cleared and the return stops.
        if (currentDeg == 0)
        {
            //meaning hardcoded!!!!!!!!
            transform.parent = originalParent;
            transform.localRotation = Quaternion.identity;
            resetToggle = false;
        }
    }

    public void Select()
    {
        // Wins over a pending return, because Update checks this flag first and MoveToShow clears
        // resetToggle.
        moveToShowToggle = true;
    }

    public void Reset()
    {
        resetToggle = true;
        foreach (Transform ent in transform.Find("Entrance"))
        {
            // Every child of the Entrance object must carry an Entrance component.
            ent.GetComponent<Entrance>().Reset();
        }
    }

    public void CreateRoom()
    {
        // Does nothing until the card reports that all its effects are used.
        if (cardReference.transform.Find("Effects").GetComponent<CardEffects>().AllEffectUsed() == false) return;
        GameObject.Find("RoomBuilder").GetComponent<RoomBuilderController>().HideUI();

        transform.parent = originalParent;
        cardReference.transform.Find("Effects").GetComponent<CardEffects>().DeselectCard();

        GameObject instance = Instantiate(roomPrefab);
        
        // After the parent is restored, transform.parent.parent is the card itself.
        instance.GetComponent<Room>().SetCardReference(transform.parent.parent.gameObject);
        int i = 0;
        foreach (Transform ent in transform.Find("Entrance"))
        {

            // Entrance slots are matched to the room's by child order, and indices beyond the
            // room's Entrance array are ignored there.
            if (ent.GetComponent<Entrance>().IsActive())
            {
                instance.GetComponent<Room>().SetEntrance(i);
            }
            else
            {
                instance.GetComponent<Room>().RemoveEntrance(i);
            }
            i++;
        }

        foreach (Transform eff in transform.parent.parent.Find("Effects"))
        {
            // Each effect keeps its slot index, which Room.SetEffects places on its three-column
            // grid.
            instance.GetComponent<Room>().SetEffects(eff.gameObject, eff.GetComponent<EffectUI>().GetEffectPosition());
        }

        // Starts the return animation and clears the entrance toggles for the next use.
        Reset();
    }

    // Update is called once per frame
    void Update()
    {
        if (moveToShowToggle)
        {
            MoveToShow();
        }
        else if (resetToggle)
        {
            ResetPosition();
        }
    }

    public string CardType()
    {
        // Any value other than 0 or 1 gives Unknown.
        if (cardType == 0)
            return "Tiles";

        if (cardType == 1)
            return "Effects";

        return "Unknown";
    }
}
