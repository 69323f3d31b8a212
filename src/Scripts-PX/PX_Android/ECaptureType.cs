/// <summary>
/// Capture source choice: the camera or a photo.
/// </summary>
public enum ECaptureType
{
    Camera,
    Photo
}
