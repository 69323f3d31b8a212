/*
 * Encodes a chat link as "{type:text}" and parses the part inside the braces back into a type and
 * text. It also tests a string for a leading "//". It counts a chat string's visible length, where
 * each "#number#" emotion counts as one and each valid link counts as its text length.
 */
using System;

public class ChatLinkData
{
    private const char c_LinkBegin = '{';
    private const char c_LinkEnd = '}';
    private const char c_TypeSeparator = ':';
    private const string c_GMCommandHead = "//";

    public EChatLinkType LinkType { get; private set; }
    public string Text { get; private set; }
    public string ShowText { get; set; }

    public static string GenLinkStr(EChatLinkType linkType, string text)
    {
        // Type 3 with text abc gives {3:abc}.
        return c_LinkBegin.ToString() + (int)linkType + c_TypeSeparator + text + c_LinkEnd;
    }

    public static ChatLinkData Parse(string linkStr)
    {
        int sep = linkStr.IndexOf(c_TypeSeparator);
        int type;
        // The text before the first colon is the type; a missing or leading colon, a non-number or
        // an undefined enum value gives null.
        if (sep <= 0 || !int.TryParse(linkStr.Substring(0, sep), out type) || !Enum.IsDefined(typeof(EChatLinkType), type))
        {
            return null;
        }
        ChatLinkData data = new ChatLinkData();
        data.LinkType = (EChatLinkType)type;
        // Only the first colon separates, so the text may contain more colons.
        data.Text = linkStr.Substring(sep + 1);
        data.ShowText = data.Text;
        return data;
    }

    public static bool JudgeGMCommand(string str)
    {
        return str != null && str.StartsWith(c_GMCommandHead);
    }

    public static int GetShowLength(string str)
    {
        int length = 0;
        for (int index = 0; index < str.Length; )
        {
            char ch = str[index];
            // '#' looks for the next '#' and '{' for the next '}'; any other character, or an
            // unclosed marker, counts as one.
            int next = ch == '#' || ch == c_LinkBegin ? str.IndexOf(ch == '#' ? '#' : c_LinkEnd, index + 1) : -1;
            if (next != -1)
            {
                string inner = str.Substring(index + 1, next - index - 1);
                int emotionId;
                ChatLinkData link;
                if (ch == '#' && int.TryParse(inner, out emotionId))
                {
                    length++;
                    index = next + 1;
                    continue;
                }
                if (ch == c_LinkBegin && (link = Parse(inner)) != null)
                {
                    // "hi{3:abc}" counts 2 plus 3, so 5, when 3 is a defined link type; otherwise
                    // all 9 characters count.
                    length += link.Text.Length;
                    index = next + 1;
                    continue;
                }
            }
            length++;
            index++;
        }
        return length;
    }

    public ChatLinkData CloneData()
    {
        return (ChatLinkData)MemberwiseClone();
    }
}
