using System.IO;
using Newtonsoft.Json;

public static class ReadExcelData
{
    /// <summary>
    /// A data file is the JSON of the object asked for.
    /// </summary>
    public static T ReadFile<T>(string path)
    {
        return JsonConvert.DeserializeObject<T>(File.ReadAllText(path));
    }
}
