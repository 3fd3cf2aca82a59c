using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.EventSystems;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    private static void Play(params string[] commands)
    {
        Program.Start();
        foreach (string command in commands)
        {
            Program.Do(command);
        }
    }

    private static void PlayLevel(string scene, params string[] commands)
    {
        Play(new[] { $"call MenuFunction StartScene {scene}", "wait 2" }.Concat(commands).ToArray());
    }

    private static PlayerMovement Piece(string name)
    {
        return Object.FindObjectsOfType<PlayerMovement>().First(p => p.gameObject.name == name);
    }

    private static string Scene => SceneManager.GetActiveScene().name;

    private static float Fade => Object.FindObjectOfType<FadeEffect>().GetComponent<Image>().color.a;

    [Fact]
    public void MenuFadesInAndItsButtonsChangeSceneOrQuit()
    {
        Play("wait 0.6");
        Assert.Equal(0, Fade);
        Play("call MenuFunction StartGame", "wait 1");
        Assert.Equal("Scene 1", Scene);
        Play("call MenuFunction StartScene LevelSelect", "wait 1");
        Assert.Equal("LevelSelect", Scene);
        Play("call MenuFunction QuitGame");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void SeagullsFlyOverTheCentreAndAreDestroyedPastTheirDistance()
    {
        Play("wait 12");
        Seagull[] seagulls = Object.FindObjectsOfType<Seagull>();
        Assert.NotEmpty(seagulls);
        Assert.All(seagulls, s => Assert.True(s.transform.position.magnitude <= s.disppearDistance));
        Assert.All(seagulls, s => Assert.Equal(0, s.transform.position.x * s.transform.forward.z - s.transform.position.z * s.transform.forward.x, 2));
    }

    [Fact]
    public void MusicPlaysOnThroughSceneLoadsWithOnePlayer()
    {
        Play("wait 0.1");
        MusicManager music = Object.FindObjectOfType<MusicManager>();
        Program.Do("call MenuFunction StartScene MainMenu");
        Program.Do("wait 1");
        Program.Do("call MenuFunction StartScene MainMenu");
        Program.Do("wait 1");
        Assert.Equal(new[] { music }, Object.FindObjectsOfType<MusicManager>());
        Assert.True(music.GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void SceneChangeFadesOutLoadsThenFadesIn()
    {
        Play("wait 1", "call MenuFunction StartScene LevelSelect", "wait 0.25");
        Assert.Equal("MainMenu", Scene);
        Assert.InRange(Fade, 0.4f, 0.6f);
        Program.Do("wait 0.3");
        Assert.Equal("LevelSelect", Scene);
        Assert.InRange(Fade, 0.5f, 1);
        Program.Do("wait 0.5");
        Assert.Equal(0, Fade);
    }

    [Fact]
    public void ClickingAnIslandSailsTheShipThereAndLoadsItsLevel()
    {
        Play("call MenuFunction StartScene LevelSelect", "wait 1", "click 250 300", "wait 0.5");
        Assert.Equal("LevelSelect", Scene);
        Assert.Equal(new Vector3(-5, 0, 0), Object.FindObjectOfType<NavMeshAgent>().destination);
        Program.Do("wait 2");
        Assert.Equal("Scene 1", Scene);
    }

    [Fact]
    public void TouchButtonsMoveTheHappyPieceOneCell()
    {
        PlayLevel("Scene 2", "touch down", "wait 0.4");
        Assert.Equal(new Vector3(0, 0, -1), Piece("A").transform.position);
        Assert.Equal(new Vector3(1, 0, 0), Piece("B").transform.position);
    }

    [Fact]
    public void KeyboardButtonsMoveTheHappyPieceOnlyWhileInputIsOn()
    {
        Play("call MenuFunction StartScene Scene 2", "wait 0.6", "press Down", "wait 0.4");
        Assert.Equal(Vector3.zero, Piece("A").transform.position);
        Program.Do("wait 1");
        Program.Do("press Down");
        Program.Do("wait 0.4");
        Assert.Equal(new Vector3(0, 0, -1), Piece("A").transform.position);
    }

    [Fact]
    public void HappyPiecePushesASadPieceOntoALightTileAndCheersItUp()
    {
        PlayLevel("Scene 1", "press Right", "wait 0.4");
        PlayerMovement pushed = Piece("B");
        BoxPlayer player = pushed.GetComponent<BoxPlayer>();
        Assert.Equal(new Vector3(2, 0, 0), pushed.transform.position);
        Assert.True(pushed.isActive);
        Assert.True(player.happyEffect.isPlaying && player.happySound.isPlaying);
        Assert.False(player.sadEffect.isPlaying);
        Assert.Equal(Vector3.zero, player.sadEffect.transform.localScale);
    }

    [Fact]
    public void DarkTileMakesAPieceSad()
    {
        PlayLevel("Scene 2", "press Up", "wait 0.4");
        PlayerMovement piece = Piece("A");
        Assert.Equal(new Vector3(0, 0, 1), piece.transform.position);
        Assert.False(piece.isActive);
        Assert.True(piece.GetComponent<BoxPlayer>().sadEffect.isPlaying);
        Assert.Equal(Vector3.one, piece.GetComponent<BoxPlayer>().sadEffect.transform.localScale);
    }

    [Fact]
    public void WallsStopAMove()
    {
        PlayLevel("Scene 1", "press Up", "wait 0.4");
        Assert.Equal(Vector3.zero, Piece("A").transform.position);
    }

    [Fact]
    public void SadPieceCantPushAnotherSadPiece()
    {
        PlayLevel("Scene 2", "press Right", "wait 0.4");
        Assert.Equal(Vector3.zero, Piece("A").transform.position);
        Assert.Equal(new Vector3(1, 0, 0), Piece("B").transform.position);
    }

    [Fact]
    public void UndoRestoresPositionsAndMoodsAndDoesNothingWithNoMoveRecorded()
    {
        PlayLevel("Scene 2", "press Undo", "press Down", "wait 0.4", "press Right", "wait 0.4", "press Up", "wait 0.4");
        Assert.True(Piece("B").isActive);
        Program.Do("press Undo");
        Assert.Equal(new Vector3(1, 0, -1), Piece("A").transform.position);
        Assert.Equal(new Vector3(1, 0, 0), Piece("B").transform.position);
        Assert.False(Piece("B").isActive);
        Program.Do("call Manager Undo");
        Program.Do("call Manager Undo");
        Program.Do("call Manager Undo");
        Assert.Equal(Vector3.zero, Piece("A").transform.position);
        PlayLevel("Scene 2", "press Up", "wait 0.15", "press Undo", "wait 0.4");
        Assert.Equal(Vector3.zero, Piece("A").transform.position);
        Assert.True(Piece("A").isActive);
        Assert.Equal(Vector3.zero, Piece("A").GetComponent<BoxPlayer>().sadEffect.transform.localScale);
        Program.Do("press Up");
        Program.Do("wait 0.4");
        Assert.Equal(new Vector3(0, 0, 1), Piece("A").transform.position);
    }

    [Fact]
    public void DequeueDropsItsOldestPastItsCapacity()
    {
        Dequeue<int> dequeue = new Dequeue<int>(2);
        dequeue.AddFirst(1);
        dequeue.AddFirst(2);
        dequeue.AddFirst(3);
        Assert.Equal(2, dequeue.Count);
        Assert.Equal(3, dequeue.Pop());
        Assert.Equal(2, dequeue.Pop());
    }

    [Fact]
    public void RestartReloadsTheLevelAndQuitGoesToLevelSelectWithUiInputShut()
    {
        PlayLevel("Scene 2", "press Down", "wait 0.4", "call Manager Restart", "wait 0.5");
        Assert.Null(EventSystem.current);
        Assert.True(Camera.main.orthographicSize > 6.8f);
        Program.Do("wait 1.5");
        Assert.Equal("Scene 2", Scene);
        Assert.Equal(Vector3.zero, Piece("A").transform.position);
        Program.Do("call Manager Exit");
        Program.Do("wait 2");
        Assert.Equal("LevelSelect", Scene);
    }

    [Fact]
    public void WinningShutsInputSavesTheLevelAndLoadsTheNextScene()
    {
        PlayLevel("Scene 1", "press Right", "wait 0.5");
        Assert.True(Manager.GetManager().win);
        Assert.False(PlayerInput.input.IsOn);
        Assert.Equal(1, PlayerPrefs.GetInt("Scene 1", 0));
        Assert.True(Camera.main.orthographicSize > 6.6f);
        Program.Do("wait 1.5");
        Assert.Equal("Scene 2", Scene);
        Program.Do("press Quit");
        Program.Do("wait 2");
        Assert.Contains("flags: Scene 1", Program.Status());
    }

    [Fact]
    public void PieceAnimationFollowsTheMoveAndTurnsRoundOnAWin()
    {
        PlayLevel("Scene 2", "press Down", "wait 0.4", "press Right", "wait 0.1");
        Animator animator = Piece("A").transform.GetChild(0).GetComponent<Animator>();
        Assert.True(animator.GetBool("IsActive") && !animator.GetBool("IsPushing") && animator.GetFloat("Velocity") > 0);
        Assert.True(Piece("A").transform.GetChild(0).forward.x > 0.5f);
        Assert.False(Piece("B").transform.GetChild(0).GetComponent<Animator>().GetBool("IsActive"));
        Program.Do("wait 0.3");
        PlayLevel("Scene 1", "press Right", "wait 0.1");
        Assert.True(Piece("A").transform.GetChild(0).GetComponent<Animator>().GetBool("IsPushing"));
        Program.Do("wait 0.7");
        Assert.Equal(-1, Piece("A").transform.GetChild(0).forward.z, 2);
        Assert.Equal(Vector3.one, Piece("A").GetComponent<PlayerAnimation>().happyEffect.transform.localScale);
    }

    [Fact]
    public void WhaleTalksUntilToggledAndLaughsOnAWin()
    {
        PlayLevel("Scene 1");
        Whale whale = Object.FindObjectOfType<Whale>();
        Assert.True(whale.whaleAnimator.GetBool("Talk"));
        Program.Do("call Whale SwitchTalk");
        Assert.False(whale.whaleAnimator.GetBool("Talk") || whale.buttonAnimator.GetBool("IsTalking"));
        Program.Do("press Right");
        Program.Do("wait 0.4");
        MaterialPropertyBlock block = new MaterialPropertyBlock();
        whale.whaleRenderers[0].GetPropertyBlock(block);
        Assert.True(whale.whaleAnimator.GetBool("Laugh"));
        Assert.Equal(new Vector4(1, 1, 0.5f, 0), block.values["_MainTex_ST"]);
    }

    [Fact]
    public void OutlineRendersEdgesInTwoPassesAndMergesThemInTheGameView()
    {
        PlayLevel("Scene 1");
        PostProcessRenderContext context = Program.Render(false);
        PropertySheet sheet = context.propertySheets.Get(Shader.Find("Hidden/Custom/PostOutline"));
        Assert.Equal(Color.black, sheet.properties.values["_OutlineColor"]);
        Assert.Equal(0.8f, sheet.properties.values["_HigherDepthIgnore"]);
        Assert.Equal(new[]
        {
            "GetTemporaryRT _Standard 400x300 Default Bilinear",
            "GetTemporaryRT _OutlineTex 400x300 Default Bilinear",
            $"Blit source -> _Standard pass {(int)OutlinePass.Horizontal}",
            $"Blit _Standard -> _OutlineTex pass {(int)OutlinePass.Vertical}",
            "SetGlobalTexture _OutlineTex _OutlineTex",
            $"Blit source -> destination pass {(int)OutlinePass.Merge}",
        }, context.command.commands);
        Assert.Equal(new[] { "Blit source -> destination" }, Program.Render(true).command.commands);
    }

    [Fact]
    public void GizmosMarkSpawnPointsAndTilesByType()
    {
        Play("gizmos");
        Assert.Equal(3, Gizmos.drawn.Count(s => s.kind == "sphere" && s.color == Color.red));
        PlayLevel("Scene 2", "gizmos");
        Assert.Equal(new[] { Color.blue, Color.white, Color.white }, Gizmos.drawn.Select(s => s.color));
    }
}
