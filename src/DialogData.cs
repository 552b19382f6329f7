/*
 * Serializable record of one dialog line: the speaker's display name, the text and the avatar to
 * show.
 */
using System;
using UnityEngine;

[Serializable]
public struct DialogData
{
    public string name;
    public string text;
    public DialogPersons avatar;

    public DialogData(DialogPersons avatar, string name, string text)
    {
        this.avatar = avatar;
        this.name = name;
        this.text = text;
    }
}
