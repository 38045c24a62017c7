/*
 * Shows a loading screen that loads the scene named by level in the background while a train
 * slides across and two bars fill. Start begins the load with activation held back, _Loading
 * copies its progress into Image, and a nine-second tween fills fill. FixedUpdate switches scenes
 * once both are done, turning on blackImage first.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening.Plugins.Options;
using DG.Tweening.Core;

public class LoadingScene : MonoBehaviour
{
    public Image Image;
    public Image fill;
    AsyncOperation async;
    public Image blackImage;
    public bool start;
    public string level;
    float n;
    int value;

    bool barFilled = false;
    bool sceneLoaded = false;

    public GameObject train;
    public GameObject position1;
    public GameObject position2;

    public int id = 1;
    void Start()
    {
        barFilled = false;
        sceneLoaded = false;

        // Reset to 1 so the tweens and Invoke delays here still run if the previous scene paused
        // time.
        Time.timeScale = 1;

        train.transform.localPosition = position1.transform.localPosition;
        train.transform.DOLocalMove(position2.transform.localPosition, 8).SetEase(Ease.Linear);


        fill.DOFillAmount(0, 0).OnComplete(() =>
        {
            async = SceneManager.LoadSceneAsync(level);
            // While activation is held, Unity stops progress at 0.9, which is why _Loading treats
            // 0.9 as loaded.
            async.allowSceneActivation = false;
            _Loading();
        });

        fill.DOFillAmount(1, 9).SetEase(Ease.Linear).OnComplete(() => barFilled = true);

    }

    private void FixedUpdate()
    {
        // Both the nine-second bar and the load must finish; clearing the flags makes this fire
        // only once.
        if (barFilled && sceneLoaded)
        {
            barFilled = false;
            sceneLoaded = false;
            Invoke("activation", 0.2f);
            Invoke("onblackscreen", 0);
        }
    }

    void Awake()
    {
        if(id != 1)
        {
            ZalrefenSdk.Instance.HideBanner();
        }
    }

    public void _Loading()
    {

        if (async.progress >= 0.9f)
        {
            Image.DOFillAmount(1, 0).OnComplete(() => sceneLoaded = true).WaitForCompletion();
        }

        else
        {
            Image.DOFillAmount(async.progress, 0).OnComplete(() => Invoke("_Loading", 0)).WaitForCompletion();
        }
    }

    void activation()
    {
        async.allowSceneActivation = true;
    }

    void onblackscreen()
    {
        blackImage.gameObject.SetActive(true);
    }
}
