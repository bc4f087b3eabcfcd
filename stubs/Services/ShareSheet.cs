// Stand-in for the phone's share sheet: keeps and prints the text and image path handed to it.
using System;

public static class ShareSheet
{
    public static string lastText, lastImagePath;

    public static void Open(string text, string imagePath)
    {
        lastText = text;
        lastImagePath = imagePath;
        Console.WriteLine("[share] " + text + " | image " + imagePath);
    }
}
