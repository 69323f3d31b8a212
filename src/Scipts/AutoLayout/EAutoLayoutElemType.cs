/// <summary>
/// Kinds of element an auto layout can hold: text, image, input field or grid layout.
/// </summary>
public enum EAutoLayoutElemType
{
    Text,
    Image,
    InputField,
    GridLayout
}
