/*
 * Shows the current stage and its progress as a fill bar with a whole-number percentage, and can
 * animate the bar between two percentages. Normally Start only displays saved progress; when
 * GameOver has set fromGameOver and the anim values first, Start shows the old value and, after
 * half a second of real time, adjustProgress lets Update move the bar toward the target at a fixed
 * rate.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;

public class GearScript : MonoBehaviour
{

    float tierProgress;


    bool decreaseAnim;
    bool increaseAnim;

    public float waitTime = 10f;
    public Text stageText;

    double targetPercent;
    double currentPercent;

    public bool fromGameOver;
    public double animFrom;
    public double animTo;
    public int stageOnlyForShowing;

    private Image progressBar;
    private Text progressText;
    private Animator gearAnimator;




    void Start()
    {
        int stage = PlayerGameData.current.stage;
        stageText.text = "STAGE " + stage.ToString();

        Debug.Log("PlayerGameData.current.stageProgress: " + PlayerGameData.current.stageProgress);
        this.tierProgress = PlayerGameData.current.stageProgress;

        if (fromGameOver)
        {
            // animFrom is a percentage, so dividing by 100 puts it in the 0 to 1 fill range.
            this.tierProgress = (float)(animFrom / 100.0f);
        }

        // init vars
        gearAnimator = this.transform.GetChild(1).gameObject.GetComponent<Animator>();
        // The gear stays still until adjustProgress enables the animator; children 0, 1 and 2 must
        // hold the bar image, the animator and the percent text.
        gearAnimator.enabled = false;

        progressBar = this.transform.GetChild(0).gameObject.GetComponent<Image>();
        progressBar.fillAmount = tierProgress;

        progressText = this.transform.GetChild(2).gameObject.GetComponent<Text>();
        currentPercent = System.Math.Truncate(tierProgress * 100);
        progressText.text = currentPercent.ToString() + "%";

        if (fromGameOver)
        {
            fromGameOver = false;
            // Shows stageOnlyForShowing instead of the saved stage, so a just-finished stage stays
            // on screen.
            stageText.text = "STAGE " + stageOnlyForShowing.ToString();
            
            StartCoroutine(waitBeforeAnim(0.5f));
            Debug.Log(tierProgress * 100);
        }
    }

    void Update()
    {
        if (increaseAnim)
        {
            increaseProgress(targetPercent);
        }

        if (decreaseAnim)
        {
            decreaseProgress(targetPercent);
        }
    }

    public void increaseProgress(double untilPercent)
    {
        // Stops once the truncated percent reaches the target: rising from 40 toward 55 ends when
        // tierProgress first reaches about 0.55.
        if (untilPercent <= currentPercent)
        {
            gearAnimator.Stop();
            increaseAnim = false;

            return;
        }

        // Moves 1/waitTime of the full bar per second; with the default 10 s, a 30-point rise
        // takes about 3 s.
        tierProgress += (1 / waitTime) * Time.deltaTime;
        updateGear();
    }

    public void decreaseProgress(double untilPercent)
    {
        if (untilPercent >= currentPercent)
        {
            gearAnimator.Stop();
            decreaseAnim = false;

            return;
        }

        tierProgress -= (1 / waitTime) * Time.deltaTime;
        updateGear();
    }

    void updateGear()
    {
        progressBar.fillAmount = tierProgress;
        currentPercent = System.Math.Truncate(tierProgress * 100);
        progressText.text = currentPercent.ToString() + "%";
    }

    IEnumerator waitBeforeAnim(float _time)
    {
        // The game over screen holds timeScale at 0, so the pause counts real time
        yield return new WaitForSecondsRealtime(_time);
        adjustProgress(animFrom, animTo);
    }

    public void adjustProgress(double _lastPercent, double _targetPercent)
    {
        // deltaTime stays 0 while timeScale is 0, so restoring it is what lets Update move the
        // bar.
        Time.timeScale = 1;
        _targetPercent = System.Math.Truncate(_targetPercent);
        _lastPercent = System.Math.Truncate(_lastPercent);

        // Equal truncated values start no animation and leave the animator disabled.
        if (_targetPercent > _lastPercent)
        {
            gearAnimator.enabled = true;
            increaseAnim = true;
            targetPercent = _targetPercent;
        }
        else if (_targetPercent < _lastPercent)
        {
            gearAnimator.enabled = true;
            decreaseAnim = true;
            targetPercent = _targetPercent;
        }
    }
}
