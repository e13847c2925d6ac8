namespace WELNEVEL.Commons.Utils.TemplateResolver;

/// <summary>
/// Fills "{name}" placeholders of a template from attributes; "{#NL}" becomes a line break.
/// </summary>
public static class TemplateResolver
{
    public const string NewLine = "{#NL}";

    /// <summary>
    /// The exact name is tried first, then upper case, then lower case; a placeholder with no attribute stays as it is.
    /// A null value gives an empty text.
    /// </summary>
    public static string ResultTemplate<TValue>(IEnumerable<KeyValuePair<string, TValue>> attributes, string template)
    {
        if (template == null) return null;
        var values = new Dictionary<string, object>();
        if (attributes != null)
            foreach (var pair in attributes)
                values[pair.Key] = pair.Value;

        string result = template.Replace(NewLine, Environment.NewLine);
        foreach (var name in GetAttributes(template))
        {
            object value;
            if (values.TryGetValue(name, out value) || values.TryGetValue(name.ToUpper(), out value) ||
                values.TryGetValue(name.ToLower(), out value))
                result = result.Replace("{" + name + "}", value?.ToString() ?? string.Empty);
        }
        return result;
    }

    /// <summary>
    /// The names of the placeholders of the template, in their order ("{#NL}" is not one).
    /// </summary>
    public static List<string> GetAttributes(string template)
    {
        var names = new List<string>();
        if (template == null) return names;
        foreach (var part in template.Split('{'))
        {
            int end = part.IndexOf('}');
            if (end >= 0 && "{" + part.Substring(0, end + 1) != NewLine) names.Add(part.Substring(0, end));
        }
        return names;
    }
}
