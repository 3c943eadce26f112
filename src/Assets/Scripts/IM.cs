/*
 * Reads touch buttons and a rightward mouse swipe against a fixed 1136x640 layout centred on the
 * origin. Awake copies the inspector button transforms into static fields so the static queries
 * work without an instance, sets the swipe threshold and converts the drag setting into the
 * EventSystem's pixel threshold. getButtonDown and getAxis test touches that began this frame
 * through checkButton, while Update raises the swipe flag that checkSwipe reads.
 */
using UnityEngine;

public class IM : MonoBehaviour
{
    public Transform[] btns;

    /// <summary>
    /// Half-widths of the square hit boxes in layout units, indexed by BTN ordinal like btns, so
    /// both arrays must follow the enum order.
    /// </summary>
    static float[] btnSizes = new float[] { 50f, 50f, 50f, 160f, 80f, 80f, 80f, 160f, 50f, 50f, 50f };

    [SerializeField]   //insp 드래그
    private float uiDragCm;

    static Transform[] _btns;
    /// <summary>
    /// -1 means no mouse drag is being tracked.
    /// </summary>
    static float mouseStartingX = -1f;
    /// <summary>
    /// Set to 1 by a swipe and decremented by the next Update, so checkSwipe stays true only until
    /// then.
    /// </summary>
    static int isSwiped = 0;
    static Vector2[] touchStartingXs;
    static float swipeDist;
    float inchToCm = 2.54f;

    void Awake()
    {
        _btns = btns;
        // A 1136-pixel-wide screen gives about 75.7 pixels, while a 1920-wide screen would give
        // 128 and is capped at 120.
        swipeDist = Mathf.Min(Screen.width * 1f / 15f, 120f);
        touchStartingXs = new Vector2[] { Vector2.zero, Vector2.zero, Vector2.zero, Vector2.zero, Vector2.zero, Vector2.zero, Vector2.zero, Vector2.zero, Vector2.zero, Vector2.zero };

        // Centimetres to pixels: 0.5 cm at 320 dpi gives 0.5*320/2.54 = 63.0, and adding 0.5
        // before the int cast rounds to the nearest pixel.
        GameObject.Find("EventSystem").GetComponent<UnityEngine.EventSystems.EventSystem>().pixelDragThreshold = (int)(uiDragCm * Screen.dpi / inchToCm + 0.5f);
    }

    public static bool getButtonDown(BTN _btn)
    {
        if(Input.touchCount == 0)
        {
            return false;
        }
        for (int i = 0; i < Input.touchCount; i++)
        {
            if (Input.GetTouch(i).phase == TouchPhase.Began)
            {
                if (checkButton(Input.GetTouch(i), _btn))
                {
                    return true;
                }
            }
        }
        return false;
    }

    static bool checkButton(Touch _touch, BTN _btn)
    {
        // On a 1920-wide screen, x = 960 becomes 960*1136/1920 - 568 = 0; the transform positions
        // are compared directly, so the buttons must sit in this same space.
        float x = _touch.position.x * 1136f / Screen.width - 568f;
        float y = _touch.position.y * 640f / Screen.height - 320f;

        int index = (int)_btn;

        if (x > _btns[index].position.x - btnSizes[index] && x < _btns[index].position.x + btnSizes[index])
        {
            if (y > _btns[index].position.y - btnSizes[index] && y < _btns[index].position.y + btnSizes[index])
            {
                return true;
            }
        }

        return false;
    }

    public static bool getAxis(BTN _btn)
    {
        if (Input.touchCount == 0)
        {
            return false;
        }
        for(int i = 0; i < Input.touchCount; i++)
        {
            if (Input.GetTouch(i).phase == TouchPhase.Began)
            {
                if (checkButton(Input.GetTouch(i), _btn)) return true;
                // A touch in the move area counts for up, down or back when that direction's
                // anchor is nearest; on an exact tie each tied direction matches.
                if(checkButton(Input.GetTouch(i), BTN.move))
                {
                    float x = Input.GetTouch(i).position.x * 1136f / Screen.width - 568f;
                    float y = Input.GetTouch(i).position.y * 640f / Screen.height - 320f;

                    float dist_up = powDist(x, y, _btns[(int)BTN.upAxis].position.x, _btns[(int)BTN.upAxis].position.y);
                    float dist_down = powDist(x, y, _btns[(int)BTN.downAxis].position.x, _btns[(int)BTN.downAxis].position.y);
                    float dist_back = powDist(x, y, _btns[(int)BTN.backAxis].position.x, _btns[(int)BTN.backAxis].position.y);

                    float min = Mathf.Min(dist_up, Mathf.Min(dist_down, dist_back));

                    if(min == dist_up && _btn == BTN.up) return true;
                    if(min == dist_down && _btn == BTN.down) return true;
                    if(min == dist_back && _btn == BTN.back) return true;
                }
            }
        }

        return false;
    }

    public static bool checkSwipe()
    {
        if (isSwiped > 0)
            return true;

        return false;
    }

    /// <summary>
    /// Skipping the square root keeps the nearest-anchor comparison unchanged.
    /// </summary>
    static float powDist(float _x1, float _y1, float _x2, float _y2)
    {
        return (_x1 - _x2) * (_x1 - _x2) + (_y1 - _y2) * (_y1 - _y2);
    }


    void Update()
    {
        if(isSwiped > 0)
            isSwiped -= 1;

        if(Input.GetMouseButtonDown(0))
        {
            mouseStartingX = Input.mousePosition.x;
            isSwiped = 0;
        }
        else if(mouseStartingX != -1f)
        {
            // Only rightward movement counts, and clearing the start point makes one drag raise
            // one swipe.
            if(Input.mousePosition.x - mouseStartingX > swipeDist)
            {
                isSwiped = 1;
                mouseStartingX = -1f;
            }

            if (Input.GetMouseButtonUp(0))
                mouseStartingX = -1f;
        }
    }

    public enum BTN
    {
        up,
        down,
        back,
        attack,
        skill_1,
        skill_2,
        pause,
        move,
        upAxis,
        downAxis,
        backAxis,
        none,
    }
}
