// The start: plays the game engine's part on the stand-in of stubs/. It loads 01_title, then reads
// commands from standard input: `click NAME`, `choose NAME N`, `wait SECONDS` (frames at 60 a second,
// then the screen is printed).
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

Scenes.Register();
SceneManager.LoadScene("01_title");
// The load takes effect at the end of the first frame; the second starts the scene's scripts.
Engine.Run(2f / 60);

string line;
while ((line = Console.ReadLine()) != null) {
    string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    GameObject target = word.Length > 1 ? GameObject.Find(word[1]) : null;
    if (word.Length == 2 && word[0] == "click" && target?.GetComponent<Button>() is Button button) {
        button.onClick.Invoke();
    } else if (word.Length == 3 && word[0] == "choose" && target?.GetComponent<Dropdown>() is Dropdown dropdown && int.TryParse(word[2], out int value)) {
        dropdown.value = value;
    } else if (word.Length == 2 && word[0] == "wait" && float.TryParse(word[1], out float seconds)) {
        Engine.Run(seconds);
        PrintScreen();
    } else {
        Console.Error.WriteLine("unknown command or name: " + line);
    }
}

static void PrintScreen() {
    Console.WriteLine("scene " + SceneManager.activeScene);
    foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>()) {
        Console.WriteLine($"  text {text.name} \"{text.text}\" turned {text.transform.eulerAngles.x:0.0}");
    }
    foreach (AudioSource sound in UnityEngine.Object.FindObjectsOfType<AudioSource>().Where(s => s.isPlaying)) {
        Console.WriteLine("  sound " + sound.name);
    }
    foreach (Animator animator in UnityEngine.Object.FindObjectsOfType<Animator>().Where(a => a.GetBool("startFlg"))) {
        Console.WriteLine($"  flag {animator.name} startFlg");
    }
    foreach (var tagged in UnityEngine.Object.FindObjectsOfType<GameObject>().GroupBy(o => o.tag).Where(g => g.Key != "Untagged")) {
        Console.WriteLine($"  tag {tagged.Key} {tagged.Count()}");
    }
}
