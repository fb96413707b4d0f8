/*
 * Places tattoos on the hand and tests points against the hand image. Each new tattoo takes its
 * sprite from the current selection group and is initialised, then selected.
 */
using UnityEngine;
using UnityEngine.UI;

public class TattooControll : MonoBehaviour
{
    public GameObject tattooPrefab;
    public Image mask;
    public Transform targetParent;

    public void InstantiateTattoo(int buttonIndex)
    {
        GameObject clone = Instantiate(tattooPrefab, targetParent.position, Quaternion.identity) as GameObject;
        clone.transform.SetParent(targetParent);
        clone.GetComponent<Image>().sprite = GlobalVariables.currentSelectionGroup.content[buttonIndex];
        clone.GetComponent<Tattoo>().InitializeTattoo();
        clone.GetComponent<Tattoo>().SelectTattoo();
    }

    public bool IsRaycastInsideMask(Vector3 screenPoint)
    {
        Vector3 point = Camera.main.ScreenToWorldPoint(screenPoint) - mask.transform.position;
        Vector2 size = mask.GetComponent<RectTransform>().sizeDelta;
        // Points outside the mask's rectangle are rejected before any texel is read, so x and y
        // below stay inside the texture.
        if (Mathf.Abs(point.x) > size.x / 2 || Mathf.Abs(point.y) > size.y / 2)
        {
            return false;
        }
        Texture2D maskTex = mask.sprite.texture;
        // Maps the centred offset to a texel. For example, on a 300-wide mask with a 200-wide
        // texture, point.x = 75 gives (0.25 + 0.5) * 199 = 149.25, which becomes 149. A hit needs
        // nonzero alpha.
        int x = (int)((point.x / size.x + 0.5f) * (maskTex.width - 1));
        int y = (int)((point.y / size.y + 0.5f) * (maskTex.height - 1));
        return maskTex.GetPixel(x, y).a > 0;
    }

    public void AproxPosition(GameObject tattoo)
    {
        Vector3 point = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        Vector3 center = mask.transform.position;
        Vector2 size = mask.GetComponent<RectTransform>().sizeDelta;
        // The tattoo's centre is clamped to the mask's rectangle, so a drop outside it lands on
        // the nearest edge.
        tattoo.transform.position = new Vector3(Mathf.Clamp(point.x, center.x - size.x / 2, center.x + size.x / 2), Mathf.Clamp(point.y, center.y - size.y / 2, center.y + size.y / 2), 0);
    }
}
