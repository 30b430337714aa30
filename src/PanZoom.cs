/*
 * Lets the player pan and zoom the main orthographic camera over a sprite while keeping the view
 * inside the sprite's bounds. Awake records the sprite's world edges. Each Update zooms first, by
 * two-finger pinch or by left Ctrl with the scroll wheel, and then pans by left-button drag; both
 * paths finish in ClampCamera.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class PanZoom : MonoBehaviour
{
    private SpriteRenderer mapRenderer;
    private Camera camera;
    private Vector3 dragOrigin;
    private float mapMinX;
    private float mapMinY;
    private float mapMaxX;
    private float mapMaxY;
    private float lastDist;
    private float touchDist;

    [SerializeField] private float zoomIncrement = 0.2f;
    [SerializeField] private float minZoom = 3;
    [SerializeField] private float maxZoom = 5;
    [SerializeField] private float mobileZoom = 0.02f;

    private void Awake()
    {
        camera = Camera.main;
        mapRenderer = GetComponent<SpriteRenderer>();
        // The edges are the sprite's bounds placed around its transform position.
        mapMinX = mapRenderer.transform.position.x - mapRenderer.bounds.size.x / 2f;
        mapMaxX = mapRenderer.transform.position.x + mapRenderer.bounds.size.x / 2f;
        mapMinY = mapRenderer.transform.position.y - mapRenderer.bounds.size.y / 2f;
        mapMaxY = mapRenderer.transform.position.y + mapRenderer.bounds.size.y / 2f;
    }

    private void Update()
    {
        ZoomCamera();
        PanCamera();
    }

    private void ZoomCamera()
    {
        if (Input.touchCount == 2)
        {
            Touch touchZero = Input.GetTouch(0);
            Touch touchOne = Input.GetTouch(1);

            Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
            Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;

            if (touchZero.phase == TouchPhase.Moved && touchOne.phase == TouchPhase.Moved)
            {
                float prevDist = (touchZeroPrevPos - touchOnePrevPos).magnitude;
                float currentDist = (touchZero.position - touchOne.position).magnitude;
                // Fingers moving together shrink the distance and give a positive difference,
                // which grows orthographicSize and zooms out; the step scales with frame time.
                float difference = (prevDist - currentDist) * zoomIncrement * Time.deltaTime;
                // The raw size is written first, and zoom then clamps it between minZoom and
                // maxZoom.
                float s = camera.orthographicSize += difference;
                zoom(s);
            }
        }

        if (Input.GetKey(KeyCode.LeftControl) && Input.GetAxis("Mouse ScrollWheel") < 0)
        {
            Debug.Log("control pressed");
            float s = camera.orthographicSize + zoomIncrement;
            zoom(s);
        }

        if (Input.GetKey(KeyCode.LeftControl) && Input.GetAxis("Mouse ScrollWheel") > 0)
        {
            float s = camera.orthographicSize - zoomIncrement;
            zoom(s);
        }
    }

    public void zoom(float newSize)
    {
        camera.orthographicSize = Mathf.Clamp(newSize, minZoom, maxZoom);
        camera.transform.position = ClampCamera(camera.transform.position);
    }

    private Vector3 ClampCamera(Vector3 targetPosition)
    {
        // orthographicSize is half the view height, and multiplied by aspect it is half the width.
        // For example, a 20 by 10 map centred on the origin, at size 3 and aspect 1.5, keeps x
        // within -5.5 to 5.5 and y within -2 to 2.
        float camHeight = camera.orthographicSize;
        float camWidth = camera.orthographicSize * camera.aspect;

        float minX = mapMinX + camWidth;
        float maxX = mapMaxX - camWidth;
        float minY = mapMinY + camHeight;
        float maxY = mapMaxY - camHeight;

        float newX = Mathf.Clamp(targetPosition.x, minX, maxX);
        float newY = Mathf.Clamp(targetPosition.y, minY, maxY);

        return new Vector3(newX, newY, targetPosition.z);
    }

    private void PanCamera()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // The world point under the cursor at press time is kept for the whole drag.
            dragOrigin = camera.ScreenToWorldPoint(Input.mousePosition);
        }

        if (Input.GetMouseButton(0))
        {
            // Moving the camera by this offset puts the pressed world point back under the cursor,
            // so the map follows the pointer.
            Vector3 difference = dragOrigin - camera.ScreenToWorldPoint(Input.mousePosition);

            camera.transform.position = ClampCamera(camera.transform.position + difference);
        }
    }
}
