/// <summary>
/// Callback that receives the lyric input key when it is pressed down.
/// </summary>
public delegate void LyricPressDown(ELyricInputType eInputKey);
