// The main scene "Start" as Unity would load it: the roots the code is handed, with GameFacade's
// serialized fields wired. Scenes are not written for this project, so this builder stands in for it.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class StartScene
{
    public static void Build()
    {
        new GameObject("GameAddSet").AddComponent<GameAddSet>();

        GameObject cameraObj = new GameObject("Main Camera");
        cameraObj.tag = "MainCamera";
        Camera camera = cameraObj.AddComponent<Camera>();
        camera.orthographic = true;
        camera.orthographicSize = 5;
        cameraObj.transform.position = new Vector3(0, 0, -10);

        new GameObject("EventSystem").AddComponent<EventSystem>();

        GameObject canvasObj = new GameObject("Canvas");
        Canvas canvas = canvasObj.AddComponent<Canvas>();
        canvasObj.AddComponent<CanvasScaler>();
        Image screenMask = NewChild(canvasObj, "ScreenMask").AddComponent<Image>();
        screenMask.color = new Color(0, 0, 0, 0);
        Image screenButtonMask = NewChild(canvasObj, "ScreenButtonMask").AddComponent<Image>();
        screenButtonMask.enabled = false;
        Image hutuiImg = NewChild(NewChild(canvasObj, "HuTui"), "Icon").AddComponent<Image>();

        GameObject spriteMask = new GameObject("SpriteMask");
        spriteMask.AddComponent<SpriteRenderer>();
        spriteMask.SetActive(false);

        // Unity deserializes a scene object's fields before its Awake: build "Scripts" inactive, then activate it.
        GameObject scripts = new GameObject("Scripts");
        scripts.SetActive(false);
        AudioManager audioManager = scripts.AddComponent<AudioManager>();
        audioManager.bgAudio = scripts.AddComponent<AudioSource>();
        audioManager.bgAudio.loop = true;
        audioManager.bgAudio.clip = Resources.Load<AudioClip>(AudioManager.clip_bgm);
        audioManager.bgAudio.Play(); // the scene's music source plays on awake
        audioManager.normalAudio = scripts.AddComponent<AudioSource>();
        audioManager.otherAudio = scripts.AddComponent<AudioSource>();
        scripts.AddComponent<LevelManager>();
        scripts.AddComponent<AdsManager>().hutuiImg = hutuiImg;
        GameFacade facade = scripts.AddComponent<GameFacade>();
        facade.screenMask = screenMask;
        facade.screenButtonMask = screenButtonMask;
        facade.spriteMask = spriteMask;
        facade.canvas = canvas;
        facade.mainCamera = camera;
        scripts.SetActive(true);
    }

    public static void Load()
    {
        UnityHost.RegisterScene("Start", Build);
        SceneManager.LoadScene("Start");
        UnityHost.Frame();
    }

    static GameObject NewChild(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform, false);
        return child;
    }
}
