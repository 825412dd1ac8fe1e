/*
 * Checks the title, story and menu scenes by seeding saved preferences, pressing buttons by
 * command and reading back texts, sprites and saved values. Most purchases are tried on both sides
 * of their cost. With too few crystals the info panel shows and the saves stay as they were. With
 * enough, the cost is subtracted and the shown counters change. Tests that start a scene more than
 * once rely on Game.Start clearing every saved value, so each start sees only the pairs it lists.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Game;

public class MenuTests
{
    [Fact]
    public void TitleMusicLoopsAndTheStartButtonFadesItIntoTheMenu()
    {
        Start(Scenes.Title);
        var music = Engine.FindAll<AudioSource>().First();
        Assert.Contains(music.clip.name, new[] { "title music 1", "title music 2", "title music 3" });
        Assert.True(music.loop && music.isPlaying);
        Wait(30);
        Assert.True(Engine.FindAll<Rotate_the_object>().First().transform.localEulerAngles.y > 45);
        // After the fade button the volume drops within 4 frames while the title scene is still
        // current. The menu loads only by 14 frames in all, so the fade runs before the scene
        // change.
        Do("AudioController.BtnFadeOut");
        Wait(4);
        Assert.True(music.volume < 1);
        Assert.Equal(Scenes.Title, Engine.sceneName);
        Wait(10);
        Assert.Equal("sceneMenu", Engine.sceneName);
    }

    [Fact]
    public void StorySlidesGoBackAndForthThenToTheMenu()
    {
        Start("sceneHistory");
        Assert.True(Shows("slide 1") && !Shows("slide 2") && !Shows("btnPrev"));
        // Program.Command is called directly here because Do would fail on the no-button reply. On
        // slide 1 there is no previous button, so going back is refused.
        Assert.StartsWith("no button on the screen", Program.Command("scriptHistory.BtnNext false"));
        Do("scriptHistory.BtnNext true");
        Assert.True(Shows("slide 2") && !Shows("slide 1") && Shows("btnPrev"));
        Do("scriptHistory.BtnNext false");
        Assert.True(Shows("slide 1") && !Shows("btnPrev"));
        // From slide 1, three forward presses reach slide 4, and a fourth forward press loads the
        // menu.
        Do("scriptHistory.BtnNext true", "scriptHistory.BtnNext true", "scriptHistory.BtnNext true");
        Assert.True(Shows("slide 4"));
        Do("scriptHistory.BtnNext true");
        Assert.Equal("sceneMenu", Engine.sceneName);
    }

    [Fact]
    public void MenuShowsTheSavedProgressAndACurrentScoreAtTheBestBecomesTheBest()
    {
        Start("sceneMenu", ("ContBlue", 12), ("ContRed", 7), ("ContNeutral", 130), ("DefenceLevel", 2), ("TheCurrentNave", 3),
            ("BestScore", 300f), ("CurrentScore", 250.5f));
        // Saved floats are shown with two decimals, so 300 reads 300.00 and 250.5 reads 250.50.
        // The current score sits on its own line after its label.
        Assert.Equal(new[] { "The Best: 300.00", "Current Score: \n250.50", "12", "7", "130", "2" },
            new[] { "btnBest", "btnCurrent", "btnBlue", "btnRed", "btnNeutral", "btnShield" }.Select(Text));
        Assert.Equal("Spaceship model:\nRK-200", Text("idSpaceship"));
        Assert.Equal("ship 3", Get<Image>("btnShip image").sprite.name);
        // A current score of 250.5, below the best of 300, leaves BestScore unchanged.
        Assert.Equal(300, PlayerPrefs.GetFloat("BestScore"));
        // A current score of 410.25, above the saved best of 300, is shown as the new best when
        // the menu opens and is saved in its place.
        Start("sceneMenu", ("BestScore", 300f), ("CurrentScore", 410.25f));
        Assert.Equal("The Best: 410.25", Text("btnBest"));
        Assert.Equal(410.25f, PlayerPrefs.GetFloat("BestScore"));
    }

    [Fact]
    public void ALockedShipCanBeChosenOnceBuiltAndChoosingChangesItsPictureAndNameAndSavesIt()
    {
        Start("sceneMenu", ("ContBlue", 400), ("ContRed", 400));
        Do("scriptMenu.BtnAskUpgrades false");
        // Ship 5 is refused before it is built. After locked button 4 is pressed and answered yes,
        // choosing ship 5 works and is saved as the current ship.
        Assert.StartsWith("no button on the screen", Program.Command("scriptMenu.BtnNAVE 5"));
        Do("scriptMenu.Btns2Unlockeds 4", "scriptMenu.BtnYESandNO true", "scriptMenu.BtnNAVE 5");
        Assert.Equal("ship 5", Get<Image>("btnShip image").sprite.name);
        Assert.Equal("Spaceship model:\nS-3000", Text("idSpaceship"));
        Assert.Equal(5, PlayerPrefs.GetInt("TheCurrentNave"));
        Assert.False(Shows("canvasChoiseNave"));
    }

    [Fact]
    public void BuildingAShipPaysItsCrystalsOnlyWhenThereAreEnough()
    {
        // The start holds blue 120, red 100 and neutral 4, and ul0 = 1 already hides locked button
        // 0.
        Start("sceneMenu", ("ContBlue", 120), ("ContRed", 100), ("ContNeutral", 4), ("ul0", 1));
        Assert.False(Shows("btnLocked0"));
        Do("scriptMenu.BtnAskUpgrades false", "scriptMenu.Btns2Unlockeds 3");
        Assert.Equal("Do you want to build this spaceship?", Text("askBtn"));
        Do("scriptMenu.BtnYESandNO true");
        // Locked button 3 is refused. The info panel shows, the button stays locked and blue stays
        // at 120.
        Assert.True(Shows("infoBtn") && Shows("btnLocked3"));
        Assert.Equal(120, PlayerPrefs.GetInt("ContBlue"));
        Do("scriptMenu.Btns2Unlockeds 2", "scriptMenu.BtnYESandNO true");
        Assert.False(Shows("btnLocked2") || Shows("canvasInfo"));
        // Locked button 2 is paid for: blue goes from 120 to 20 and red from 100 to 0, while
        // neutral stays at 4. ul2 becomes 1 and ul1 stays 0, so each ul key matches its button's
        // number.
        Assert.Equal(new[] { 20, 0, 4, 1, 0, 1 }, new[] { "ContBlue", "ContRed", "ContNeutral", "ul0", "ul1", "ul2" }.Select(PlayerPrefs.GetInt));
        Assert.Equal("20", Text("btnBlue"));
        // Answering no closes the panel without building anything.
        Do("scriptMenu.Btns2Unlockeds 1", "scriptMenu.BtnYESandNO false");
        Assert.False(Shows("canvasInfo"));
    }

    [Fact]
    public void ShieldUpgradeCostsOneHundredNeutralCrystals()
    {
        Start("sceneMenu", ("ContNeutral", 150), ("DefenceLevel", 1));
        Do("scriptMenu.BtnAskUpgrades true");
        Assert.Equal("Do you wish to use 100 neutral crystals to add +1 shield?", Text("askBtn"));
        Do("scriptMenu.BtnYESandNO true");
        // A shield upgrade takes 150 neutral down to 50 and raises the level from 1 to 2.
        Assert.Equal((50, 2), (PlayerPrefs.GetInt("ContNeutral"), PlayerPrefs.GetInt("DefenceLevel")));
        Assert.Equal("2", Text("btnShield"));
        Assert.False(Shows("canvasInfo"));
        // A second upgrade with only 50 neutral is refused with the info panel and leaves the 50
        // in place.
        Do("scriptMenu.BtnAskUpgrades true", "scriptMenu.BtnYESandNO true");
        Assert.True(Shows("infoBtn"));
        Assert.Equal(50, PlayerPrefs.GetInt("ContNeutral"));
        Do("scriptMenu.BtnYESandNO false");
        Assert.False(Shows("canvasInfo"));
    }

    [Fact]
    public void PlayLoadsTheTutorialTheFirstTimeThenTheRound()
    {
        Start("sceneMenu");
        Do("scriptMenu.BtnPlay");
        // TutorialOk is saved as 1 as soon as Play is pressed, before the tutorial scene loads, so
        // the next Play goes straight to the round.
        Assert.Equal(1, PlayerPrefs.GetInt("TutorialOk"));
        Wait(5);
        // Within 5 frames the loading slider is past 0.4 and the progress text ends in a percent
        // sign. The tutorial scene is current by 15 frames.
        Assert.True(Get<Slider>("slLoad").value > 0.4f);
        Assert.EndsWith("%", Text("txtProgress"));
        Wait(10);
        Assert.Equal("sceneIntro", Engine.sceneName);
        Start("sceneMenu", ("TutorialOk", 1));
        Do("scriptMenu.BtnPlay");
        Wait(15);
        Assert.Equal("scenePlay", Engine.sceneName);
    }

    [Fact]
    public void TutorialOnRequest()
    {
        Start("sceneMenu");
        Do("scriptMenu.BtnIntrodunction");
        // The tutorial question and the ship-building question share askBtn. Answering no to
        // either one hides canvasInfo.
        Assert.Equal("Do you want to play the tutorial?", Text("askBtn"));
        Do("scriptMenu.BtnYESandNO false");
        Assert.False(Shows("canvasInfo"));
        Do("scriptMenu.BtnAskUpgrades false", "scriptMenu.Btns2Unlockeds 0");
        Assert.Equal("Do you want to build this spaceship?", Text("askBtn"));
        Do("scriptMenu.BtnYESandNO false", "scriptMenu.BtnIntrodunction", "scriptMenu.BtnYESandNO true");
        Wait(15);
        Assert.Equal("sceneIntro", Engine.sceneName);
    }

    [Fact]
    public void WithNoAdReadyTheOfflinePanelShowsForAboutTenSeconds()
    {
        Start("sceneMenu", ("CountAds", 3));
        // With CountAds at 3 and no ad ready, opening the menu resets CountAds to 0 and shows the
        // offline panel. The panel is still up after 280 frames and gone, with canvasInfo, by 300.
        Assert.Equal(0, PlayerPrefs.GetInt("CountAds"));
        Assert.True(Shows("btnShowAdsOffLine") && Shows("canvasInfo"));
        Wait(280);
        Assert.True(Shows("btnShowAdsOffLine"));
        Wait(20);
        Assert.False(Shows("btnShowAdsOffLine") || Shows("canvasInfo"));
        // With CountAds at 1 and NumPlay at 1, the panel shows as well.
        Start("sceneMenu", ("CountAds", 1), ("NumPlay", 1));
        Assert.True(Shows("btnShowAdsOffLine"));
        // With CountAds at 2 and no plays saved, no panel shows.
        Start("sceneMenu", ("CountAds", 2));
        Do("scriptMenu.BtnAskUpgrades true");
        Assert.False(Shows("btnShowAdsOffLine"));
        // The scene is loaded by hand here because Game.Start would set testReady back to false.
        // With an ad ready, no offline panel shows and the music is stopped on the first step,
        // then plays again one frame later.
        PlayerPrefs.SetInt("CountAds", 3);
        UnityEngine.Advertisements.Advertisement.testReady = true;
        SceneManager.LoadScene("sceneMenu");
        Engine.Step();
        Assert.False(Engine.FindAll<AudioSource>().First().isPlaying || Shows("btnShowAdsOffLine"));
        Wait(1);
        Assert.True(Engine.FindAll<AudioSource>().First().isPlaying);
        // CutAds 9 is the value that paying for ad removal saves. With it, neither the ad panel
        // nor the removal button shows, and CountAds keeps its 3 instead of going back to 0.
        Start("sceneMenu", ("CountAds", 3), ("CutAds", 9));
        Assert.False(Shows("btnShowAdsOffLine") || Shows("btnDelAds"));
        Assert.Equal(3, PlayerPrefs.GetInt("CountAds"));
    }

    [Fact]
    public void RemovingAdsCostsNineHundredBlueAndRed()
    {
        Start("sceneMenu", ("ContBlue", 900), ("ContRed", 899), ("ContNeutral", 150));
        // Answering no first turns down the shield offer, which leaves DefenceLevel at 0 below.
        Do("scriptMenu.BtnAskUpgrades true", "scriptMenu.BtnYESandNO false", "scriptMenu.BtnEraseAds");
        Assert.True(Shows("infoBtn") && Shows("btnDelAds"));
        Assert.Equal("Do you wish to use 900 blue and 900 red crystals to remove the ads?", Text("askBtn"));
        // Blue 900 and red 899 is one red crystal short. The removal is refused, and blue 900,
        // neutral 150 and CutAds 0 stay as they were.
        Do("scriptMenu.BtnYESandNO true");
        Assert.True(Shows("infoBtn") && Shows("btnDelAds"));
        Assert.Equal(new[] { 900, 150, 0, 0 }, new[] { "ContBlue", "ContNeutral", "DefenceLevel", "CutAds" }.Select(PlayerPrefs.GetInt));
        Do("scriptMenu.BtnYESandNO false");
        Assert.False(Shows("canvasInfo"));
        Start("sceneMenu", ("ContBlue", 950), ("ContRed", 900));
        // Blue 950 and red 900 pay 900 of each, leaving 50 and 0, and CutAds becomes 9, which
        // hides the removal button.
        Do("scriptMenu.BtnEraseAds");
        Assert.Equal((9, 50, 0), (PlayerPrefs.GetInt("CutAds"), PlayerPrefs.GetInt("ContBlue"), PlayerPrefs.GetInt("ContRed")));
        Assert.False(Shows("btnDelAds"));
    }

    [Fact]
    public void CreditsReturnAndChallengesPanels()
    {
        Start("sceneMenu");
        Do("scriptMenu.BtnShowCredits true");
        Assert.True(Shows("canvasCredits"));
        Do("scriptMenu.BtnShowCredits false", "scriptMenu.BtnPlayMission");
        Assert.False(Shows("canvasCredits"));
        Assert.True(Shows("canvasChallenges"));
        Do("scriptMenu.BtnAskUpgrades false", "scriptMenu.BtnReturn");
        Assert.False(Shows("canvasChallenges") || Shows("canvasChoiseNave"));
    }

    [Fact]
    public void ChallengesShowRaisedTargetsAndMarksAndAllSixDoneGrantTheUpgrades()
    {
        Start("sceneMenu", ("UPALL", 5), ("UPBOSS", 1), ("UPSCORE", 300), ("NumPlay", 4), ("Challenge1", 1));
        // Opening the challenges panel does not show btnUp while only one challenge is marked
        // done.
        Do("scriptMenu.BtnPlayMission");
        Assert.False(Shows("btnUp"));
        // The challenge texts are filled one frame after the panel opens, so they are read only
        // after this wait.
        Wait(1);
        Assert.Equal("1) Get 15 blue and 15 red crystals in this travel.", Text("challenge 1"));
        Assert.Equal("3) Destroy 3 enemy spaceships in this travel.", Text("challenge 3"));
        Assert.Equal("5) Reach 900 scores in this travel.", Text("challenge 5"));
        Assert.Equal("6) Play 15 travels. (4)", Text("challenge 6"));
        // Challenge1 = 1 marks challenge mark 2 as done and leaves mark 1 open, so mark numbers
        // start at 1 while Challenge keys start at 0.
        Assert.Equal(("challenge done", "challenge open"), (Get<Image>("challenge mark 2").sprite.name, Get<Image>("challenge mark 1").sprite.name));
        Assert.False(Shows("btnUp"));
        Start("sceneMenu", ("NumPlay", 12), ("DefenceLevel", 1), ("Challenge0", 1), ("Challenge1", 1), ("Challenge2", 1),
            ("Challenge3", 1), ("Challenge4", 1), ("Challenge5", 1));
        Do("scriptMenu.BtnPlayMission");
        Wait(1);
        Assert.True(Shows("btnUp"));
        // Game.Start cleared the raise levels, so these values show what the grant does before
        // btnUp is even pressed. UPALL goes from 0 to 5, UPSCORE from 0 to 300, UPBOSS from 0 to 1
        // and DefenceLevel from 1 to 2, while Challenge0 goes back to 0 and NumPlay from 12 to 0.
        Assert.Equal(new[] { 5, 300, 1, 0, 0, 2 }, new[] { "UPALL", "UPSCORE", "UPBOSS", "Challenge0", "NumPlay", "DefenceLevel" }.Select(PlayerPrefs.GetInt));
        // Pressing btnUp then returns to the menu, which shows the raised shield level.
        Do("scriptChallenges.BtnUpChallenges");
        Assert.Equal("sceneMenu", Engine.sceneName);
        Assert.Equal("2", Text("btnShield"));
    }
}
