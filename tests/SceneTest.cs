/*
 * Gives every rule test a fresh scene and its own console capture, plus builders for commonly
 * needed objects. The constructor resets Host before redirecting Console. xUnit builds one
 * instance per test, so Logged and Errors see only that test's output. The builders layer on each
 * other: MeshPiece extends Piece, and Checkpoint adds Timer's parts to a Piece.
 */
using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

// The stand-in's scene is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class SceneTest
{
    private readonly StringWriter log = new StringWriter();
    private readonly StringWriter errors = new StringWriter();

    protected SceneTest()
    {
        // Host is reset first so no object, scene or key from an earlier test leaks in.
        Host.Reset();
        Console.SetOut(log);
        Console.SetError(errors);
    }

    protected static void Frames(int count, float deltaTime)
    {
        for (int i = 0; i < count; i++) Host.Frame(deltaTime);
    }

    /// <summary>
    /// Counts whole lines equal to the text, so a line that merely contains it, or a text that
    /// spans two lines, is not counted.
    /// </summary>
    protected int Logged(string line) => log.ToString().Split(Environment.NewLine).Count(l => l == line);

    protected string Errors => errors.ToString();

    protected static void Near(float x, float y, float z, Vector3 actual)
    {
        // Each component is compared to three decimal places, which absorbs float error in
        // rotations and normalised vectors.
        Assert.Equal(x, actual.x, 3);
        Assert.Equal(y, actual.y, 3);
        Assert.Equal(z, actual.z, 3);
    }

    protected static GameObject MainCamera(float yaw)
    {
        GameObject camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.transform.rotation = Quaternion.Euler(0f, yaw, 0f);
        return camera;
    }

    protected static GameObject Piece(string name, Sprite sprite)
    {
        GameObject piece = new GameObject(name);
        // The sprite may be null, which the tests use for pieces with no shape yet.
        piece.AddComponent<SpriteRenderer>().sprite = sprite;
        piece.AddComponent<Collider>();
        return piece;
    }

    protected static GameObject MeshPiece(Mesh mesh, Sprite sprite)
    {
        GameObject piece = Piece("Mesh Piece", sprite);
        piece.AddComponent<MeshFilter>().sharedMesh = mesh;
        return piece;
    }

    protected static count_down Timer(GameObject holder)
    {
        count_down timer = holder.AddComponent<count_down>();
        // The timer's text field is wired to a TextMeshProUGUI on the same object.
        timer.textMeshProUGUI = holder.AddComponent<TextMeshProUGUI>();
        return timer;
    }

    // Tagged GuDing, as in a level, so that the player's own mask_centre ignores it.
    protected static GameObject Checkpoint()
    {
        GameObject checkpoint = Piece("Checkpoint", null);
        checkpoint.tag = "GuDing";
        // The timer and ChangeSpriteAlpha share the object with the SpriteRenderer and Collider
        // from Piece.
        Timer(checkpoint);
        checkpoint.AddComponent<ChangeSpriteAlpha>();
        return checkpoint;
    }

    protected static jianbian FadingCube(Mesh mesh)
    {
        GameObject cube = new GameObject("Cube");
        cube.AddComponent<MeshFilter>().sharedMesh = mesh;
        // The cube gets a single Standard-shader material, whose colour alpha the fade tests read.
        cube.AddComponent<MeshRenderer>().sharedMaterials = new[] { new Material(Shader.Find("Standard")) };
        jianbian fade = cube.AddComponent<jianbian>();
        fade.TextMeshPro = cube.AddComponent<TextMeshPro>();
        return fade;
    }
}
