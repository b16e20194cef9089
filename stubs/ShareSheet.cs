// Stands in for the phone's share sheet: nothing is shared; the handed file prints a line.
using System;

public static class ShareSheet {
    public static void ShareFile(string path) {
        Console.WriteLine("share: " + path);
    }
}
