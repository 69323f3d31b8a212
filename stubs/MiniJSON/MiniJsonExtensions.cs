using System.Collections.Generic;

// Part of the MiniJSON stand-in: the extension the game calls on a string dictionary.
public static class MiniJsonExtensions
{
    public static string toJson(this Dictionary<string, string> obj)
    {
        return MiniJSON.jsonEncode(obj);
    }
}
