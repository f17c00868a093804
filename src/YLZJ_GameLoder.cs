/*
 * Loading screen that survives scene changes. Awake sets portrait orientation and a 120 fps target
 * without vsync, then starts GetText. After 0.2 s, GetText clears the red-packet flag in both the
 * static field and the saved data, saves, and starts LoadScene. Update draws _currProgress on the
 * slider and label, and quits on Android's back key.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class YLZJ_GameLoder : MonoBehaviour {
    public static bool isOpenRedPacket = false;
    private float delaty = 0.3f;

    private string _url;
    private string projectID;
    public Slider _proSlider;
    public Text txtLoad;
    private AsyncOperation _async;
    private int _currProgress = 0;
    public static GameObject uiObj;

    private YLZJ_GameData gameData;

    private string scenceName;

    void Awake()
    {
        Screen.orientation = ScreenOrientation.Portrait;
        // Keeps this object, and the LoadScene coroutine it runs, alive when the game scene
        // activates.
        DontDestroyOnLoad(this);
        Init();
    }

    // Use this for initialization
    void Start () {
        // Start follows Awake, which has already started GetText. The 0.2 s wait in GetText means
        // LoadScene assigns _async only after this reset.
        _currProgress = 0;
        _async = null;
    }

    void Init()
    {
        QualitySettings.vSyncCount = 0;
        Application.targetFrameRate = 120;
        StartCoroutine("GetText");
    }

    void LoadNextScence()
    {
        SceneManager.LoadScene("YLZJGameScence");
    }

    private void InitRank()
    {
    }

    private IEnumerator GetText()
    {
        yield return new WaitForSeconds(0.2f);
        isOpenRedPacket = false;
        Singleton<YLZJ_DataManager>.Instance.data.isOpenRedPacket = false;
        Singleton<YLZJ_DataManager>.Instance.SaveByJson();
        StartCoroutine("LoadScene");
        StopCoroutine("GetText");
    }

    private IEnumerator UpdateRankInfoDelay()
    {
        yield return new WaitForSeconds(60);
        InitRank();
    }

    public void OnGameExit()
    {
        Application.Quit();
    }

    private IEnumerator LoadScene()
    {
        _async = SceneManager.LoadSceneAsync("YLZJGameScence");
        _async.allowSceneActivation = false;
        int tmp = 0;
        // With activation held back, Unity stops progress at 0.9, so this loop then ends. For
        // example, progress 0.45 sets tmp to 45, and the shown value climbs one step per frame up
        // to it.
        while (_async.progress < 0.9f)
        {
            tmp = (int)(_async.progress * 100);

            while (_currProgress < tmp)
            {
                _currProgress++;
                yield return new WaitForEndOfFrame();
            }
            // Waits a frame even when the shown value has caught up, so loading can move on.
            yield return null;
        }

        // After real loading is done, the shown value still climbs one per frame to 100, so the
        // bar reaches 100% before the scene activates.
        tmp = 100;

        while (_currProgress < tmp)
        {

            _currProgress++;
            yield return new WaitForEndOfFrame();
        }

        _async.allowSceneActivation = true;
    }

	// Update is called once per frame
	void Update () {
        if(Application.platform == RuntimePlatform.Android)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                OnGameExit();
            }
        }
        
        // Drawn only when a slider is assigned, and txtLoad must then be set as well.
        if (_proSlider != null)
        {
            _proSlider.value = _currProgress / 100f;
            txtLoad.text = "加载中。。。" + _currProgress + "%";
        }
    }

    public struct ResultObj
    {
        public string code;
        public string data;
    }
}
