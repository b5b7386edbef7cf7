// The start: one small scene holding all ten scripts, set as the Inspector would set it, played in
// stages on the engine stand-in. This file does the engine's part: frames, input and contacts.
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        // SceneManager.LoadScene throws for a name missing from this list, so both scenes that may
        // be loaded later are registered before any script runs.
        Host.ScenesInBuild.Add("GameWin");
        Host.ScenesInBuild.Add("GameOver");

        GameObject camera = new GameObject("Main Camera");
        // Camera.main looks the camera up by this tag, so without it a script asking for the main
        // camera would get null.
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<camre_zhuan>();

        // The pickup and the slot share this one circle sprite while the player starts as a
        // square, so the sprite name printed after the pickup stage shows whether the player's
        // sprite changed.
        Sprite circle = new Sprite { name = "circle" };
        GameObject player = Piece("Player", new Sprite { name = "square" });
        player.tag = "Player";
        Animator animator = player.AddComponent<Animator>();
        player.AddComponent<mask_centre>().isScrew = true;
        player.AddComponent<CombinedMovement>();

        GameObject hud = new GameObject("HUD");
        // This one HUD text is handed to the checkpoint's count_down below, and the last stages
        // print it back as the game timer.
        TextMeshProUGUI hudText = hud.AddComponent<TextMeshProUGUI>();
        CountdownProgressBar bar = hud.AddComponent<CountdownProgressBar>();
        // Fields set after AddComponent miss Awake, which the host runs inside AddComponent, but
        // they are in place for Start, which waits for the first frame.
        bar.progressBarImage = hud.AddComponent<Image>();
        hud.AddComponent<CountdownToWin>();

        GameObject checkpoint = Piece("Checkpoint", null);
        checkpoint.tag = "GuDing";
        count_down timer = checkpoint.AddComponent<count_down>();
        timer.textMeshProUGUI = hudText;
        checkpoint.AddComponent<ChangeSpriteAlpha>();

        GameObject pickup = Piece("Pickup", circle);
        // The pickup also carries a mesh named Circle, a Mesh separate from the one the cubes
        // share.
        pickup.AddComponent<MeshFilter>().sharedMesh = new Mesh { name = "Circle" };

        GameObject slot = Piece("Slot", circle);
        jianbian2D slotFade = slot.AddComponent<jianbian2D>();
        slotFade.TextMeshPro = slot.AddComponent<TextMeshPro>();

        // Both cubes get this same Mesh instance, as the mesh test in JobTests gives its two
        // pieces one mesh.
        Mesh cubeMesh = new Mesh { name = "Cube" };
        GameObject cube = Cube("Cube", cubeMesh);
        // Renderer.material copies element 0 of sharedMaterials, so the cube needs this
        // one-material array before any script reads material; an empty array would throw
        // IndexOutOfRangeException.
        cube.AddComponent<MeshRenderer>().sharedMaterials = new[] { new Material(Shader.Find("Standard")) };
        jianbian cubeFade = cube.AddComponent<jianbian>();
        cubeFade.TextMeshPro = cube.AddComponent<TextMeshPro>();
        cube.AddComponent<ChuFa>();
        // The second cube has only a mesh and a collider, with no renderer or scripts, so it just
        // receives the contacts.
        GameObject otherCube = Cube("Other Cube", cubeMesh);

        // This first frame runs Start on every script added so far, before any input is given.
        Host.Frame(0.1f);
        Show("scene started: HUD " + hudText.text + ", bar fill " + bar.progressBarImage.fillAmount);

        Stage("T, then the axes in fixed mode, then R");
        // A pressed key is cleared at the end of the next frame, so T counts only in the first of
        // the three frames, while the axes set here hold for all three until set back to 0.
        Host.Press(KeyCode.T);
        Host.SetAxis("Horizontal", 1f);
        Host.SetAxis("Vertical", 1f);
        Run(3, 0.5f);
        Vector3 moved = player.transform.position;
        Host.SetAxis("Horizontal", 0f);
        Host.SetAxis("Vertical", 0f);
        Host.Press(KeyCode.R);
        Run(2, 0.5f);
        // Host.Labels[0] is the first label drawn in the latest frame, because the list is emptied
        // before each frame's OnGUI pass.
        Show("fixed mode: offset to " + Text(moved) + ", after R " + Text(player.transform.position) + ", yaw " + player.transform.eulerAngles.y.ToString("F0") + ", label " + Host.Labels[0]);

        Stage("T, then the axes in free mode");
        Host.Press(KeyCode.T);
        Host.SetAxis("Horizontal", 1f);
        Run(2, 0.5f);
        Host.SetAxis("Horizontal", 0f);
        Show("free mode: moved to " + Text(player.transform.position) + ", yaw " + player.transform.eulerAngles.y.ToString("F0") + ", label " + Host.Labels[0]);

        Stage("Space");
        Host.Press(KeyCode.Space);
        Run(1, 0.15f);
        // Read after one 0.15 s frame to catch the turn midway; eulerAngles reports yaw in 0..360,
        // so a turn to the left reads as values below 360 rather than negative ones.
        float halfway = camera.transform.eulerAngles.y;
        Run(5, 0.15f);
        Show("camera yaw 0 -> " + halfway.ToString("F1") + " -> " + camera.transform.eulerAngles.y.ToString("F1"));

        Stage("the player touches the pickup");
        // Contacts are delivered at once, outside any frame, so the difference between before and
        // after comes from the contact alone.
        float before = timer.currentTime;
        Host.Collide(player, pickup);
        Show("player sprite " + player.GetComponent<SpriteRenderer>().sprite + ", animator on " + animator.enabled + ", time left " + before.ToString("F2") + " -> " + timer.currentTime.ToString("F2"));

        Stage("the player enters the slot twice");
        SpriteRenderer slotSprite = slot.GetComponent<SpriteRenderer>();
        // Host.Trigger calls OnTriggerEnter on both the player and the slot, each with the other's
        // Collider, which Piece added.
        Host.Trigger(player, slot);
        Run(4, 0.5f);
        Show("slot appeared: alpha " + slotSprite.color.a);
        // The second entry into the same slot comes after 2 s of frames.
        Host.Trigger(player, slot);
        Run(2, 0.5f);
        Show("slot fading: alpha " + slotSprite.color.a + ", text " + slotFade.TextMeshPro.text);
        Run(2, 0.5f);
        // A destroyed component leaves the scene only at the end of the frame it was destroyed in,
        // so FindObjectOfType gives null only after that frame has ended.
        Show("slot done: still in the scene " + (UnityEngine.Object.FindObjectOfType<jianbian2D>() != null));

        Stage("the player enters the checkpoint");
        SpriteRenderer flash = checkpoint.GetComponent<SpriteRenderer>();
        // before is read again here because frames have run since the pickup stage.
        before = timer.currentTime;
        Host.Trigger(player, checkpoint);
        Show("time left " + before.ToString("F2") + " -> " + timer.currentTime.ToString("F2") + ", checkpoint alpha " + flash.color.a);
        Run(2, 0.5f);
        Show("checkpoint fading: alpha " + flash.color.a);
        Run(3, 0.5f);
        Show("checkpoint faded: alpha " + flash.color.a);

        Stage("the cubes collide twice");
        // Both contacts arrive in the same gap between frames.
        Host.Collide(cube, otherCube);
        Host.Collide(cube, otherCube);
        Run(2, 0.5f);
        Show("cube fading: alpha " + cube.GetComponent<Renderer>().material.color.a + ", render queue " + cube.GetComponent<Renderer>().material.renderQueue + ", text " + cubeFade.TextMeshPro.text);
        Run(2, 0.5f);
        Show("cube done: still in the scene " + (UnityEngine.Object.FindObjectOfType<jianbian>() != null));

        Stage("the timers run out");
        // Eleven 5 s frames add 55 s, taking the host's game time from 13 s to 68 s; the last
        // three frames bring it to 83 s.
        Run(11, 5f);
        Show("bar fill " + bar.progressBarImage.fillAmount + ", loaded scene " + Host.LoadedScene + ", game timer " + hudText.text);
        Run(3, 5f);
        Show("game timer " + hudText.text + ", loaded scene " + Host.LoadedScene);
    }

    /// <summary>
    /// Every piece gets a SpriteRenderer, even when the sprite is null, and a Collider, which
    /// Host.Trigger passes to the other side of the contact.
    /// </summary>
    private static GameObject Piece(string name, Sprite sprite)
    {
        GameObject piece = new GameObject(name);
        piece.AddComponent<SpriteRenderer>().sprite = sprite;
        piece.AddComponent<Collider>();
        return piece;
    }

    /// <summary>
    /// Cubes get a MeshFilter and a Collider but no renderer; the caller adds one where it is
    /// needed.
    /// </summary>
    private static GameObject Cube(string name, Mesh mesh)
    {
        GameObject cube = new GameObject(name);
        cube.AddComponent<MeshFilter>().sharedMesh = mesh;
        cube.AddComponent<Collider>();
        return cube;
    }

    /// <summary>
    /// Game time grows by frames times deltaTime, so Run(3, 0.5f) adds 1.5 s.
    /// </summary>
    private static void Run(int frames, float deltaTime)
    {
        for (int i = 0; i < frames; i++) Host.Frame(deltaTime);
    }

    private static void Stage(string name) => Console.WriteLine("== " + name);

    private static void Show(string line) => Console.WriteLine(">> " + line);

    /// <summary>
    /// Each coordinate is written with two decimals, in the current culture's number format.
    /// </summary>
    private static string Text(Vector3 v) => "(" + v.x.ToString("F2") + ", " + v.y.ToString("F2") + ", " + v.z.ToString("F2") + ")";
}
