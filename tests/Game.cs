/*
 * Resets every saved preference to only the given pairs, marks no ad as ready and restores full
 * time speed before it loads the scene and runs one engine step. Each test therefore starts from
 * the same state, and the helpers then find components and live objects by name.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Starts a scene of the example with saved progress, and passes typed commands as the example does.</summary>
static class Game
{
    public static void Start(string scene, params (string key, object value)[] prefs)
    {
        PlayerPrefs.DeleteAll();
        foreach (var (key, value) in prefs)
            if (value is float f) PlayerPrefs.SetFloat(key, f); else PlayerPrefs.SetInt(key, (int)value);
        UnityEngine.Advertisements.Advertisement.testReady = false;
        Time.timeScale = 1;
        Scenes.Register();
        SceneManager.LoadScene(scene);
        Engine.Step();
    }

    public static void Do(params string[] commands)
    {
        // The pattern is a regular expression, so a reply that mentions error or no button
        // anywhere fails the test.
        foreach (var c in commands) Assert.DoesNotMatch("error|no button", Program.Command(c));
    }

    public static void Wait(int frames) => Do("wait " + frames);
    public static T Get<T>(string name) where T : Component => Engine.FindAll<T>().FirstOrDefault(c => c.gameObject.name == name);
    public static bool Shows(string name) => Engine.Live().Any(g => g.name == name);
    public static string Text(string name) => Get<Button>(name)?.GetComponentInChildren<Text>().text ?? Get<Text>(name).text;
}
