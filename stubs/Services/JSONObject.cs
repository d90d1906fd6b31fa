// Stand-in for the JSONObject asset: System.Text.Json; [key] gives a member or null, str the value.
using System.Text.Json;

public class JSONObject
{
    JsonElement element;
    public string str;

    public JSONObject(string json) : this(JsonDocument.Parse(json).RootElement) { }

    JSONObject(JsonElement e)
    {
        element = e;
        str = e.ValueKind == JsonValueKind.String ? e.GetString() : e.ToString();
    }

    public JSONObject this[string key]
    {
        get
        {
            JsonElement v;
            return element.ValueKind == JsonValueKind.Object && element.TryGetProperty(key, out v) ? new JSONObject(v) : null;
        }
    }
}
