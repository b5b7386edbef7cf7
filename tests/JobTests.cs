using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// One test a job, through the scripts on the engine stand-in.
public class JobTests : SceneTest
{
    [Fact]
    public void CountDownShowsTheTimeAndLoadsGameOverOnceAtZero()
    {
        Host.ScenesInBuild.Add("GameOver");
        count_down timer = Timer(new GameObject("Timer"));
        // totalTime is set before any frame runs.
        timer.totalTime = 1f;
        Host.Frame(0.25f);
        // The text reads 1.00 while currentTime is already 0.75, so these assertions expect the
        // text to trail the count by one frame.
        Assert.Equal("1.00", timer.textMeshProUGUI.text);
        Assert.Equal(0.75f, timer.currentTime);
        // Six more 0.25 s frames run 0.75 s past zero; exactly one load log means that going past
        // zero does not load the scene again.
        Frames(6, 0.25f);
        Assert.Equal("0.00", timer.textMeshProUGUI.text);
        Assert.Equal("GameOver", Host.LoadedScene);
        Assert.Equal(1, Logged("Loaded scene GameOver"));
    }

    [Fact]
    public void CountdownToWinLoadsTheWinSceneOnceAfterItsTime()
    {
        Host.ScenesInBuild.Add("GameWin");
        new GameObject("Hud").AddComponent<CountdownToWin>().totalTime = 1f;
        Frames(4, 0.25f);
        // After four 0.25 s frames, 1.0 s in all, no scene is loaded yet; after three more, 1.75 s
        // in all, the scene is loaded exactly once.
        Assert.Null(Host.LoadedScene);
        Frames(3, 0.25f);
        Assert.Equal("GameWin", Host.LoadedScene);
        Assert.Equal(1, Logged("Loaded scene GameWin"));
    }

    [Fact]
    public void ProgressBarDrainsThenLoadsGamewinOnce()
    {
        Host.ScenesInBuild.Add("GameWin");
        CountdownProgressBar bar = new GameObject("Hud").AddComponent<CountdownProgressBar>();
        bar.progressBarImage = bar.gameObject.AddComponent<Image>();
        bar.totalTime = 1f;
        Host.Frame(0.25f);
        Assert.Equal(Image.Type.Filled, bar.progressBarImage.type);
        // 0.75 is the share of the 1 s total still left after one 0.25 s frame.
        Assert.Equal(0.75f, bar.progressBarImage.fillAmount);
        Frames(6, 0.25f);
        Assert.Equal(0f, bar.progressBarImage.fillAmount);
        Assert.Equal("GameWin", Host.LoadedScene);
        Assert.Equal(1, Logged("Loaded scene GameWin"));
    }

    [Fact]
    public void CheckpointRefillsTheTimerFlashesForThePlayerAndFades()
    {
        GameObject player = Piece("Player", null);
        player.tag = "Player";
        player.AddComponent<mask_centre>().isScrew = true;
        GameObject checkpoint = Checkpoint();
        count_down timer = checkpoint.GetComponent<count_down>();
        SpriteRenderer sprite = checkpoint.GetComponent<SpriteRenderer>();
        Frames(2, 0.25f);
        // The checkpoint stays hidden before any contact, with alpha 0 after two frames.
        Assert.Equal(0f, sprite.color.a);
        Host.Trigger(player, checkpoint);
        // The trigger arrives between frames and is checked at once: the timer is back at
        // totalTime and the sprite shows at full alpha.
        Assert.Equal(timer.totalTime, timer.currentTime);
        Assert.Equal(1f, sprite.color.a);
        Frames(2, 0.25f);
        // After 0.5 s the alpha is 0.875, and after 2.5 s it is 0.
        Assert.Equal(0.875f, sprite.color.a);
        Frames(8, 0.25f);
        Assert.Equal(0f, sprite.color.a);
    }

    [Fact]
    public void ChuFaLogsItsMessageOnTheFirstCollisionOnly()
    {
        GameObject cube = new GameObject("Cube");
        cube.AddComponent<ChuFa>();
        Host.Frame(0.25f);
        Host.Collide(cube, new GameObject("Other"));
        // Each Collide also sends OnCollisionEnter to a new Other object, which has no scripts.
        Host.Collide(cube, new GameObject("Other"));
        Assert.Equal(1, Logged("hello world"));
    }

