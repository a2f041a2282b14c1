/*
 * Captures the loaded scene's root object and skybox so they can be hidden and shown again. Sets
 * the global time scale as the product of two factors. Load must run before Show has anything to
 * toggle.
 */
using UnityEngine;

class Scene
{
    public const string SCENE_GROUP = "scene_group";

    public float timeScaleBase
    {
        get;
        set;
    }

    public float timeScaleLocal
    {
        get;
        set;
    }

    private GameObject sceneObj = null;
    private Material skyboxMtrl = null;

    public Scene()
    { }

    public void Load()
    {
        timeScaleBase = 1.0f;
        timeScaleLocal = 1.0f;
        sceneObj = SceneMngr.GetInstance().FindSceneObj(SCENE_GROUP);
        skyboxMtrl = RenderSettings.skybox;
    }

    public void Unload()
    {
        timeScaleBase = 1.0f;
        timeScaleLocal = 1.0f;
        // Applying both factors after resetting them to 1 restores Time.timeScale to 1 on unload.
        ScaleTime();
        sceneObj = null;
        skyboxMtrl = null;
    }

    public void Show(bool show)
    {
        if (show)
        {
            if (sceneObj != null)
            {
                sceneObj.SetActive(true);
            }
            if (skyboxMtrl != null)
            {
                RenderSettings.skybox = skyboxMtrl;
            }
        }
        else
        {
            if (sceneObj != null)
            {
                sceneObj.SetActive(false);
            }
            if (skyboxMtrl != null)
            {
                RenderSettings.skybox = null;
            }
        }
    }

    /// <summary>
    /// E.g. base 1 and local 0.5 give a time scale of 0.5. Load resets both factors but does not
    /// apply them.
    /// </summary>
    public void ScaleTime()
    {
        Time.timeScale = timeScaleBase * timeScaleLocal;
    }
}
