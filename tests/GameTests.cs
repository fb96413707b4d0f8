/*
 * Plays the game end to end through Host. The constructor resets the shared statics and player
 * prefs, then Host.Start builds a fresh scene whose first frame runs Awake and Start. Tests then
 * send Run commands and match printed lines or read component fields. A test that changes statics
 * calls Host.Start again afterwards so the rebuilt scene starts with them. Parallel runs are off
 * because all of this state is static and shared by every test.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GlobalVariables;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts a new game from the host, clicks as a player does and reads the scene it prints.
public class GameTests
{
    /// <summary>
    /// Ends in a space because Run splits on spaces, so appending a method name gives the object
    /// path and the method word.
    /// </summary>
    const string tattoo = "Canvas/TattooControll/Tattoo ";

    public GameTests()
    {
        currentSkin = currentNailShape = 0;
        currentBracelet = null;
        savedRings = new Sprite[5];
        nailTextures = new Texture2D[5];
        nailDecoDataPerFinger = new List<NailDecorationData>[5];
        // The PlayerPrefs stub keeps its values in a private static dictionary that cannot be
        // cleared, so an empty one is swapped in by reflection to drop keys left by earlier tests.
        typeof(PlayerPrefs).GetField("strings", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, new Dictionary<string, string>());
        Host.Start();
    }

    static HandSceneManager hand => GameObject.Find("HandSceneManager").GetComponent<HandSceneManager>();
    static AdvancedMobilePaint.AdvancedMobilePaint paintEngine => GameObject.Find("PaintEngine").GetComponent<AdvancedMobilePaint.AdvancedMobilePaint>();
    /// <summary>
    /// Print shows its name as texture=Painted, so a test can see which image a stored nail texture
    /// ends up on.
    /// </summary>
    static Texture2D Painted() => new Texture2D(1, 1, TextureFormat.ARGB32, false) { name = "Painted" };

    static void StartWithAPaintedNail(int finger)
    {
        nailTextures[finger] = Painted();
        nailDecoDataPerFinger[finger] = new List<NailDecorationData> { new NailDecorationData() };
        // Starts again so the new scene reads the texture and decoration set above; LoadLevel
        // drops the scene that the constructor built.
        Host.Start();
    }

    /// <summary>
    /// Run gives null on success and a can't-do message otherwise, so a failing command fails the
    /// test with its reason.
    /// </summary>
    static void Do(params string[] commands) => commands.ToList().ForEach(c => Assert.Null(Host.Run(c)));
    static void Choose(int group, int item) => Do("Canvas ShowSelectionPopUp " + group, "Canvas/SelectionPopUp SelectionButtonClick " + item);
    /// <summary>
    /// Printed lines are trimmed of indent and compared as a set, so each given line must match one
    /// whole printed line, at any depth and in any order.
    /// </summary>
    static void Shows(params string[] lines) => Assert.Subset(Host.Print().Split('\n').Select(l => l.Trim()).ToHashSet(), lines.ToHashSet());
    /// <summary>
    /// Matches a substring anywhere in the print; inactive objects are not printed, so they count
    /// as hidden.
    /// </summary>
    static void Hides(string text) => Assert.DoesNotContain(text, Host.Print());

    [Fact]
    public void StartShowsTheSavedHandAndHintsAfterFiveQuietSeconds()
    {
        currentSkin = currentNailShape = 1;
        savedRings[2] = currentBracelet = new Sprite { name = "Gold" };
        PlayerPrefs.SetString("nailshapes", "0100");
        StartWithAPaintedNail(3);
        // Deco image= is an Image with no sprite, since Print writes sprite?.name, which is null.
        Shows("Hand image=Hand1 size 300x400", "Nail4 image=NailShapes1", "Texture texture=Painted", "Texture texture=DefaultNail", "Deco image=", "Ring image=Gold", "Bracelet image=Gold", "Lock1");
        Hides("Lock2");
        Hides("CopyLayer");
        // The click falls between two 4-second waits, so the hint is still absent 4 s after it
        // and, below, present 5.5 s after it.
        Do("wait 4", "HandSceneManager SetNailShape", "wait 4");
        Shows("TapHereArrows state=");
        Do("wait 1.5");
        Shows("TapHereArrows state=TapHere");
    }

    [Fact]
    public void ANailShapeGoesOnAllNailsUnlessLocked()
    {
        Do("HandSceneManager SelectNailShape 1", "HandSceneManager SelectNailShape 3");
        Shows("Nail0 image=NailShapes1", "Nail4 image=NailShapes1");
    }

    [Fact]
    public void ResetClearsDecorationsAndTextures()
    {
        StartWithAPaintedNail(1);
        Do("HandSceneManager ResetNailShapesAndTextures");
        Hides("Painted");
        Hides("Deco image");
    }

    [Fact]
    public void APopUpShowsItsGroupAndClosesAfterAChoiceOrAnUnknownGroup()
    {
        Do("Canvas ShowSelectionPopUp 1");
        Shows("Button3 image=Rings3");
        Hides("Button4");
        currentSelectionGroup = new ContentDataAsset { name = "Shoes" };
        System.IO.StringWriter log = new System.IO.StringWriter();
        System.Console.SetOut(log);
        Do("Canvas/SelectionPopUp SelectionButtonClick 0");
        // Debug.Log in the stub writes to Console, so redirecting Console.Out captures the message
        // logged for a group named Shoes.
        Assert.Equal("Nepostojeci string!", log.ToString().Trim());
        Hides("SelectionPopUp");
    }

    [Fact]
    public void ABraceletGoesOnIsReplacedAndComesOff()
    {
        Choose(2, 1);
        Assert.Equal("X", hand.selectionButtonsHolder.GetChild(1).GetComponent<Image>().sprite.name);
        Choose(2, 2);
        Shows("Bracelet image=Bracelets2");
        Choose(2, 2);
        Hides("Bracelet");
    }

    [Fact]
    public void ARingIsPlacedReplacedAndCleared()
    {
        savedRings[0] = new Sprite { name = "Gold" };
        Host.Start();
        Choose(1, 3);
        Shows("Rings state=RingsSelect", "Ring0 image=Rings3(off)", "Ring1 image=Rings3");
        Do("HandSceneManager SetSelectedRing 1", "HandSceneManager ClearRing 1", "HandSceneManager ClearRing 0");
        Shows("Ring1 image=Rings3");
        Hides("Gold");
        Do("HandSceneManager ExitRingSelection");
        Shows("Rings state=RingsIdle", "Ring1 image=Rings3(off)");
    }

    [Fact]
    public void CopyModeCopiesANailsTextureAndDecorations()
    {
        StartWithAPaintedNail(0);
        Do("HandSceneManager ToggleCopyNailsMode", "HandSceneManager CopyNailButton 0", "HandSceneManager CopyNailButton 0");
        Assert.Equal(Color.white, GameObject.Find("Arrow0").GetComponent<Image>().color);
        Do("HandSceneManager CopyNailButton 0", "HandSceneManager CopyNailButton 4");
        Assert.Same(nailTextures[0], hand.nailImageHolders[4].texture);
        Assert.Equal(1, hand.decosHolders[4].childCount);
        Do("HandSceneManager SelectFinger 4");
        Choose(3, 2);
        // After nail 4 is selected and given a decal, the paint engine works on a texture other
        // than nail 0's, and nail 0 keeps its single decoration.
        Assert.NotSame(nailTextures[0], paintEngine.tex);
        Assert.Single(nailDecoDataPerFinger[0]);
    }

    [Fact]
    public void TattoosAreAddedMovedEditedAndDeleted()
    {
        Choose(0, 1);
        Choose(0, 2);
        // Mouse coordinates pass through the camera stub unchanged, so they are world points,
        // while Print shows local positions.
        Do("Canvas/Hand/Tattoos/Tattoo SelectTattoo", "mouse 400 60", tattoo + "Reposition");
        Assert.Null(GameObject.Find("Tattoos/Tattoo/Frame"));
        Shows("Rings state=RingsIdle", "Tattoo image=Tattoos1 at (150, 60) size 80x80");
        Do("mouse 50 60", tattoo + "Reposition", "mouse 90 100", tattoo + "StartEditing", "mouse 250 60", tattoo + "Edit");
        Shows("Tattoo image=Tattoos1 at (50, 60) size 130x130 turn 45");
        // The stub's world rotation is the sum of the local angles, so 0 means the button's own
        // turn cancels the turns above it.
        Assert.Equal(0, GameObject.Find("DeleteButton").transform.rotation.angle);
        Do("mouse 51 60", tattoo + "Edit");
        Shows("Tattoo image=Tattoos1 at (50, 60) size 30x30 turn 45");
        Do(tattoo + "DelelteTattoo");
        Hides("Tattoos1");
    }

    [Fact]
    public void ARewardedVideoUnlocksANailShapeForGood()
    {
        Do("Lock2 UnlockItem");
        AdsManager.unlockingInProgress = AdNetwork.rewardNextVideo = true;
        // The stub ad network ends the video at once with rewardNextVideo; here the video is
        // rewarded, yet Lock2 stays while unlockingInProgress is true.
        Do("Lock2 UnlockItem");
        Shows("Lock2");
        AdsManager.unlockingInProgress = false;
        Do("Lock2 UnlockItem");
        Hides("Lock2");
        // LoadLevel leaves PlayerPrefs alone, so a shape that is still selectable after the reload
        // shows the unlock was saved.
        Host.Start();
        Do("HandSceneManager SelectNailShape 2");
        Shows("Nail0 image=NailShapes2");
    }

    [Theory]
    [InlineData(0, 50)]
    [InlineData(1, 125)]
    [InlineData(2, -10)]
    public void TappingANailPaintsItWithinItsShape(int shape, int drawPointY)
    {
        currentNailShape = shape;
        nailTextures[4] = Painted();
        Do("HandSceneManager SelectFinger 4");
        Shows("PaintEngine texture=Painted", $"DrawPoint at (0, {drawPointY})");
    }

    [Fact]
    public void PolishGlitterAndPatternsSetTheBrush()
    {
        Do("HandSceneManager SelectFinger 0", "PaintSetUpManager SetUpPaintColor 1");
        Assert.Equal(Color.green, paintEngine.paintColor);
        Choose(0, 2);
        Assert.Equal("GlitteryNailPolish2", paintEngine.pattern.name);
        Choose(2, 1);
        Assert.Equal("Patterns1", paintEngine.pattern.name);
    }

    [Fact]
    public void AStickerIsStampedInsideTheNailOnly()
    {
        currentNailShape = 1;
        Do("HandSceneManager SelectFinger 0");
        Choose(1, 0);
        Assert.Equal(0.5f, paintEngine.tex.GetPixel(100, 280).r);
        Assert.Equal(1f, paintEngine.tex.GetPixel(70, 296).r);
        Assert.Single(paintEngine.undoController.steps);
        Assert.Equal(AdvancedMobilePaint.DrawMode.Default, paintEngine.drawMode);
        Assert.Equal(AdvancedMobilePaint.BrushProperties.Default, paintEngine.brushMode);
    }

    [Fact]
    public void DecalsAndRhinestonesAreAddedAndRecorded()
    {
        Do("HandSceneManager SelectFinger 1");
        Choose(3, 2);
        Choose(4, 0);
        Shows("Deco image=Decals2 size 20x20", "Deco image=Rhinestones0 size 20x20");
    }

    [Fact]
    public void TheTextureResetsAndDrawingTurnsOff()
    {
        nailTextures[0] = Painted();
        // Run converts each extra word to the parameter type with Convert.ChangeType, so false
        // becomes a bool.
        Do("HandSceneManager SelectFinger 0", "PaintSetUpManager ResetTexture", "PaintSetUpManager SetDrawEnabled false");
        Shows("PaintEngine texture=NailBase");
        Assert.False(paintEngine.drawEnabled);
    }

    [Fact]
    public void BackOnTheHandThePaintedNailShows()
    {
        Do("HandSceneManager SelectFinger 3");
        Choose(3, 1);
        Do("FingerSceneManager BackToHand");
        Shows("Texture texture=NailBase", "Deco image=Decals1 size 20x20");
    }
}
