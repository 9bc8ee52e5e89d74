/*
 * Finds an assembly's embedded resource by the end of its name and reads it as text; the
 * one-argument overload searches this class's own assembly.
 */
using System.IO;
using System.Reflection;

public class EmbeddedResource
{
    public static StreamReader GetStream(Assembly assembly, string name)
    {
        var files = assembly.GetManifestResourceNames();
        foreach (var file in files)
        {
            // "Data.json" also matches "OtherData.json"; the first name in manifest order wins.
            if (file.EndsWith(name))
            {
                return new StreamReader(assembly.GetManifestResourceStream(file));
            }
        }
        // GetString reads this result without a null check, so a missing resource throws
        // NullReferenceException there.
        return null;
    }

    public static string GetString(Assembly assembly, string name)
    {
        var sr = GetStream(assembly, name);

        var tempString = sr.ReadToEnd();
        sr.Close();
        return tempString;
    }

    public static string GetString(string name)
    {
        return GetString(typeof(EmbeddedResource).Assembly, name);
    }
}
