/*
 * Reads commands from standard input until it ends and drives the game through Engine. It prints
 * the screen state once before the first command and again after every line of two or more words.
 * A line's first word picks the action: wait, platform, tap or hit. Any other first word names an
 * object, and the second word names a method to call on that object's first script, with an
 * optional int taken from the third word.
 */
using System;
using System.Linq;
using UnityEngine;

// The host's part: loads scene 0, then runs one command a line and prints what the screen shows.
Engine.scenes[0] = Scene.Build;
Engine.Load(0);
Show();
string line;
while ((line = Console.ReadLine()) != null)
{
    string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    // Blank and one-word lines are skipped without printing anything.
    if (word.Length < 2) continue;
    try
    {
        switch (word[0])
        {
            // Engine.Run rounds to 0.1-second frames, so wait 1.5 runs 15 frames.
            case "wait": Engine.Run(float.Parse(word[1])); break;
            case "platform": Application.platform = Enum.Parse<RuntimePlatform>(word[1]); break;
            case "tap":
                Input.touches = new[] { new Touch { tapCount = int.Parse(word[1]), phase = TouchPhase.Ended } };
                Engine.Frame(0);
                // The touches are cleared so that later frames from wait do not see the tap again.
                Input.touches = new Touch[0];
                break;
            case "hit":
                var arrow = Find("Arrow").GetComponent<ArrowManager>();
                Engine.Touch(Find("Incoming").GetComponent<Collider2D>(), word[1] == "box" ? arrow.boxCollider2D : arrow.circleCollider2D);
                break;
            default:
                var script = Find(word[0]).GetComponent<MonoBehaviour>();
                script.GetType().GetMethod(word[1]).Invoke(script, word.Length > 2 ? new object[] { int.Parse(word[2]) } : null);
                break;
        }
    }
    catch (Exception e)
    {
        // Reflection wraps a script's exception in another one, so the inner exception carries the
        // script's own message.
        Console.WriteLine("! " + (e.InnerException ?? e).Message);
    }
    Show();
}

static GameObject Find(string name) => Engine.objects.First(g => g.name == name);

static void Show()
{
    var ui = UIManager.instance;
    var audio = SoundManager.instance.audioSource;
    var shown = new[] { ui.gameStartPanel, ui.gamePlayPanel, ui.gameOverPanel, ui.shopPanel, ui.supportPanel, ui.giftBoxPanel, ui.cheatPanel, ui.iapRestorationButton, ui.noAdsBtn };
    var incoming = Find("Incoming");
    Console.WriteLine($"[{string.Join(", ", shown.Where(p => p.activeSelf).Select(p => p.name))}] {ui.gameTitleFirstWordText.text} {ui.gameTitleSecondWordText.text} | coins {ui.coinsText.text} | {ui.levelText.text} | {ui.bestText.text} | {ui.soundImage.sprite.name}\n"
        + $"  {audio.clip.name} {(audio.isPlaying ? "playing" : "stopped")}{(audio.mute ? " muted" : "")}, last {audio.played.Last().name} | sky {RenderSettings.skybox.GetColor("_Tint")} | Arrow {Find("Arrow").GetComponent<Rigidbody2D>().velocity} | Incoming {incoming.GetComponent<Rigidbody2D>().bodyType} on {incoming.transform.parent?.name}");
}
