/*
 * On WebGL and Windows player builds, disables the CanvasScaler and scales the canvas directly so
 * its rect matches the main camera's view in world units. It also resizes WheelNotForScale from
 * the canvas's earlier scale. Other platforms keep the CanvasScaler.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScaleCanvas : MonoBehaviour
{
    private Vector3 DesignSize = new Vector3(1024, 720, 1);
    [SerializeField] private Transform WheelNotForScale;

    private void Start()
    {
        if (Application.platform == RuntimePlatform.WebGLPlayer || Application.platform == RuntimePlatform.WindowsPlayer)
        {
            GetComponent<CanvasScaler>().enabled = false;
            RectTransform transform = GetComponent<RectTransform>();
            // The top-right viewport corner, doubled, gives the full view width and height when
            // the camera is centred on the origin.
            Vector3 rawOriginScreenSize = Camera.main.ViewportToWorldPoint(Vector3.up + Vector3.right) * 2;
            float _localY = rawOriginScreenSize.y / transform.rect.height;
            float _localX = rawOriginScreenSize.x / transform.rect.width;
            Vector3 m_CurrentScale = transform.localScale;
            transform.localScale = new Vector3(_localX, _localY, 1);
            if (WheelNotForScale != null)
            {
                // (1 + s) * 100 - 100 equals 100 * s. For example, an earlier scale of 0.01 on a
                // 1920-wide screen gives 1 / 1920 * 1024, about 0.53.
                float widthOrg = (1 + (m_CurrentScale.x)) * 100 - 100;
                float heightOrg = (1 + (m_CurrentScale.y)) * 100 - 100;
                float widthConvert = (widthOrg / Screen.currentResolution.width) * DesignSize.x;
                float heightConvert = (heightOrg / Screen.currentResolution.height) * DesignSize.y;
                WheelNotForScale.localScale = new Vector3(widthConvert, heightConvert, 1);
            }
        }
        else
        {
            GetComponent<CanvasScaler>().enabled = true;
        }
    }
}
