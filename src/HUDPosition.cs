/*
 * Makes a second copy of this HUD element and places the two copies side by side on screen, one
 * per half. X and Y are fractions of a half-width and of the height, shifted by the chosen handle.
 * The pair is registered with HUDSingleton under this object's name.
 */
using UnityEngine;

[RequireComponent (typeof (RectTransform))]
public class HUDPosition : MonoBehaviour 
{
    public float X = 0;
    public float Y = 0;

    public HorizontalHandle HorizontalHandle;
    public VerticalHandle VerticalHandle;
    
    void Start()
    {
        // Reference
        GameObject left = gameObject;
        GameObject right = Instantiate(left) as GameObject;

        right.transform.parent = left.transform.parent;

        // Remove prefab from right (also necessary)
        var removeComponent = right.GetComponentInChildren<HUDPosition>();
        // Disabling the copy's script keeps its Start from running, so the copy does not clone
        // itself again or register a second pair under the same name.
        removeComponent.enabled = false;
        Destroy(removeComponent);

        GvrViewer gvr = GameObject.FindObjectOfType<GvrViewer>();
        
        // Screen
        int W = Screen.width;
        int H = Screen.height;

        // Coordinate calc   
        int dpi = W / 50;
        // With W = 1920, dpi is 38 and hHalf is 998.
        float hHalf = W / 2f + dpi;

        Vector3 leftP = left.transform.position;
        Vector3 rightP = right.transform.position;

        Rect rect = GetComponent<RectTransform>().rect;
        float xHandle = HorizontalHandle == HorizontalHandle.Center? 0 : (HorizontalHandle == HorizontalHandle.Left? -(rect.width / 2.0f) : rect.width / 2.0f);
        float yHandle = VerticalHandle == VerticalHandle.Center? 0 : (VerticalHandle == VerticalHandle.Bottom? rect.height / 2.0f : -(rect.height / 2.0f));

        leftP.x =       X * hHalf - xHandle;
        // The right copy is shifted by W - hHalf. With W = 1920, X = 0.5 and a centre handle, the
        // left copy sits at x 499 and the right copy at 1421.
        rightP.x = W - hHalf + (X * hHalf - xHandle);

        // Y counts down from the top: Y = 0 places the element at H, and Y = 1 places it at 0.
        leftP.y =            (1f - Y) * H + yHandle;
        rightP.y =           (1f - Y) * H + yHandle;
        
        left.transform.position = leftP;
        right.transform.position = rightP;

        HUDSingleton.Instance.Register(
            this.gameObject.name, this.gameObject, right);
    }
}
