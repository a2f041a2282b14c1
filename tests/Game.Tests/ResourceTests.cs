/*
 * Checks resource and scene loading against the repository's content, which the constructor
 * switches to before each test. One test loads a text asset synchronously and parses it as an
 * empty JSON array; the other changes scene, steps engine frames until it is valid, and looks
 * objects up by path, also after the scene is cached.
 */
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class ResourceTests
{
    public ResourceTests()
    {
        TestGame.UseRepoContent();
    }

    [Fact]
    public void TextAssetLoadsFromContentFolder()
    {
        Res res = ResMngr.GetInstance().LoadSync("effect", "Effect/low_mem_effect_list");

        TextAsset text = Assert.IsType<TextAsset>(res.GetObject());
        Assert.Equal("[]", text.text.Trim());
        Assert.Empty(MiniJsonExtensions.arrayListFromJson(text.text));
    }

    [Fact]
    public void SceneChangeBecomesValidWithItsObjects()
    {
        SceneMngr scene = SceneMngr.GetInstance();
        scene.Load();
        scene.ChangeScene("home");
        Assert.False(scene.IsValid());

        // Scene loading finishes over frames; at most ten are run, and the assertion after the
        // loop fails if that is not enough.
        for (int i = 0; i < 10 && !scene.IsValid(); i++)
        {
            EngineLoop.Frame();
        }

        Assert.True(scene.IsValid());
        Assert.Equal(1f, scene.progress);
        GameObject cameraGroup = scene.FindSceneObj("camera_group");
        GameObject camera = scene.FindSceneObj("camera_group/camera");
        Assert.NotNull(cameraGroup);
        Assert.Same(cameraGroup.transform, camera.transform.parent);
        GameObject sceneGroup = scene.FindSceneObj("scene_group");
        Assert.NotNull(sceneGroup);

        // A cached scene still reaches its groups after they are hidden.
        scene.CacheScene();
        // Hiding the group checks that FindSceneObj on a cached scene still returns the same
        // inactive object.
        sceneGroup.SetActive(false);
        Assert.Same(sceneGroup, scene.FindSceneObj("scene_group"));
    }
}
