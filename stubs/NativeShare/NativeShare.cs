// Stand-in for NativeShare (yasirkula): with no share sheet, Share() logs what would be shared.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Collects a subject, text and file paths through setters that each return the same instance for
/// chaining.
/// </summary>
public class NativeShare
{
    readonly List<string> _files = new List<string>();
    string _subject = "";
    string _text = "";

    public NativeShare AddFile(string filePath)
    {
        _files.Add(filePath);
        return this;
    }

    public NativeShare SetSubject(string subject)
    {
        _subject = subject;
        return this;
    }

    public NativeShare SetText(string text)
    {
        _text = text;
        return this;
    }

    public void Share()
    {
        Debug.Log(string.Format("NativeShare: subject \"{0}\", text \"{1}\", files [{2}]", _subject, _text, string.Join(", ", _files)));
    }
}
