/*
 * Builds a one-line text of an object's public instance fields, such as "Foo { A = 1, B = x }"
 * with the type name. Null gives "null", and an object with no public fields gives "{ }".
 * Properties and non-public fields are left out, and nested values use their own ToString.
 */
using System.Reflection;
using System.Text;

public class ObjectDumper
{
    public static string Dump(object obj, bool withTypeName)
    {
        if (obj == null)
        {
            return "null";
        }
        StringBuilder sb = new StringBuilder();
        if (withTypeName)
        {
            sb.Append(obj.GetType().Name).Append(' ');
        }
        sb.Append('{');
        bool first = true;
        foreach (FieldInfo field in obj.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            sb.Append(first ? " " : ", ").Append(field.Name).Append(" = ").Append(field.GetValue(obj));
            first = false;
        }
        return sb.Append(" }").ToString();
    }
}
