/// <summary>
/// Activity categories numbered from one: Hot is 1, New implicitly 2.
/// </summary>
public enum EActivityCategory
{
    Hot = 1,
    New
}
