// The start: plays Unity's part for the game's scripts. It starts the ranking server stand-in, registers
// the scenes, loads "mainmenu" and runs the player's commands from standard input, one a line:
//   frames N                 runs N frames of 0.1 s
//   load SCENE               loads a scene ("mainmenu" or "game")
//   tap OBJECT METHOD        presses a button: SendMessage to the named active object
//   set OBJECT FIELD VALUE   sets a public field of a component of that object, as the inspector does
//   land | miss              the newest falling box lands on the tower's top box, or drops below it
//   show                     prints every active Text and the title of the playing track
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main(string[] args) {
        // The name the game's sign-in would store.
        PlayerPrefs.SetString("username", args.Length > 0 ? args[0] : "player");
        using (RankingServer rankingServer = new RankingServer()) {
            Scenes.rankingUrl = rankingServer.Url;
            Scenes.Register();
            SceneManager.LoadScene("mainmenu");
            string line;
            while ((line = Console.ReadLine()) != null) {
                string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                // As the engine does, a script's exception is logged and the game goes on.
                try {
                    Run(words);
                } catch (Exception e) {
                    Console.WriteLine(e.GetType().Name + ": " + e.Message);
                }
            }
        }
    }

    private static void Run(string[] words) {
        switch (words.FirstOrDefault()) {
            case null:
                return;
            case "frames":
                for (int i = 0; i < int.Parse(words[1]); i++) {
                    Engine.RunFrame(0.1f);
                }
                return;
            case "load":
                SceneManager.LoadScene(words[1]);
                return;
            case "tap":
                Find(words[1])?.SendMessage(words[2]);
                return;
            case "set":
                Set(Find(words[1]), words[2], words[3]);
                return;
            case "land":
            case "miss":
                Drop(words[0] == "land");
                return;
            case "show":
                Show();
                return;
            default:
                Console.WriteLine("Unknown command: " + words[0]);
                return;
        }
    }

    private static GameObject Find(string name) {
        GameObject gameObject = GameObject.Find(name);
        if (gameObject == null) {
            Console.WriteLine("Unknown object: " + name);
        }
        return gameObject;
    }

    private static void Set(GameObject gameObject, string fieldName, string value) {
        foreach (Component component in gameObject?.GetComponents<Component>() ?? new Component[0]) {
            FieldInfo field = component.GetType().GetField(fieldName);
            if (field != null) {
                field.SetValue(component, Convert.ChangeType(value, field.FieldType, CultureInfo.InvariantCulture));
                return;
            }
        }
        Console.WriteLine("Unknown field: " + fieldName);
    }

    /// <summary>
    /// Does the physics' part: the falling box is put on the top box and both report the collision, or
    /// it is put below the top box.
    /// </summary>
    public static void Drop(bool lands) {
        GameObject top = Camera.main.GetComponent<ScrollerScript>().GetTopBox();
        GameObject box = GameObject.FindGameObjectsWithTag("box").Last();
        float height = top.transform.localScale.y;
        box.transform.position = top.transform.position + new Vector3(0.2f, lands ? height : -height);
        if (lands) {
            box.SendMessage("OnCollisionEnter2D", new Collision2D(top));
            top.SendMessage("OnCollisionEnter2D", new Collision2D(box));
        }
    }

    private static void Show() {
        foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>()) {
            Console.WriteLine(text.gameObject.name + ": " + text.text);
        }
        foreach (BGMusicScript music in UnityEngine.Object.FindObjectsOfType<BGMusicScript>()) {
            foreach (BGMusicScript.Music track in music.musics.Where(m => m.audioSource.isPlaying)) {
                Console.WriteLine("Playing: " + track.title);
            }
        }
    }
}
