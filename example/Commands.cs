/*
 * Runs one console line and returns the text to print: the first word chooses a command, the rest
 * are its arguments, and each command finds live objects by exact name through EngineLoop.Objects.
 * Commands stand in for input and physics by invoking button handlers, posting dispatcher events,
 * calling a gun's Fire, or sending the collision and trigger messages a contact would send. Any
 * exception a command throws is turned into a "bad command" reply, so one bad line does not end
 * the read loop.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DemoObserver;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The console's commands: what a player's touches and the engine's physics would do.
/// </summary>
public static class Commands
{
    public static string Run(string line)
    {
        // Empty entries are dropped, so runs of spaces act as one: "  click   Store " gives
        // ["click", "Store"].
        var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return "";
        }
        // A missing argument, a failed parse or a lookup with no match throws here and comes back
        // as "bad command: <line> (<message>)".
        try
        {
            switch (words[0])
            {
                case "wait":
                    // The invariant culture makes "0.5" parse as one half whatever the machine's
                    // culture is.
                    EngineLoop.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                    return "waited " + words[1] + " s";
                case "click":
                    // Only active objects with that exact name and an enabled Button count, in the
                    // order EngineLoop.Objects yields them.
                    var buttons = Active(words[1]).Select(go => go.GetComponent<Button>()).Where(b => b != null && b.enabled).ToList();
                    // An optional third word picks one of them, counting from zero: "click Slide
                    // 1" presses the second match.
                    int index = words.Length > 2 ? int.Parse(words[2]) : 0;
                    // Too large an index gets a reply instead of an exception; a negative one
                    // throws at the indexer and ends as "bad command".
                    if (index >= buttons.Count)
                    {
                        return "no active button " + words[1];
                    }
                    buttons[index].onClick.Invoke();
                    return "clicked " + words[1];
                case "post":
                    // The name must match an EventID member exactly, as in "post StartGame"; an
                    // unknown name throws.
                    var id = (EventID)Enum.Parse(typeof(EventID), words[1]);
                    // A third word becomes the payload through Value; without one the listeners
                    // get null.
                    EventDispatcher.Instance.PostEvent(id, words.Length > 2 ? Value(words[2]) : null);
                    return "posted " + id;
                case "fire":
                    // Takes the first active object named Player and its child named Gun; with no
                    // such player First throws and the line is reported as bad.
                    Active("Player").First().transform.Find("Gun").GetComponent<Gun>().Fire();
                    return "fired";
                case "hit":
                    return Contact(words[1], words[2], "OnCollisionEnter2D");
                case "trigger":
                    // Each pair gets OnTriggerEnter2D and then OnTriggerStay2D, in the order
                    // given.
                    return Contact(words[1], words[2], "OnTriggerEnter2D", "OnTriggerStay2D");
                case "show":
                    return Show();
            }
        }
        catch (Exception e)
        {
            return "bad command: " + line + " (" + e.Message + ")";
        }
        // Reached only when no case matched, since every case returns.
        return "unknown command: " + words[0];
    }

    /// <summary>
    /// activeInHierarchy leaves out objects under an inactive parent, such as the templates parked
    /// under an inactive holder.
    /// </summary>
    private static List<GameObject> Active(string name) =>
        EngineLoop.Objects().Where(go => go.name == name && go.activeInHierarchy).ToList();

    /// <summary>
    /// Tries an int, then a bool, then three comma-separated floats: "3" is 3, "true" is true,
    /// "1,2.5,0" is a Vector3; "1.5" fails the first two and has one part, so parts[1] throws.
    /// </summary>
    private static object Value(string text)
    {
        if (int.TryParse(text, out var number))
        {
            return number;
        }
        if (bool.TryParse(text, out var flag))
        {
            return flag;
        }
        var parts = text.Split(',').Select(p => float.Parse(p, CultureInfo.InvariantCulture)).ToArray();
        return new Vector3(parts[0], parts[1], parts[2]);
    }

    /// <summary>
    /// A contact between each active object named a and the active b whose collider is enabled,
    /// delivered to both sides and, as Unity does, to the object holding each side's Rigidbody2D.
    /// </summary>
    private static string Contact(string a, string b, params string[] messages)
    {
        // Only the first active b with an enabled Collider2D is used, even when several share the
        // name.
        var other = Active(b).FirstOrDefault(go => go.GetComponent<Collider2D>() != null && go.GetComponent<Collider2D>().enabled);
        if (other == null)
        {
            return "no active " + b + " with an enabled collider";
        }
        // Every active a is counted and touched, whether or not it has a collider of its own.
        var hitters = Active(a);
        foreach (var hitter in hitters)
        {
            foreach (var message in messages)
            {
                // Both directions are sent for each message, so each side sees the other's
                // collider.
                Deliver(hitter, other.GetComponent<Collider2D>(), message);
                Deliver(other, hitter.GetComponent<Collider2D>(), message);
            }
        }
        // For two active Bullet objects and the Boss this reads "2 Bullet touched Boss".
        return hitters.Count + " " + a + " touched " + b;
    }

    private static void Deliver(GameObject target, Collider2D other, string message)
    {
        // A collision message gets a Collision2D with only its collider set; trigger messages get
        // the Collider2D itself.
        object argument = message == "OnCollisionEnter2D" ? new Collision2D { collider = other } : (object)other;
        target.SendMessage(message, argument);
        var body = target.transform;
        // Climbs to the nearest object with a Rigidbody2D, stopping at the root when no ancestor
        // has one.
        while (body.GetComponent<Rigidbody2D>() == null && body.parent != null)
        {
            body = body.parent;
        }
        // The second send happens only when that object differs from the target, so a target
        // holding its own Rigidbody2D gets each message once.
        if (body != target.transform)
        {
            body.gameObject.SendMessage(message, argument);
        }
    }

    /// <summary>
    /// Lists each active object with an enabled, non-empty Text as "name: text", with line breaks
    /// flattened to spaces, then one line of the active objects whose names start with "Popup".
    /// </summary>
    private static string Show()
    {
        var lines = new List<string>();
        foreach (var go in EngineLoop.Objects().Where(go => go.activeInHierarchy))
        {
            var text = go.GetComponent<Text>();
            if (text != null && text.enabled && text.text != "")
            {
                lines.Add(go.name + ": " + text.text.Replace("\n", " "));
            }
        }
        var popups = EngineLoop.Objects().Where(go => go.activeInHierarchy && go.name.StartsWith("Popup")).Select(go => go.name);
        // With no popup open this line is just "popups: ".
        lines.Add("popups: " + string.Join(", ", popups));
        return string.Join(Environment.NewLine, lines);
    }
}
