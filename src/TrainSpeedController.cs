/*
 * Drives the speed of the spline followers from a slider, easing toward the slider value, and ties
 * engine volume and pitch to that speed. FixedUpdate moves currentValue toward targetValue, which
 * ValueChange copies from the slider, and writes it to every SplineFollow. A button cycles the
 * camera through camPos, blocking new moves until each one-second tween has had time to end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Battlehub.SplineEditor;
using DG.Tweening;

public class TrainSpeedController : MonoBehaviour
{
    public Transform camera;
    public Transform[] camPos;
    public Button camChangeBtn;
    public AudioSource audiosrc;

    private float lastSpeed;
    private float currentSpeed;
    public float speedLimit;
    public float targetValue;
    public float currentValue;
    public SplineFollow[] sp;
    public Slider trainSpeed;

    int countCamPos;
    bool muted;

    bool canChangeCamNow = true;

    private void Start()
    {
        for (int i = 0; i < sp.Length; i++)
        {
           sp[i].Speed = trainSpeed.value;
        }
        StartCoroutine(LateStart());
        audiosrc.volume = 0;
    }

    IEnumerator LateStart()
    {
        yield return new WaitForSeconds(0.5f);
        // Raised after half a second, so volume and pitch scale against 10 from then on.
        trainSpeed.maxValue = 10;



    }

    public void ChangeCamPos()
    {
        if(canChangeCamNow)
        {
            canChangeCamNow = false;
            // Starting from 0, the first press goes to camPos[1]; after the last entry the index
            // wraps to 0.
            countCamPos++;

            if (countCamPos < camPos.Length)
            {
                camera.DOMove(camPos[countCamPos].position, 1f).SetEase(Ease.Linear);
                camera.DORotate(camPos[countCamPos].eulerAngles, 1f).SetEase(Ease.Linear);


                StartCoroutine(CheckCamChange());
            }
            else
            {
                countCamPos = 0;

                camera.DOMove(camPos[countCamPos].position, 1f).SetEase(Ease.Linear);
                camera.DORotate(camPos[countCamPos].eulerAngles, 1f).SetEase(Ease.Linear);

              
                StartCoroutine(CheckCamChange());

            }
        }
      
    }

    private IEnumerator CheckCamChange()
    {
        yield return new WaitForSeconds(1f);
        canChangeCamNow = true;
    }

    bool once = true;
    private void FixedUpdate()
    {
        if (currentValue > 1 && !muted)
        {
            audiosrc.volume = 1;
        }

        else
        {
            audiosrc.volume = 0;
        }

        if (once)
        {
            once = false;
            // Added once here; ValueChange then updates the target on each slider change.
            trainSpeed.onValueChanged.AddListener((float a) => { ValueChange(); });
        }
        // At most 0.8 per second: going from 0 to a target of 10 takes 12.5 seconds.
        currentValue = Mathf.MoveTowards(currentValue, targetValue, Time.deltaTime * 0.8f);
        for (int i = 0; i < sp.Length; i++)
        {
            sp[i].Speed = currentValue;
        }
        if (!muted)
        {
            audiosrc.volume = currentValue / trainSpeed.maxValue;
        }
        // Pitch runs from 0.5 at rest to 1.5 at maxValue, tweened over half a second.
        audiosrc.DOPitch(currentValue / trainSpeed.maxValue + 0.5f, 0.5f);
    }

    public void ValueChange()
    {
        targetValue = trainSpeed.value;
    }

    public void MuteVolume()
    {

        muted = true;
        audiosrc.volume = 0f;

    }
}
