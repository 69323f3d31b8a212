/// <summary>
/// Event callback given the name string of an added picture object.
/// </summary>
public delegate void PicAddEvent(string objectName);
