/*
 * Exercises the rules of the timer, progress-bar, checkpoint, trigger-logging, movement,
 * camera-turn, fade and piece-matching scripts one at a time. Each test builds objects through
 * SceneTest's helpers and advances time with Host.Frame or Frames. It feeds input through Host's
 * axes, keys, triggers and collisions. It then checks fields, colours and positions, and counts
 * the lines written to the redirected console.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The rules, branches and error paths that the jobs rest on, through the scripts on the stand-in.
public class RuleTests : SceneTest
{
    [Fact]
    public void CountDownTakesBonusPastItsTotalAndQuitsWhenGameOverIsMissing()
    {
        // With totalTime 1, the 0.25 s frame leaves 0.75, and AddTime(5) lifts it to 5.75. That is
        // above the total, so the bonus is not capped.
        count_down timer = Timer(new GameObject("Timer"));
        timer.totalTime = 1f;
        Host.Frame(0.25f);
        timer.AddTime(5f);
        Assert.Equal(5.75f, timer.currentTime);
        // 25 frames of 0.25 s cover 6.25 s, more than the 5.75 left. No scene has been added to
        // ScenesInBuild, so the load must fail, log the error, ask to quit and leave LoadedScene
        // null.
        Frames(25, 0.25f);
        Assert.Contains("加载场景失败", Errors);
        Assert.True(Host.QuitAsked);
        Assert.Null(Host.LoadedScene);
    }

    [Theory]
    [InlineData(CountdownProgressBar.FillDirection.LeftToRight, Image.FillMethod.Horizontal, (int)Image.OriginHorizontal.Left)]
    [InlineData(CountdownProgressBar.FillDirection.RightToLeft, Image.FillMethod.Horizontal, (int)Image.OriginHorizontal.Right)]
    [InlineData(CountdownProgressBar.FillDirection.TopToBottom, Image.FillMethod.Vertical, (int)Image.OriginVertical.Top)]
    [InlineData(CountdownProgressBar.FillDirection.BottomToTop, Image.FillMethod.Vertical, (int)Image.OriginVertical.Bottom)]
    public void EachFillDirectionSetsItsFillMethodAndOrigin(CountdownProgressBar.FillDirection direction, Image.FillMethod method, int origin)
    {
        CountdownProgressBar bar = new GameObject("Hud").AddComponent<CountdownProgressBar>();
        bar.progressBarImage = bar.gameObject.AddComponent<Image>();
        // Both fields are set to values no direction uses before the frame, so the asserted method
        // and origin can only come from the bar's own frame.
        bar.progressBarImage.fillMethod = (Image.FillMethod)(-1);
        bar.progressBarImage.fillOrigin = -1;
        bar.fillDirection = direction;
        Host.Frame(0.25f);
        Assert.Equal(method, bar.progressBarImage.fillMethod);
        Assert.Equal(origin, bar.progressBarImage.fillOrigin);
    }

    [Fact]
    public void ResetCountdownRefillsTheBarAndLoadsAgainAtTheNextEnd()
    {
        Host.ScenesInBuild.Add("GameWin");
        CountdownProgressBar bar = new GameObject("Hud").AddComponent<CountdownProgressBar>();
        bar.progressBarImage = bar.gameObject.AddComponent<Image>();
        bar.totalTime = 1f;
        // Six frames of 0.25 s pass the 1 s total, giving the first GameWin load before the reset.
        Frames(6, 0.25f);
        bar.ResetCountdown();
        Assert.Equal(1f, bar.progressBarImage.fillAmount);
        Host.Frame(0.25f);
        // One 0.25 s frame out of 1 s takes the fill from 1 to 0.75. Four more reach 0, and the
        // second end loads GameWin again, so two load lines are counted.
        Assert.Equal(0.75f, bar.progressBarImage.fillAmount);
        Frames(4, 0.25f);
        Assert.Equal(0f, bar.progressBarImage.fillAmount);
        Assert.Equal(2, Logged("Loaded scene GameWin"));
    }

    [Fact]
    public void AWinSceneThatTheBuildLacksIsTriedOnce()
    {
        new GameObject("Hud").AddComponent<CountdownToWin>().totalTime = 0.25f;
        // The 0.25 s total ends on the first frame and four more frames follow. Assert.Single
        // checks the failed load is logged once, not once per frame.
        Frames(5, 0.25f);
        Assert.Single(Errors.Split('\n'), l => l.StartsWith("加载场景失败"));
    }

    [Fact]
    public void CheckpointShowsOnlyForTheScrewPlayerAndAnotherTriggerRestartsTheFade()
    {
        GameObject player = Piece("Player", null);
        player.tag = "Player";
        mask_centre piece = player.AddComponent<mask_centre>();
        GameObject checkpoint = Checkpoint();
        count_down timer = checkpoint.GetComponent<count_down>();
        SpriteRenderer sprite = checkpoint.GetComponent<SpriteRenderer>();
        // The player's isScrew is still false here, so the first trigger must leave the sprite at
        // alpha 0.
        Frames(2, 0.25f);
        Host.Trigger(player, checkpoint);
        Assert.Equal(0f, sprite.color.a);
        piece.isScrew = true;
        Host.Frame(0.25f);
        // The Rock has no Player tag, so neither the alpha nor the checkpoint timer's currentTime
        // may move from where they stand.
        Host.Trigger(Piece("Rock", null), checkpoint);
        Assert.Equal(timer.totalTime, timer.currentTime);
        Assert.Equal(0f, sprite.color.a);
        Host.Trigger(player, checkpoint);
        Frames(3, 0.25f);
        // After the screw player's trigger, three 0.25 s frames give alpha 0.75.
        Assert.Equal(0.75f, sprite.color.a);
        // A second trigger during the fade restarts it: one frame later alpha reads 1, and the
        // next 0.25 s frame lowers it to 0.875.
        Host.Trigger(player, checkpoint);
        Host.Frame(0.25f);
        Assert.Equal(1f, sprite.color.a);
        Host.Frame(0.25f);
        Assert.Equal(0.875f, sprite.color.a);
    }

    [Fact]
    public void ChuFaLogsEveryCollisionWithoutOneTimeOnlyAndNoneWithPrintOff()
    {
        ChuFa every = new GameObject("Every").AddComponent<ChuFa>();
        every.oneTimeOnly = false;
        every.message = "every";
        ChuFa silent = new GameObject("Silent").AddComponent<ChuFa>();
        silent.enablePrint = false;
        silent.message = "silent";
        // Each Collide involves both objects. Every has oneTimeOnly off, so both collisions log
        // its message, while Silent, with enablePrint off, logs nothing.
        Host.Collide(every.gameObject, silent.gameObject);
        Host.Collide(every.gameObject, silent.gameObject);
        Assert.Equal(2, Logged("every"));
        Assert.Equal(0, Logged("silent"));
    }

    [Fact]
    public void FixedModeClampsTheOffsetFacesAwayFromTheCameraAndResetsOnR()
    {
        MainCamera(90f);
        CombinedMovement mover = new GameObject("Player").AddComponent<CombinedMovement>();
        mover.fixedToCamera = true;
        Host.SetAxis("Horizontal", 1f);
        Host.SetAxis("Vertical", -1f);
        // Four one-second frames of full input stop at (5, -3, -3). The facing is that offset's
        // horizontal part normalised: 5/√34 ≈ 0.857 and −3/√34 ≈ −0.514.
        Frames(4, 1f);
        Near(5f, -3f, -3f, mover.transform.position);
        Near(0.857f, 0f, -0.514f, mover.transform.forward);
        Host.SetAxis("Horizontal", 0f);
        Host.SetAxis("Vertical", 0f);
        Host.Press(KeyCode.R);
        // The first frame after R leaves the position unchanged. Only the second frame moves it to
        // (5, 0, 0), with the x offset kept.
        Host.Frame(1f);
        Near(5f, -3f, -3f, mover.transform.position);
        Host.Frame(1f);
        Near(5f, 0f, 0f, mover.transform.position);
    }

    [Fact]
    public void TheMainCameraTurnsOnceForASpacePressedDuringATurn()
    {
        GameObject camera = MainCamera(0f);
        new GameObject("Rig").AddComponent<camre_zhuan>();
        Host.Press(KeyCode.Space);
        Host.Frame(0.1f);
        // This second Space arrives 0.1 s into the first turn. After 2.1 s more, the yaw reads
        // 270, one quarter turn from 0, so the press was not queued.
        Host.Press(KeyCode.Space);
        Frames(20, 0.1f);
        Assert.Equal(270f, camera.transform.eulerAngles.y, 3);
    }

    [Fact]
    public void JianbianIgnoresAnotherMeshAndCollisionsWhileFadingAndCanStayTransparent()
    {
        Mesh mesh = new Mesh();
        jianbian fade = FadingCube(mesh);
        fade.destroyAfterFade = false;
        Renderer renderer = fade.GetComponent<Renderer>();
        Host.Frame(0.5f);
        // A fresh Mesh is a different object from the cube's mesh, so the alpha stays 1 and only
        // the first of the two logged lines appears, once.
        Host.Collide(fade.gameObject, MeshPiece(new Mesh(), null));
        Host.Frame(0.5f);
        Assert.Equal(1f, renderer.material.color.a);
        Assert.Equal(1, Logged("形状不匹配，不执行消失逻辑。"));
        Host.Collide(fade.gameObject, MeshPiece(mesh, null));
        Host.Frame(0.5f);
        // This collision comes while the fade runs. The matching line is still counted once, and
        // with destroyAfterFade off the jianbian survives at alpha 0.
        Host.Collide(fade.gameObject, MeshPiece(mesh, null));
        Frames(4, 0.5f);
        Assert.Equal(1, Logged("形状匹配成功！开始渐变消失..."));
        Assert.Equal(0f, renderer.material.color.a);
        Assert.NotNull(Object.FindObjectOfType<jianbian>());
    }

    [Fact]
    public void SlotStaysHiddenForAnotherSpriteAndOnceDone()
    {
        Sprite circle = new Sprite();
        GameObject slot = Piece("Slot", circle);
        slot.AddComponent<jianbian2D>().destroyAfterFade = false;
        SpriteRenderer sprite = slot.GetComponent<SpriteRenderer>();
        Host.Frame(0.5f);
        // The Square's sprite differs from the slot's circle. After 2 s of frames, the slot is
        // still at alpha 0.
        Host.Trigger(Piece("Square", new Sprite()), slot);
        Frames(4, 0.5f);
        Assert.Equal(0f, sprite.color.a);
        GameObject player = Piece("Player", circle);
        // Three touches with the matching sprite, each followed by 2 s of frames, must still leave
        // alpha 0 and keep the component alive.
        for (int touch = 0; touch < 3; touch++)
        {
            Host.Trigger(player, slot);
            Frames(4, 0.5f);
        }
        Assert.Equal(0f, sprite.color.a);
        Assert.NotNull(Object.FindObjectOfType<jianbian2D>());
    }

    [Fact]
    public void PlayerIgnoresGuDingMeshlessAndSpritelessTouchesAndStaysLockedUntilReset()
    {
        GameObject player = Piece("Player", null);
        player.AddComponent<Animator>();
        mask_centre piece = player.AddComponent<mask_centre>();
        SpriteRenderer look = player.GetComponent<SpriteRenderer>();
        count_down timer = Timer(new GameObject("Timer"));
        // After the 0.5 s frame the timer reads 59.5. No frames run between the touches below, so
        // any change to currentTime comes only from bonuses.
        Host.Frame(0.5f);
        GameObject guDing = MeshPiece(new Mesh(), new Sprite());
        guDing.tag = "GuDing";
        // The GuDing-tagged piece, the sprite-only Flat and the SpriteRenderer-less Bare must all
        // be skipped without errors, a sprite change or a bonus.
        Host.Collide(player, guDing);
        Host.Trigger(player, guDing);
        Host.Collide(player, Piece("Flat", new Sprite()));
        GameObject bare = new GameObject("Bare");
        bare.AddComponent<Collider>();
        bare.AddComponent<MeshFilter>().sharedMesh = new Mesh();
        Host.Collide(player, bare);
        Host.Trigger(player, bare);
        Assert.Equal("", Errors);
        Assert.Null(look.sprite);
        Assert.Equal(59.5f, timer.currentTime);
        Sprite circle = new Sprite();
        Sprite square = new Sprite();
        Host.Collide(player, MeshPiece(new Mesh(), circle));
        // The circle piece sets the sprite and adds 5 (64.5). The square is refused while locked,
        // so neither the sprite nor the time changes.
        Host.Collide(player, MeshPiece(new Mesh(), square));
        Assert.Same(circle, look.sprite);
        Assert.Equal(64.5f, timer.currentTime);
        piece.ResetLock();
        // After ResetLock, the square is taken and adds another 5: 64.5 + 5 = 69.5.
        Host.Collide(player, MeshPiece(new Mesh(), square));
        Assert.Same(square, look.sprite);
        Assert.Equal(69.5f, timer.currentTime);
    }
}
