using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One launch of the game: the example's scene, with the prefs set before GameManager.Start.
public class Play
{
    public readonly StringWriter output = new StringWriter();
    public readonly Scene scene;
    public GameManager gm => scene.manager;

    public Play(bool tutorialDone = true, string prefsFile = null, params (string key, object value)[] prefs)
    {
        scene = Scene.Build(prefsFile, output);
        if (tutorialDone) PlayerPrefs.SetInt("TutorialCompleted", 1);
        foreach (var (key, value) in prefs)
        {
            if (value is int number) PlayerPrefs.SetInt(key, number);
            else PlayerPrefs.SetString(key, (string)value);
        }
        Run("seed 1", "wait 0.1");
    }

    // Runs typed commands and returns what they printed.
    public string Run(params string[] commands)
    {
        int mark = output.GetStringBuilder().Length;
        foreach (string command in commands) scene.Run(command);
        return output.ToString().Substring(mark);
    }

    public static int Int(string key) => PlayerPrefs.GetInt(key);
    public static string Saved(string key) => PlayerPrefs.GetString(key);
    public bool Open(string path) => scene.Find(path).activeInHierarchy;
    public string Text(string path) => scene.Find(path).GetComponent<Text>().text;
    public Vector3 Bar => gm.hotObjectHolder.transform.position;

    // Starts a run and waits until the bar can be steered.
    public Play Started()
    {
        Run("click GameManager.StartGame", "wait 2.5");
        return this;
    }

    // Makes the top hole a hole of that kind just below the bar (x beside it), with every other
    // hole out of the way, and lets the bar fall through its row.
    public void Meet(string kind, float x = 0, bool firstOfLayer = false)
    {
        Transform hole = gm.collectiblesHolder.transform.GetChild(0);
        foreach (Transform other in gm.collectiblesHolder.transform) other.gameObject.SetActive(other == hole);
        hole.position = new Vector2(Bar.x + x, Bar.y - 1.3f);
        hole.GetComponent<HoleScript>().ResetHole(0, firstOfLayer, kind);
        Run("wait 1");
    }

    public static int ActiveAbility(Transform hole) =>
        hole.GetComponent<HoleScript>().holeAbilityHolder.transform.Cast<Transform>().Last(a => a.gameObject.activeSelf).GetSiblingIndex();
}
