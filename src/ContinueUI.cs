/*
 * Runs a ten-second continue panel. It shows the remaining time as a rounded number and reveals a
 * no-continue button after two seconds. Reaching zero or declining posts TimeOver and hides the
 * panel, while accepting asks the game controller for a reward video instead.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DemoObserver;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class ContinueUI : MonoBehaviour
{
    [SerializeField] private GameObject _noContinue;
    [SerializeField] private GameObject _timeCountdown;
    
    private Text _timeCountdownText;

    private float _timeLeft;
    
    // Start is called before the first frame update
    void Start()
    {
        _noContinue.SetActive(false);
        _timeCountdownText = _timeCountdown.GetComponent<Text>();
        
        _timeLeft = 10.0f;  
        
        StartCoroutine(ShowNoContinueButton());
    }

    // Update is called once per frame
    void Update()
    {
        // Counts down from 10, so with 9.4 s left the label shows 9. At zero the time is clamped,
        // so the label written this frame reads 0.
        _timeLeft -= Time.deltaTime;
        if (_timeLeft <= 0)
        {
            _timeLeft = 0;
            this.PostEvent(EventID.TimeOver);
            gameObject.SetActive(false);
        }
        _timeCountdownText.text = Mathf.Round(_timeLeft).ToString();
    }

    IEnumerator ShowNoContinueButton()
    {
        yield return new WaitForSeconds(2.0f);
        _noContinue.SetActive(true);
    }

    public void ContinueGame()
    {
        GameController.Instance.ShowRewardVideo();
        gameObject.SetActive(false);
    }
    
    public void NoContinue()
    {
        this.PostEvent(EventID.TimeOver);
        gameObject.SetActive(false);
    }
    
    /// <summary>
    /// Restores the starting state for a reused panel, because Start does not run again when the
    /// panel is reactivated.
    /// </summary>
    public void ResetScreen()
    {
        _noContinue.SetActive(false);
        _timeLeft = 10.0f;
        StartCoroutine(ShowNoContinueButton());
    }
}
