/*
 * Counts down from duration once per second on each enable, showing "ADS (n)" in adsLabel, then
 * respawns the player and regenerates food. Disabling stops the countdown, and re-enabling
 * restarts it from duration.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class ADSTiming : MonoBehaviour
{
    public Text adsLabel;
    public float duration;

    private float time;
    private GameManager gameManager;

    private void Start()
    {
        gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
    }

    private void OnEnable()
    {
        time = duration;
        StartCoroutine("ADSWork_Proc");
    }

    private void OnDisable()
    {
        StopCoroutine("ADSWork_Proc");
    }

    IEnumerator ADSWork_Proc()
    {
        //Отображаем начальное состояние
        adsLabel.text = "ADS (" + time.ToString() + ")";

        while (time > 0)
        {
            // WaitForSeconds uses scaled time, so the countdown halts while Time.timeScale is 0.
            yield return new WaitForSeconds(1);

            time--;

            //Обновляем время
            adsLabel.text = "ADS (" + time.ToString() + ")";
        }

        //Обновляем все до дефолтного состояния
        gameManager.SetupPlayer(true);
        gameManager.managers.foodGenerator.DestroyAll();
        gameManager.managers.foodGenerator.GenerateOnce();
    }
}
