/*
 * Checks that a Rotate_the_object built by loading the "model" scene turns while Time.timeScale is
 * 1 and keeps its angle while time is frozen at 0.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The scripts share statics (scriptRun.SR, Time, PlayerPrefs): no test runs beside another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class TitleTests
{
    [Fact]
    public void ModelTurnsRotationYDegreesASecondWhileTimeRuns()
    {
        Rotate_the_object model = null;
        Engine.scenes["model"] = () => model = new GameObject("model").AddComponent<Rotate_the_object>();
        SceneManager.LoadScene("model");
        Time.timeScale = 1;
        for (int i = 0; i < 30; i++) Engine.Step();
        Assert.Equal(45, model.transform.localEulerAngles.y, 3);
        Time.timeScale = 0;
        for (int i = 0; i < 30; i++) Engine.Step();
        Assert.Equal(45, model.transform.localEulerAngles.y, 3);
        // Restores the shared static timeScale so later tests do not start with time frozen.
        Time.timeScale = 1;
    }
}
