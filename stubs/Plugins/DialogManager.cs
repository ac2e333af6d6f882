// Stand-in for the native dialog plugin's DialogManager (UnityNativeDialogPlugin): the device's own yes/no and OK dialogs.
// It keeps the open dialog for the start program to list, logs it, and Answer(bool) closes it and calls the callback.
using System;
using UnityEngine;

public class DialogManager
{
    static DialogManager instance;
    public static DialogManager Instance
    {
        get
        {
            if (instance == null)
                instance = new DialogManager();
            return instance;
        }
    }

    string decide = "Yes", cancel = "No", close = "Close";
    int lastId;
    Action<bool> callback;

    public bool IsOpen;
    public string Title;
    public string Message;
    public string[] Buttons;

    public void SetLabel(string decide, string cancel, string close)
    {
        this.decide = decide;
        this.cancel = cancel;
        this.close = close;
    }

    public int ShowSelectDialog(string title, string msg, Action<bool> del)
    {
        return Show(title, msg, new string[] { decide, cancel }, del);
    }

    public int ShowSubmitDialog(string title, string msg, Action<bool> del)
    {
        return Show(title, msg, new string[] { close }, del);
    }

    int Show(string title, string msg, string[] buttons, Action<bool> del)
    {
        IsOpen = true;
        Title = title;
        Message = msg;
        Buttons = buttons;
        callback = del;
        EngineHost.Log("Dialog: " + title + " / " + msg + " [" + string.Join(" | ", buttons) + "]");
        return ++lastId;
    }

    // The player's answer: true for the decide (or close) button, false for cancel.
    public void Answer(bool result)
    {
        if (!IsOpen)
            return;
        Action<bool> del = callback;
        IsOpen = false;
        Title = null;
        Message = null;
        Buttons = null;
        callback = null;
        if (del != null)
            del(result);
    }
}
