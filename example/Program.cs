/*
 * Each input line is split on spaces, and Play matches it by its command word and word count. Play
 * returns false only for a shape it does not know, and the loop then reports that line as
 * unreadable. Report keeps the last scene name and the last text of each GUIText, so it prints
 * only what changed since its previous call.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;

// Plays the game from commands read on standard input, one a line, until Application.Quit
// or the end of input; after each it prints the texts that changed and the scene that loaded
Scenes.Register();
SceneManager.LoadScene(0);
// LoadScene only marks the scene as pending; this Step builds it at the end of the frame and
// starts its scripts, so the first Report has objects to read.
Engine.Step();
var texts = new Dictionary<GUIText, string>();
string scene = null;
Report();
string line;
while (Application.isPlaying && (line = Console.ReadLine()) != null)
{
    if (!Play(line.Split(' ', StringSplitOptions.RemoveEmptyEntries)))
        Console.WriteLine($"can't read: {line}");
    Report();
}

bool Play(string[] words)
{
    string command = words.Length > 0 ? words[0] : "";
    float x = 0, y = 0;
    switch (command)
    {
        // A click runs a frame only when it reached an enabled button. A failed click still
        // returns true, so the line is not reported as unreadable.
        case "click" when words.Length == 2:
            if (Scenes.Click(words[1]))
                Engine.Step();
            else
                Console.WriteLine($"{words[1]} can't be clicked now");
            return true;
        // Enum.IsDefined rejects numeric words such as "5", which TryParse would otherwise accept
        // as an undefined KeyCode.
        case "key" when words.Length == 2 && Enum.TryParse(words[1], out KeyCode key) && Enum.IsDefined(key):
            Input.PressKey(key);
            Engine.Step();
            return true;
        // Axes, held buttons and the mouse only change input state and run no frame; their effect
        // shows at the next key, click or wait.
        case "axis" when words.Length == 3 && (words[1] == "Horizontal" || words[1] == "Vertical") && Number(words[2], out x):
            Input.SetAxis(words[1], x);
            return true;
        case "hold" when words.Length == 2:
        case "release" when words.Length == 2:
            Input.SetButton(words[1], command == "hold");
            return true;
        case "mouse" when words.Length == 3 && Number(words[1], out x) && Number(words[2], out y):
            Input.mousePosition = new Vector3(x, y, 0);
            return true;
        case "wait" when words.Length == 2 && Number(words[1], out x) && x >= 0:
            Engine.Run(x);
            return true;
        case "look" when words.Length == 1:
            Camera camera = Camera.main;
            foreach (GameObject obj in UnityEngine.Object.FindObjectsOfType<GameObject>())
            {
                // Where it is on the screen, when it lies in front of the camera
                Vector3 point = camera == null ? new Vector3() : camera.WorldToScreenPoint(obj.transform.position);
                string screen = point.z > 0 ? $" on screen ({point.x:0}, {point.y:0})" : "";
                Console.WriteLine($"{obj.name} [{obj.tag}] at {obj.transform.position}{screen}");
            }
            return true;
    }
    return false;
}

bool Number(string word, out float value) => float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out value);

void Report()
{
    if (SceneManager.GetActiveScene().name != scene)
    {
        scene = SceneManager.GetActiveScene().name;
        Console.WriteLine($"scene loaded: {scene}");
    }
    foreach (GUIText text in UnityEngine.Object.FindObjectsOfType<GUIText>())
    {
        // A text seen for the first time is compared with "", so a new non-empty text is printed,
        // and null and "" count as the same.
        if ((text.text ?? "") != texts.GetValueOrDefault(text, ""))
            Console.WriteLine($"{text.gameObject.name}: {text.text}");
        texts[text] = text.text ?? "";
    }
}
