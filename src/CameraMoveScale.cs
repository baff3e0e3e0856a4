/*
 * Moves and zooms an orthographic camera over a map from touch input, then keeps it inside a
 * rectangle whose size depends on the zoom. Awake precomputes a linear map from orthographic size
 * to the rectangle's corners, and each LateUpdate evaluates that map first. It then raycasts the
 * first touch through the UI event system and acts only when the top hit is tagged Map. Two
 * touches pinch-zoom, one moving touch pans and may start a glide, and with no touches a started
 * glide continues; the clamp runs last in every frame.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class CameraMoveScale : MonoBehaviour {
    Camera mainCamera;
    float ZoomSpeed = 0.02f;

    Vector2 bound1m = new Vector2(-14F, -5F);

    Vector2 bound1x = new Vector2(7F, 5F);

    Vector2 km, kx, cm, cx;
    Vector2 bound2 = new Vector2(-3, 0);
    float maxP = 4, minP = 10;
    bool moved = false;//В текущем кадре не шевелили мышью
    Vector3 AXIS, AXISCurrent;
    Vector3 delta;
    Vector3 endPos;

    Vector2 B1MIN = new Vector2(-3f, 0),B1MAX = new Vector2(-3f, 0);

    List<RaycastResult> raycastResults = new List<RaycastResult>();

    void Awake() {
        useGUILayout = false;
        mainCamera = FindObjectOfType<Camera>();
        // Solves corner = k*size + c so that size 4 gives bound1m/bound1x and size 10 gives bound2
        // for both corners; e.g. size 7 yields B1MIN (-8.5,-2.5) and B1MAX (2,2.5), and at size 10
        // both corners are (-3,0), which pins the camera.
        km = (bound1m - bound2) / (maxP - minP);//считаем для векторов
        cm = bound1m - maxP * km;
        kx = (bound1x - bound2) / (maxP - minP);
        cx = bound1x - maxP * kx;
    }

    void Start() {
    }

    void LateUpdate() {


        // Uses the size from before this frame's pinch, so the clamp below lags a zoom change by
        // one frame.
        B1MIN = km * mainCamera.orthographicSize + cm;
        B1MAX = kx * mainCamera.orthographicSize + cx;

        // Если клик был по карте, то работаем с ней
        if( Input.touchCount > 0  )
        {
            PointerEventData pointerData = new PointerEventData(EventSystem.current) {
                position = Input.GetTouch(0).position
            };

            EventSystem.current.RaycastAll(pointerData, raycastResults);

            if( raycastResults.Count > 0)
            {
                if (raycastResults[0].gameObject.tag == "Map")
                {
                    if (Input.touchCount == 2)
                    {
                        moved = false;
                        Touch touchZero = Input.GetTouch(0);
                        Touch touchOne = Input.GetTouch(1);
                        Vector2 touchZeroPrevPos = (touchZero.position - touchZero.deltaPosition);
                        Vector2 touchOnePrevPos = (touchOne.position - touchOne.deltaPosition);
                        float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
                        float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;
                        // Positive when the fingers move together, which enlarges the size (zooms
                        // out); fingers 50 pixels closer add 1 before the clamp to 4..10.
                        float deltaMagnitudeDiff = prevTouchDeltaMag - touchDeltaMag;
                        mainCamera.orthographicSize += deltaMagnitudeDiff * ZoomSpeed;
                        mainCamera.orthographicSize = Mathf.Clamp(mainCamera.orthographicSize, maxP, minP);
                    }
                    else if (Input.touchCount == 1 && Input.touches[0].phase == TouchPhase.Moved)
                    {
                        Touch touch = Input.GetTouch(0);
                        if (touch.deltaPosition.magnitude > 1.5f)
                        {
                            // Smooths the pixel delta, then moves the camera 3.5% of the way
                            // toward an offset of that many world units.
                            AXIS = (Vector2)(Vector3.Lerp(AXIS, touch.deltaPosition, 0.35f));
                            mainCamera.transform.position = Vector3.Lerp(mainCamera.transform.position, mainCamera.transform.position - AXIS, 0.035f);

                            // A fast enough swipe starts the glide: the target lies 0.35 of the
                            // raw delta away, and the per-frame decrement is 1/10000 of that
                            // delta.
                            if (AXIS.magnitude > 5)
                            {
                                AXISCurrent = touch.deltaPosition;
                                endPos = mainCamera.transform.position - AXISCurrent * 0.35f;
                                delta = AXISCurrent / 10000f;
                                moved = true;
                            }
                            else
                            {
                                moved = false;
                            }
                        }
                    }
                }
            }
        }//Инерция при отпускании пальца после двиожения на камере
        else if (moved)
        {

            mainCamera.transform.position = Vector3.Lerp(mainCamera.transform.position, endPos, Time.deltaTime);

            // The glide stops once both components drop below 0.3; because the decrease is linear,
            // a 20-pixel component needs about 9850 frames.
            AXISCurrent -= delta;

            if (Mathf.Abs(AXISCurrent.x) < 0.3f && Mathf.Abs(AXISCurrent.y) < 0.3f)
            {
                moved = false;
            }
        }
        // x and y are clamped separately; the y branch reads the already clamped x, and z is kept.
        Vector3 pos = mainCamera.transform.position;//ограничения карты
            if (pos.x < B1MIN.x)
            {
                mainCamera.transform.position = new Vector3(B1MIN.x, mainCamera.transform.position.y, pos.z);
            }
            else if (pos.x > B1MAX.x)
            {
                mainCamera.transform.position = new Vector3(B1MAX.x, mainCamera.transform.position.y, pos.z);
            }

            if (pos.y > B1MAX.y)
            {
                mainCamera.transform.position = new Vector3(mainCamera.transform.position.x, B1MAX.y, pos.z);
            }
            else if (pos.y < B1MIN.y)
            {
                mainCamera.transform.position = new Vector3(mainCamera.transform.position.x, B1MIN.y, pos.z);
            }
        raycastResults.Clear();
    }
}