    [Fact]
    public void TSwitchesBetweenMovingFreelyAndStandingInFrontOfTheCamera()
    {
        MainCamera(90f);
        CombinedMovement mover = new GameObject("Player").AddComponent<CombinedMovement>();
        // Vertical is never set, so it reads 0; Horizontal at 1 holds for all three frames, while
        // each T press lasts one frame.
        Host.SetAxis("Horizontal", 1f);
        Host.Frame(0.5f);
        Near(0f, 0f, -2.5f, mover.transform.position);
        Assert.Equal(50f, mover.transform.eulerAngles.y, 3);
        Host.Press(KeyCode.T);
        Host.Frame(0.5f);
        Near(5f, 0f, -1f, mover.transform.position);
        // Labels holds only what the latest frame's OnGUI pass drew.
        Assert.Contains("固定相机前", Host.Labels[0]);
        Host.Press(KeyCode.T);
        Host.Frame(0.5f);
        Near(5f, 0f, -3.5f, mover.transform.position);
    }

    [Fact]
    public void SpaceEasesTheCamera90DegreesLeft()
    {
        GameObject camera = new GameObject("Camera");
        camera.AddComponent<Camera>();
        camera.AddComponent<camre_zhuan>();
        Host.Press(KeyCode.Space);
        Host.Frame(0.1f);
        // One 0.1 s frame takes the yaw from 0 to 315, halfway through the 90-degree turn; twenty
        // more frames, 2 s in all, leave it at 270.
        Assert.Equal(315f, camera.transform.eulerAngles.y, 2);
        Frames(20, 0.1f);
        Assert.Equal(270f, camera.transform.eulerAngles.y, 3);
    }

    [Fact]
    public void MatchingMeshFadesTheCubeOutAndDestroysIt()
    {
        Mesh mesh = new Mesh();
        jianbian fade = FadingCube(mesh);
        Renderer renderer = fade.GetComponent<Renderer>();
        // shared is taken from sharedMaterials before any script reads material.
        Material shared = renderer.sharedMaterials[0];
        Host.Frame(0.5f);
        Host.Collide(fade.gameObject, MeshPiece(mesh, null));
        Host.Frame(0.5f);
        Material own = renderer.material;
        // The first read of material puts a copy in element 0, so the material read here is not
        // the shared one.
        Assert.NotSame(shared, own);
        // 3000 is the value of RenderQueue.Transparent.
        Assert.Equal(3000, own.renderQueue);
        // After one 0.5 s frame the alpha 0.75 and the text 1.5 fit a 2 s fade, as 1 - 0.5/2 and 2
        // - 0.5; three more frames reach 2 s, and the component is gone by the end of that frame.
        Assert.Equal(0.75f, own.color.a);
        Assert.Equal("1.5", fade.TextMeshPro.text);
        Frames(3, 0.5f);
        Assert.Null(UnityEngine.Object.FindObjectOfType<jianbian>());
    }

    [Fact]
    public void MatchingSpriteMakesTheSlotAppearThenFadeOut()
    {
        Sprite circle = new Sprite();
        GameObject slot = Piece("Slot", circle);
        jianbian2D fade = slot.AddComponent<jianbian2D>();
        fade.TextMeshPro = slot.AddComponent<TextMeshPro>();
        // The player and the slot share one Sprite instance.
        GameObject player = Piece("Player", circle);
        SpriteRenderer sprite = slot.GetComponent<SpriteRenderer>();
        Host.Frame(0.5f);
        Assert.Equal(0f, sprite.color.a);
        Host.Trigger(player, slot);
        // Four 0.5 s frames, 2 s in all, bring the slot to full alpha; after the second entry the
        // slot shows the same 0.75 and 1.5 after 0.5 s as the cube does.
        Frames(4, 0.5f);
        Assert.Equal(1f, sprite.color.a);
        Host.Trigger(player, slot);
        Host.Frame(0.5f);
        Assert.Equal(0.75f, sprite.color.a);
        Assert.Equal("1.5", fade.TextMeshPro.text);
        Frames(3, 0.5f);
        Assert.Null(UnityEngine.Object.FindObjectOfType<jianbian2D>());
    }

    [Fact]
    public void PlayerTakesTheSpriteOfWhatItTouchesAndGetsBonusTime()
    {
        Sprite circle = new Sprite();
        GameObject player = Piece("Player", new Sprite());
        Animator animator = player.AddComponent<Animator>();
        // isScrew stays at its default here, unlike in the checkpoint test.
        player.AddComponent<mask_centre>();
        count_down timer = Timer(new GameObject("Timer"));
        Host.Frame(0.5f);
        // The other piece carries the circle sprite, and the contact comes between frames, so the
        // sprite and the animator are checked right after it.
        Host.Collide(player, MeshPiece(new Mesh(), circle));
        Assert.Same(circle, player.GetComponent<SpriteRenderer>().sprite);
        Assert.False(animator.enabled);
        // 64.5 is read after one 0.5 s frame and the contact.
        Assert.Equal(64.5f, timer.currentTime);
    }
}
