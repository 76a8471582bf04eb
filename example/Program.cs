// The example host: plays Unity's part. It starts the Boot scene, runs one second of frames, then
// reads one command a line from standard input until its end:
//   wait S | click | move X Y | jump | attack | press reset|return | show
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using PelbeVik;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    /// <summary>
    /// Frames left before the held jump is released, with 0 meaning no jump is held. The jump
    /// command sets it to 30, which is half a second at the 60 steps a second that Wait runs.
    /// </summary>
    private static int jumpHeldFrames;

    public static void Main()
    {
        Console.OutputEncoding = System.Text.Encoding.UTF8;
        Start();
        string line;
        // ReadLine returns null at the end of input, which ends the loop. Blank lines are skipped
        // here, so Execute always gets at least one word.
        while ((line = Console.ReadLine()) != null)
            if (line.Trim().Length > 0) Execute(line, Console.Out);
    }

    /// <summary>Starts the Boot scene and runs one second, as the player does at launch.</summary>
    public static void Start()
    {
        // Reset so that a jump held before a restart is not released during the first second of
        // the new run.
        jumpHeldFrames = 0;
        Scenes.Register();
        SceneManager.LoadSceneAsync("Scenes/Boot");
        Wait(1);
    }

    public static void Wait(float seconds)
    {
        // Each step stands for a sixtieth of a second. For example, wait 0.5 runs 30 steps and
        // wait 1 runs 60.
        for (int i = 0; i < Math.Round(seconds * 60); i++)
        {
            Engine.Step();
            // The release is sent only on the step where the count reaches zero. A jump command
            // with no later wait stays held.
            if (jumpHeldFrames > 0 && --jumpHeldFrames == 0) Send("Jump", false);
        }
    }

    public static void Execute(string line, TextWriter output)
    {
        // Number throws IndexOutOfRangeException when an argument is missing and FormatException
        // when it is not a number. It parses with the invariant culture, so "0.5" means a half in
        // any locale.
        var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float Number(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
        switch (words[0])
        {
            case "wait": Wait(Number(1)); break;
            // Find gives null when no TitleView is live, and Click ignores null, so click does
            // nothing outside the title screen.
            case "click": Click(Find<TitleView>()?.Get<Button>("_btnScreen")); break;
            case "move": Send("Move", new Vector2(Number(1), Number(2))); break;
            case "jump":
                Send("Jump", true);
                jumpHeldFrames = 30;
                break;
            case "attack":
                // The attack press and release are sent with no step between them.
                Send("Attack", true);
                Send("Attack", false);
                break;
            // Any second word other than "reset", including none, presses the return button.
            case "press": Click(Find<HomeView>()?.Get<Button>(words.ElementAtOrDefault(1) == "reset" ? "_btnReset" : "_btnReturn")); break;
            case "show": Show(output); break;
            default: output.WriteLine("unknown command: " + line); break;
        }
    }

    public static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindFirstObjectByType(typeof(T)) as T;

    private static void Click(Button button) => button?.OnPointerClick(new PointerEventData());

    /// <summary>
    /// Does nothing before the Game scene exists, because there is no PlayerInput until then.
    /// </summary>
    private static void Send(string action, object value) => Find<PlayerInput>()?.Send(action, value);

    private static void Show(TextWriter output)
    {
        // Show reads private serialized fields through the reflection helper Get in Scenes.
        var loading = LoadingView.Instance.Get<GameObject>("_panel").activeSelf ? "shown" : "hidden";
        output.WriteLine($"screen: {ViewController.Instance.nowRoot.Value?.key}, loading {loading}");
        output.WriteLine($"best score: {SaveCentre.Instance.BestScore}");
        var home = Find<HomeView>();
        // Without a HomeView only the screen, loading and best score lines are written.
        if (home == null) return;
        // Gives the quoted text when its object is active in the hierarchy, otherwise "hidden".
        // The time text sits on the TimeCounter, so that call passes it as the owner.
        string Text(string field, object owner = null) =>
            (owner ?? home).Get<TextMeshProUGUI>(field) is var t && t.gameObject.activeInHierarchy ? $"\"{t.text}\"" : "hidden";
        output.WriteLine($"time {Text("_txtTime", home._timeCounter)} | score {Text("_txtScore")} | level {Text("_txtLevel")} | status {Text("_txtStatus")}"
            + $" | ready {(Math.Abs(home.Get<GameObject>("_objReady").transform.localPosition.x) < 1000 ? "shown" : "hidden")}");
        var enemyTips = home.Get<TextMeshProUGUI>("_txtEnemyTips");
        // The alpha is printed whenever the tips object itself is active, even if a parent hides
        // it.
        output.WriteLine($"tips: item {Text("_txtItemTips")} | enemy {Text("_txtEnemyTips")}" + (enemyTips.gameObject.activeSelf ? $" alpha {enemyTips.color.a:0.00}" : ""));
        output.WriteLine(home.Get<GameObject>("_gameOverUi").activeSelf ? $"game over: score {Text("_txtGoScore")}, best {Text("_txtBestScore")}" : "game over: hidden");
        var player = Character.Instance;
        if (player == null) return;
        output.WriteLine($"player: {player.transform.position} {player.StateMachine.CurrentState?.GetType().Name}, attack {player.Get<DeDamageable>("Unit").AttackValue}");
        var enemies = EnemyBuilder.Instance.Get<List<DeEnemyController>>("_enemyList");
        // The enemies are sorted by distance to the player. FirstOrDefault gives null for an empty
        // list, which prints "none".
        var enemy = enemies.OrderBy(e => (e.transform.position - player.transform.position).magnitude).FirstOrDefault();
        output.WriteLine(enemy == null ? "nearest enemy: none"
            : $"nearest enemy: {enemy.transform.position} hp {enemy.GetComponent<DeDamageable>().currentHitPoints.Value}, {enemies.Count} out, enemy level {EnemyBuilder.Instance.Get<int>("_nowEnemyLevel")}");
        var items = ItemBuilder.Instance.Get<List<ItemBase>>("_objList");
        var item = items.OrderBy(e => (e.transform.position - player.transform.position).magnitude).FirstOrDefault();
        output.WriteLine(item == null ? "nearest item: none" : $"nearest item: {item.transform.position} type {item.itemType}, {items.Count} out");
    }
}
