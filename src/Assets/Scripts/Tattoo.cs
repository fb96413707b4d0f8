/*
 * Lets a placed tattoo be selected, scaled, rotated, dragged and hidden on the hand canvas through
 * TattooControll. The static currentTattoo allows one selection at a time: selecting reparents the
 * tattoo under the controller and shows its first child, and deselecting moves it back to
 * targetParent. InitializeTattoo must run first, since repositioning and selection use tc.
 */
using UnityEngine;

public class Tattoo : MonoBehaviour
{
    float distance;
    float ratio;
    float clamped;
    Vector3 preClampedPosition;
    public static Tattoo currentTattoo;
    TattooControll tc;

    public void InitializeTattoo()
    {
        tc = GameObject.Find("Canvas/TattooControll").GetComponent<TattooControll>();
    }

    public void StartEditing()
    {
        distance = Vector2.Distance(Input.mousePosition, Camera.main.WorldToScreenPoint(transform.position));
        // Ratio is width per pixel of pointer distance at grab time, e.g. width 80 at 40 px gives
        // 2.
        ratio = GetComponent<RectTransform>().sizeDelta.x / distance;
    }

    public void Edit()
    {
        distance = Vector2.Distance(Input.mousePosition, Camera.main.WorldToScreenPoint(transform.position));
        // Distance is truncated then scaled and clamped to 30 to 130, e.g. 50 px times 2 gives
        // 100, while 80 px gives 160 and becomes 130.
        clamped = Mathf.Clamp((int)distance * ratio, 30, 130);
        GetComponent<RectTransform>().sizeDelta = new Vector2(clamped, clamped);
        // Points the up axis at the pointer, then adds a 135 degree turn about z.
        transform.rotation = Quaternion.LookRotation(Vector3.forward, Camera.main.ScreenToWorldPoint(Input.mousePosition) - transform.position) * Quaternion.AngleAxis(135f, Vector3.forward);
    }

    public void Reposition()
    {
        if (tc.IsRaycastInsideMask(Input.mousePosition))
        {
            preClampedPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            transform.position = preClampedPosition;
            // Local z is zeroed so the tattoo stays on the canvas plane.
            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, 0);
        }
        else
        {
            // Outside the mask the controller picks the position instead.
            tc.AproxPosition(gameObject);
        }
    }

    public void DelelteTattoo()
    {
        // Deselecting first clears currentTattoo and reparents the tattoo before it is hidden.
        DeselectTattoo();
        gameObject.SetActive(false);
    }

    public void SelectTattoo()
    {
        GameObject.Find("HandSceneManager").GetComponent<HandSceneManager>().ExitRingSelection();
        if (currentTattoo != null)
        {
            currentTattoo.DeselectTattoo();
        }
        currentTattoo = this;
        transform.GetChild(0).gameObject.SetActive(true);
        transform.SetParent(tc.transform);
    }

    public void DeselectTattoo()
    {
        currentTattoo = null;
        transform.SetParent(tc.targetParent);
        transform.GetChild(0).gameObject.SetActive(false);
    }
}
