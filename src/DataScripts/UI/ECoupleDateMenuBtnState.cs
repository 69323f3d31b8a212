/// <summary>
/// States for a couple date menu button: none, opening soon, open and closed.
/// </summary>
public enum ECoupleDateMenuBtnState
{
    None,
    OpenSoon,
    Opening,
    Closed
}
