/// <summary>
/// How the camera rig turns; MasterCamera.cameraRotationMode defaults to Follow.
/// </summary>
public enum CameraRotation
{
    Follow
}
