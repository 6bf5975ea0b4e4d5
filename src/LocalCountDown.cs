/*
 * Runs a one-second countdown from MaxTime that survives disabling and app restarts by keeping its
 * state in PlayerPrefs, under keys built from the GameObject name. On disable it saves the
 * wall-clock time and the remaining seconds. On enable, an unfinished timer is restored, with
 * elapsed real time subtracted, and then either completes at once or resumes ticking; a finished
 * timer restarts from MaxTime. Listeners hook OnTick, OnComplete and OnStateChanged, and GetTime
 * formats the remaining span.
 */
using System;
using System.Collections;
using UnityEngine;

public class LocalCountDown : MonoBehaviour
{
    public int MaxTime;
    public Action OnStateChanged;
    public Action OnComplete;
    public Action OnTick;
    public TimeSpan _timeCount;

    private TimeSpan _deltaTime = new TimeSpan(0, 0, 0, -1);
    private string _lastTime;
    private string _countTime;
    private string _done;

    public bool Done
    {
        // Defaults to done when no key exists, so the first enable starts a fresh countdown.
        get => PlayerPrefs.GetInt(_done, 1) == 1;
        set
        {
            PlayerPrefs.SetInt(_done, value ? 1 : 0);
            if (OnStateChanged != null)
                OnStateChanged();
        }
    }

    private void Awake()
    {
        // Two timers on objects with the same name share their saved state.
        _lastTime = name + "l";
        _countTime = name + "c";
        _done = name + "d";
    }

    private void OnEnable()
    {
        if (!Done)
        {
            RestoreCountDown();
            // Clears any running tick before resuming. RestoreCountDown may already have set Done,
            // and in that case nothing restarts.
            StopAllCoroutines();
            if (!Done)
                StartCountDown(false);
        }
        else
        {
            StartCountDown();
        }
    }

    public void StopAllCRT()
    {
        StopAllCoroutines();
    }

    private void OnDisable()
    {
        StopAllCoroutines();
        SaveCountDown();
    }

    public void StartCountDown(bool fromStart = true)
    {
        if (fromStart)
        {
            Done = false;
            _timeCount = TimeSpan.FromSeconds(MaxTime);
        }

        StartCoroutine(Tick());
    }

    private IEnumerator Tick()
    {
        while (true)
        {
            // One second is subtracted before the first wait, so MaxTime 60 shows 59 at once.
            // Completion fires once the count drops below zero, with no tick for that step.
            _timeCount = _timeCount.Add(_deltaTime);

            if (OnTick != null && _timeCount.TotalSeconds >= 0)
                OnTick();

            if (_timeCount.TotalSeconds < 0)
            {
                Done = true;
                StopAllCoroutines();
                if (OnComplete != null)
                    OnComplete();
            }

            yield return new WaitForSecondsRealtime(1);
        }
    }

    public string GetTime()
    {
        // Worked values: 125 s gives 2:05, 3725 s gives 1:02:05, and 90000 s (1 day 1 hour) gives
        // 25:00:00.
        if (_timeCount.TotalSeconds < 3600)
            return string.Format("{0}:{1:00}", _timeCount.Minutes, _timeCount.Seconds);

        if (_timeCount.TotalSeconds < 86400)
            return string.Format("{0}:{1:00}:{2:00}",
                _timeCount.Hours,
                _timeCount.Minutes,
                _timeCount.Seconds);

        return string.Format("{0}:{1:00}:{2:00}",
            _timeCount.Days * 24 + _timeCount.Hours,
            _timeCount.Minutes,
            _timeCount.Seconds);
    }

    private void SaveCountDown()
    {
        PlayerPrefs.SetString(_lastTime, DateTime.Now.ToString());
        // Fractional seconds are truncated when saved.
        PlayerPrefs.SetInt(_countTime, (int)_timeCount.TotalSeconds);
    }

    private void RestoreCountDown()
    {
        var timeSaved = GetTimeSaved();
        // A saved time in the future counts as zero elapsed.
        if (DateTime.Now > timeSaved)
            _timeCount = DateTime.Now - timeSaved;
        else
            _timeCount = new TimeSpan(0);

        var countSaved = PlayerPrefs.GetInt(_countTime);
        // A saved zero cannot be told apart from a missing key, so both restart from MaxTime.
        if (countSaved == 0)
            countSaved = MaxTime;

        // With 100 s saved and 30 s elapsed, the timer resumes at 70. With 120 s elapsed it
        // completes at once. Exactly equal resumes at zero, and the first tick then finishes it.
        if (_timeCount.TotalSeconds > countSaved)
        {
            Done = true;
            StopAllCoroutines();
            if (OnComplete != null)
                OnComplete();
        }
        else
        {
            _timeCount = TimeSpan.FromSeconds(countSaved - _timeCount.TotalSeconds);
        }
    }

    public DateTime GetTimeSaved()
    {
        var timeStr = PlayerPrefs.GetString(_lastTime);
        // With no saved time, now is used, which gives zero elapsed.
        if (timeStr == string.Empty)
            timeStr = DateTime.Now.ToString();
        return DateTime.Parse(timeStr);
    }
}
