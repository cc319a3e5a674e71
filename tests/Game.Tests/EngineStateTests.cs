/*
 * Runs game components through EngineHost frames, camera renders, input and 2D physics queries.
 * Serialized private fields are set with SetField from TestSupport, and the object is kept
 * inactive meanwhile, so the fields are in place before the component's activation callbacks run.
 * Covered are the camera flash image effect, frame swaps of a texture animation, the slicing trail
 * following the mouse, where the shoot-to-blow collider sits, and callbacks fired when animation
 * clips end. The orthographic camera from CreateMainCamera maps one screen pixel to one world
 * unit, and the pointer and physics assertions are traced with that scale.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;
using static TestSupport;

/// <summary>
/// The game's own scripts on the engine stand-in's state-keeping parts: the photo flash drawn through the camera's
/// image effect, a texture animation on a renderer's own material, the slicing trail following the pointer through
/// the main camera, the shoot-to-blow collider ahead in phase, and reveal/scream sequences driven by animation clips.
/// </summary>
public class EngineStateTests
{
    #region Helpers

    /// <summary>An orthographic camera tagged MainCamera, as the scenes hold (half height 384 on a 1024x768 screen).</summary>
    private static Camera CreateMainCamera(Vector3 position)
    {
        GameObject go = new GameObject("MainCamera");
        go.tag = "MainCamera";
        go.transform.position = position;
        Camera camera = go.AddComponent<Camera>();
        camera.orthographic = true;
        // A half height of 384 over a 768-pixel screen gives one world unit per pixel.
        camera.orthographicSize = 384f;
        return camera;
    }
    #endregion

    [Fact]
    public void PhotoFlashFadesOneStepPerRenderedFrameWhileThePictureReachesTheTarget()
    {
        EngineHost.Reset();
        Camera camera = CreateMainCamera(new Vector3(0f, 0f, -10f));
        // A solid red clear into a 4x4 target shows in the final pixel whether the flash still
        // tints the picture.
        camera.clearFlags = CameraClearFlags.SolidColor;
        camera.backgroundColor = Color.red;
        camera.targetTexture = new RenderTexture(4, 4, 24);
        Material flash = new Material(Shader.Find("Flash"));
        // The material is set while the camera object is inactive, so CameraPostProcessing has it
        // before it is enabled.
        camera.gameObject.SetActive(false);
        CameraPostProcessing post = camera.gameObject.AddComponent<CameraPostProcessing>();
        SetField(post, "m_Material", flash);
        camera.gameObject.SetActive(true);

        post.ShowPhotoFlash(0.6f, 0.6f);
        List<float> sent = new List<float>();
        for (int i = 0; i < 6; i++)
        {
            // Each Render advances the flash by one step. The material's _Intensity is read after
            // each render.
            camera.Render();
            sent.Add(flash.GetFloat("_Intensity"));
        }

        // Transparency falls first (1 - 0.6, then 1 - 0.3), then the intensity (0.6, 0.3); once it is spent the
        // frames are copied without the material, which keeps its last value.
        Assert.Equal(new[] { 0.4f, 0.7f, 0.6f, 0.3f, 0.3f, 0.3f }, sent.ConvertAll(v => (float)System.Math.Round(v, 3)));
        Assert.True(post.Intensity <= 0f);
        RenderTexture.active = camera.targetTexture;
        Texture2D shot = new Texture2D(4, 4, TextureFormat.RGB24, false);
        shot.ReadPixels(new Rect(0f, 0f, 4f, 4f), 0, 0);
        // The centre pixel is pure red: once the flash is spent, frames reach the target untinted.
        Assert.Equal(Color.red, shot.GetPixel(2, 2));
    }

    [Fact]
    public void TextureAnimationSwapsFramesOnTheRendererOwnMaterialOnly()
    {
        EngineHost.Reset();
        Material shared = new Material(Shader.Find("Unlit/Transparent"));
        List<Texture2D> frames = new List<Texture2D> { new Texture2D(1, 1), new Texture2D(1, 1), new Texture2D(1, 1) };
        GameObject go = new GameObject("Animated");
        go.SetActive(false);
        MeshRenderer renderer = go.AddComponent<MeshRenderer>();
        // The shared material starts with no texture, so any texture found on it later would show
        // the animation wrote to the shared asset.
        renderer.sharedMaterial = shared;
        ShaderTextureAnimation animation = go.AddComponent<ShaderTextureAnimation>();
        SetField(animation, "m_Textures", frames);
        SetField(animation, "m_Renderer", renderer);
        SetField(animation, "m_TextureName", "_MainTex");
        go.SetActive(true);

        EngineHost.RunFrame(0.05f);
        // After the first 0.05 s frame, the first texture is on the renderer's own material, while
        // the shared one stays empty.
        Assert.Same(frames[0], renderer.material.GetTexture("_MainTex"));
        Assert.Null(shared.GetTexture("_MainTex"));
        Assert.NotSame(shared, renderer.sharedMaterial);

        // 10 frames a second: one swap per 0.1 s, wrapping round the list.
        EngineHost.RunFrames(3, 0.1f);
        Assert.Same(frames[2], renderer.material.GetTexture("_MainTex"));
        EngineHost.RunFrame(0.1f);
        // One more 0.1 s step moves from the last texture back to the first.
        Assert.Same(frames[0], renderer.material.GetTexture("_MainTex"));
    }

    [Fact]
    public void SlicingTrailFollowsThePointerInWorldSpaceAndArmsItsColliderOnlyOnPress()
    {
        EngineHost.Reset();
        CreateMainCamera(new Vector3(0f, 100f, -10f));
        GameObject go = new GameObject("Trail");
        TrailObject trail = go.AddComponent<TrailObject>();
        // TrailObject supplies its own BoxCollider2D and TrailRenderer, and the collider is off
        // until the button is pressed.
        BoxCollider2D collider = go.GetComponent<BoxCollider2D>();
        Assert.NotNull(go.GetComponent<TrailRenderer>());
        Assert.False(collider.enabled);
        trail.Enabled = true;

        // Screen (612, 384) is 100 units right of the centre of a 1024x768 screen seen at half height 384.
        EngineHost.SetMouse(new Vector3(612f, 384f, 0f), true);
        EngineHost.RunFrame();
        // The camera is at y 100, so screen y 384 maps to world y 100. The trail is kept at z -50.
        Assert.Equal(new Vector3(100f, 100f, -50f), go.transform.position);
        // Holding the button enables the collider.
        Assert.True(collider.enabled);

        EngineHost.SetMouse(new Vector3(512f, 0f, 0f), true);
        EngineHost.RunFrame();
        // Screen (512, 0): x is 512 - 512 = 0, and y is 100 - 384 = -284.
        Assert.Equal(new Vector3(0f, -284f, -50f), go.transform.position);
    }

    [Fact]
    public void ShootToBlowLaggingColliderSitsAtThePredictedHeightUntilTheBubbleStops()
    {
        EngineHost.Reset();
        GameObject lane = new GameObject("Lane");
        lane.transform.position = new Vector3(300f, 0f, 0f);
        GameObject endAnchor = new GameObject("EndHeight");
        endAnchor.transform.position = new Vector3(0f, 900f, 0f);
        GameObject go = new GameObject("Bubble");
        // worldPositionStays is false, so the bubble sits at the lane's x of 300.
        go.transform.SetParent(lane.transform, false);
        BoxCollider2D lagging = go.AddComponent<BoxCollider2D>();
        lagging.size = new Vector2(40f, 40f);
        ShootToBlowBubbleContainer container = go.AddComponent<ShootToBlowBubbleContainer>();
        SetField(container, "m_LaggingBoxCollider", lagging);
        SetField(container, "m_EndHeightAnchor", endAnchor.transform);
        container.Initialize(2f);
        container.SetTimeOffset(1f);
        container.StartMoving();

        // Half a second after the start, both random starting bands leave the two heights well apart.
        EngineHost.RunFrames(6, 0.1f);
        Vector3 predicted = container.FindPositionAtTime();
        // The two heights differ by more than the collider's 40-unit height, so each overlap test
        // below can hit only one of them.
        Assert.True(Mathf.Abs(predicted.y - go.transform.position.y) > 40f);
        // The lagging collider is found at the predicted point, not at the bubble's own position.
        Assert.Same(lagging, Physics2D.OverlapPoint(predicted));
        Assert.Null(Physics2D.OverlapPoint(go.transform.position));
        RaycastHit2D hit = Physics2D.BoxCast(new Vector2(0f, predicted.y), new Vector2(10f, 10f), 0f, Vector2.right);
        Assert.Same(lagging, hit.collider);
        // The box's left edge is at 300 - 40 / 2 = 280. A 10-wide cast from x 0 touches it after
        // 280 - 5 = 275 units.
        Assert.Equal(275f, hit.distance, 3);

        container.StopMoving();
        // StopMoving puts the bubble at the end anchor's height of 900, and the cast along the
        // predicted height then hits nothing.
        Assert.Equal(900f, go.transform.position.y, 3);
        Assert.Null(Physics2D.BoxCast(new Vector2(0f, predicted.y), new Vector2(10f, 10f), 0f, Vector2.right).collider);
    }

    [Fact]
    public void RevealReportsItsIdWhenTheRevealClipEndsOrAtOnceWithoutClip()
    {
        EngineHost.Reset();
        GameObject go = new GameObject("Cover");
        Animation animation = go.AddComponent<Animation>();
        animation.AddClip(new AnimationClip { name = "Reveal", length = 0.5f }, "Reveal");
        GhoulleryReveal reveal = go.AddComponent<GhoulleryReveal>();
        List<string> completed = new List<string>();
        reveal.m_RevealCompleteDelegate = id => completed.Add(id);

        reveal.Reveal("cover-2");
        // 0.4 s into the 0.5 s Reveal clip: no callback yet.
        EngineHost.RunFrames(4, 0.1f);
        Assert.Empty(completed);
        Assert.True(animation.IsPlaying("Reveal"));
        // At 0.6 s the clip is over, and the id is reported once.
        EngineHost.RunFrames(2, 0.1f);
        Assert.Equal(new[] { "cover-2" }, completed);
        Assert.False(animation.isPlaying);

        GameObject bare = new GameObject("Bare");
        // This object is inactive and has no Animation. Reveal activates it and reports the id at
        // once, with no frame run.
        bare.SetActive(false);
        GhoulleryReveal plain = bare.AddComponent<GhoulleryReveal>();
        plain.m_RevealCompleteDelegate = id => completed.Add(id);
        plain.Reveal("bare-1");
        Assert.True(bare.activeSelf);
        Assert.Equal(new[] { "cover-2", "bare-1" }, completed);
    }

    [Fact]
    public void ScreamFollowsTheSpedUpBreathThenIdleFollowsTheScream()
    {
        EngineHost.Reset();
        GameObject character = new GameObject("Character");
        GameObject model = new GameObject("Model");
        model.transform.SetParent(character.transform, false);
        Animation animation = model.AddComponent<Animation>();
        animation.AddClip(new AnimationClip { name = "Takes breath", length = 2f }, "Takes breath");
        animation.AddClip(new AnimationClip { name = "Scream", length = 1f }, "Scream");
        // IdleNormal loops, so it can still be playing long after its 3 s length.
        animation.AddClip(new AnimationClip { name = "IdleNormal", length = 3f, wrapMode = WrapMode.Loop }, "IdleNormal");
        ScreamToBurstCharacterAnimationController controller = character.AddComponent<ScreamToBurstCharacterAnimationController>();
        int breathsDone = 0;

        controller.PlayScreamSequence(() => breathsDone++);
        // 0.2 s in, the breath is playing and has not called back.
        EngineHost.RunFrames(2, 0.1f);
        Assert.True(animation.IsPlaying("Takes breath"));
        Assert.Equal(0, breathsDone);

        // The 2 s breath at five times the speed is over after 0.4 s; the scream follows it.
        EngineHost.RunFrames(3, 0.1f);
        Assert.Equal(1, breathsDone);
        Assert.False(animation.IsPlaying("Takes breath"));
        Assert.True(animation.IsPlaying("Scream"));

        // 1.6 s in all. A scream starting by 0.5 s ends within its 1 s length, before this point,
        // and IdleNormal follows it.
        EngineHost.RunFrames(11, 0.1f);
        Assert.False(animation.IsPlaying("Scream"));
        Assert.True(animation.IsPlaying("IdleNormal"));
    }
}
