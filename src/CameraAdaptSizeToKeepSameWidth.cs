/*
 * Keeps an orthographic camera showing a fixed world width at any aspect ratio, and sizes two side
 * wall colliders to the visible height.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class CameraAdaptSizeToKeepSameWidth : MonoBehaviour
{
    public Camera cameraComponent;
    public float width = 10.8f;
    public BoxCollider LeftBoxCollider;
    public BoxCollider RightBoxCollider;

    private void Start()
    {
        int screenWidth = Screen.width;
        // Visible height for the fixed width; at 1080x1920 with width 10.8 it is 19.2.
        float customHeigth=Screen.height* width / screenWidth;
        LeftBoxCollider.size =new Vector3(1, customHeigth, 0);
        RightBoxCollider.size = new Vector3(1, customHeigth, 0);
        // Each wall sits just outside the visible edge, at ±(5.4 + 0.5) = ±5.9 for width 10.8,
        // with z offset by the camera's z. Both walls use the left collider's x size, which is 1
        // for each.
        LeftBoxCollider.transform.localPosition = new Vector3(-width/2- LeftBoxCollider.size.x/2, 0, -transform.position.z);
        RightBoxCollider.transform.localPosition = new Vector3(width/2+ LeftBoxCollider.size.x/2, 0, -transform.position.z);
    }

    private void LateUpdate()
    {
        int screenWidth = Screen.width;
        int screenHeight = Screen.height;

        if (screenWidth != 0)
        { 
            // The orthographic size is half the visible height, so 1080x1920 gives 9.6; a
            // zero-width screen is skipped to avoid dividing by zero.
            cameraComponent.orthographicSize = 0.5f * width * screenHeight / screenWidth;
        }
    }
}
