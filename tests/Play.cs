using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Example;

// Drives the console host as a player would: the same commands a user types.
public static class Play
{
    public static string Do(params string[] lines)
    {
        var o = new StringWriter();
        foreach (string l in lines) Commands.Run(l, o);
        return o.ToString();
    }

    public static void Menu() { Game.Start(); Host.Run(1); }

    // hosts a room, picks a name, a team and a class, lets the others (addplayer ...) join, readies and waits past the countdown
    public static PlayerController Match(string team = "Red", string power = "Laser", string name = "Bob", params string[] others)
    {
        Menu();
        Do("type RoomName Test", "click Host", "wait 1", "type PlayerName " + name, "click " + team + "Team", "click " + power);
        Do(others);
        Do("click Ready", "wait 4");
        return Local;
    }

    public static PlayerController Local { get { return Object.FindObjectsOfType<PlayerController>().FirstOrDefault(p => p.myPhotonView.isMine); } }

    public static PlayerController Player(string name)
    {
        return Object.FindObjectsOfType<PlayerController>().FirstOrDefault(p => p.myPhotonView.owner.name == name);
    }

    public static void NoErrors() { Assert.Empty(Host.Errors); }
}
