/*
 * Reads and rewrites single key=value entries in the INI-style file named by FilePath, which must
 * be set before either method is called. Both methods walk the lines in order and track the
 * current bracketed section. They match a key by its trimmed name before the first '='. A missing
 * file reads as empty and is created on the first write.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;

/// <summary>
/// INI 配置文件读写
/// </summary>
public class Ini
{
    public string FilePath;

    public string ReadValue(string section, string key)
    {
        string current = "";
        if (!File.Exists(FilePath)) return "";
        foreach (string line in File.ReadAllLines(FilePath, Encoding.UTF8))
        {
            string l = line.Trim();
            // A bracketed line counts as a section header only when it holds no '='. The first '='
            // must also come after position 0 for a line to be taken as a key.
            if (l.StartsWith("[") && l.EndsWith("]") && l.IndexOf('=') < 0)
                current = l.Substring(1, l.Length - 2);
            else if (current == section && l.IndexOf('=') > 0 && l.Substring(0, l.IndexOf('=')).Trim() == key)
                return l.Substring(l.IndexOf('=') + 1).Trim();
        }
        return "";
    }

    public void WriteValue(string section, string key, string value)
    {
        List<string> lines = new List<string>(File.Exists(FilePath) ? File.ReadAllLines(FilePath, Encoding.UTF8) : new string[0]);
        string current = "";
        int sectionEnd = -1;
        for (int i = 0; i < lines.Count; i++)
        {
            string l = lines[i].Trim();
            if (l.StartsWith("[") && l.EndsWith("]") && l.IndexOf('=') < 0)
                current = l.Substring(1, l.Length - 2);
            else if (current == section && l.IndexOf('=') > 0 && l.Substring(0, l.IndexOf('=')).Trim() == key)
            {
                lines[i] = key + "=" + value;
                // The file is rewritten whole, as UTF-8 without a byte order mark, and only the
                // matched line changes.
                File.WriteAllLines(FilePath, lines.ToArray(), new UTF8Encoding(false));
                return;
            }
            // This runs for the header line and for every later line while inside the section,
            // blank ones included. For a section whose header is at index 3 and whose last line is
            // at index 5, sectionEnd ends at 6, so a new key goes just after the section's last
            // line.
            if (current == section) sectionEnd = i + 1;
        }
        // When the section is absent, its header is appended at the end and the key goes right
        // after it.
        if (sectionEnd < 0)
        {
            lines.Add("[" + section + "]");
            sectionEnd = lines.Count;
        }
        lines.Insert(sectionEnd, key + "=" + value);
        File.WriteAllLines(FilePath, lines.ToArray(), new UTF8Encoding(false));
    }
}
