// Stand-in for the NativeShare plugin: there is no share sheet; what was shared is recorded in NativeShare.Shared.
using System.Collections.Generic;

public class NativeShare
{
    // Stand-in only: every Share() call, in order.
    public static readonly List<NativeShare> Shared = new List<NativeShare>();

    public string Subject { get; private set; }
    public string Title { get; private set; }
    public string Text { get; private set; }

    public NativeShare SetSubject(string subject) { Subject = subject; return this; }
    public NativeShare SetTitle(string title) { Title = title; return this; }
    public NativeShare SetText(string text) { Text = text; return this; }
    public void Share() { lock (Shared) Shared.Add(this); }
}
