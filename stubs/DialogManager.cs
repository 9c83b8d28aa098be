// Stand-in for the device's native dialog plug-in: there is no dialog here, so the question is printed
// and its callback kept until the host answers.
using System;

public class DialogManager
{
    public static DialogManager Instance { get; } = new DialogManager();

    Action<bool> pending;

    public void SetLabel(string decide, string cancel, string close) { }

    public void ShowSelectDialog(string message, Action<bool> callback)
    {
        Console.WriteLine("Dialog: " + message + " (answer yes|no)");
        pending = callback;
    }

    // The host's answer; false when no question waits.
    public bool Answer(bool yes)
    {
        Action<bool> callback = pending;
        pending = null;
        callback?.Invoke(yes);
        return callback != null;
    }
}
