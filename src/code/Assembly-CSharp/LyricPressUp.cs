/// <summary>
/// Callback that receives the lyric input key when it is released.
/// </summary>
public delegate void LyricPressUp(ELyricInputType eInputKey);
