// Stand-in for the NativeShare plug-in: there is no share sheet here, so what would be shared is
// printed.
using System.Collections.Generic;
using UnityEngine;

public class NativeShare
{
    private readonly List<string> files = new List<string>();
    private string text;

    public NativeShare AddFile(string filePath, string mime = null)
    {
        files.Add(filePath);
        return this;
    }

    public NativeShare SetText(string text)
    {
        this.text = text;
        return this;
    }

    public void Share()
    {
        Debug.Log("Share: " + text + (files.Count > 0 ? "\nFiles: " + string.Join(", ", files) : ""));
    }
}
