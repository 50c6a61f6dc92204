// Stands in for SimpleJson (a one-file JSON library, not served here): the one member the render
// agent calls, handing on to Newtonsoft.Json.
namespace SimpleJson
{
    public static class SimpleJson
    {
        public static string SerializeObject(object json)
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(json);
        }
    }
}
