using CompleteProject;
using UnityEngine;

/// <summary>
/// The camera rig: pans along the ground in the direction it faces, turns about the vertical while
/// Camera_Rotation is held, zooms the camera along its view, and stays inside ControlBounds. Still
/// while the in-game input is locked.
/// </summary>
public class HexMapCamera : MonoBehaviour
{
    public Bounds ControlBounds;

    public float MoveSpeed = 30f;
    // Degrees for each pixel the mouse moves sideways.
    public float RotationSpeed = 0.5f;
    public float ZoomSpeed = 10f;
    public float NearZoom = 20f;
    public float FarZoom = 120f;

    Transform cameraTransform;
    float zoom;

    void Awake()
    {
        cameraTransform = GetComponentInChildren<Camera>().transform;
        zoom = cameraTransform.localPosition.magnitude;
    }

    void Update()
    {
        if (CentralInput.sIsInGameInputLocked())
        {
            return;
        }

        if (Input.GetButton(GlobalConst.Camera_Rotation))
        {
            transform.Rotate(0f, Input.GetAxis("Mouse X") * RotationSpeed, 0f);
        }

        float scale = Input.GetAxis(GlobalConst.Camera_Scale);
        if (scale != 0f)
        {
            zoom = Mathf.Clamp(zoom - scale * ZoomSpeed, NearZoom, FarZoom);
            cameraTransform.localPosition = cameraTransform.localRotation * Vector3.back * zoom;
        }

        Vector3 direction = transform.rotation * new Vector3(Input.GetAxis("Horizontal"), 0f, Input.GetAxis("Vertical"));
        direction.y = 0f;
        Vector3 position = transform.position + direction * MoveSpeed * Time.deltaTime;
        position.x = Mathf.Clamp(position.x, ControlBounds.min.x, ControlBounds.max.x);
        position.z = Mathf.Clamp(position.z, ControlBounds.min.z, ControlBounds.max.z);
        transform.position = position;
    }
}
