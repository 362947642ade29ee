/*
 * Drains a fill image over a set time, then tells LaborerGameManager whether a plan phase or a
 * level ended, chosen by the OnCompleted value passed in.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public enum OnCompleted {
    plan,
    level
}

public class Timer : MonoBehaviour {
    public Image fillImage;
    public LaborerGameManager laborerGameManager;

    public float time;
    public float timeAmount = 3f;

    void Start() {

    }

    void Update() {

    }

    public void StartTimer(float value, OnCompleted current) {
        timeAmount = value;
        time = timeAmount;
        fillImage.fillAmount = 1;
        StartCoroutine(StartCountdown(current));
    }

    public IEnumerator StartCountdown(OnCompleted current) {
        // The bar stays full for one second before draining, so with a value of 3 the callback
        // fires about 4 s after StartTimer.
        yield return new WaitForSeconds(1f);
        this.time = timeAmount;
        while (this.time > 0) {
            this.time -= Time.deltaTime;
            // The fill falls each frame in proportion to time left, e.g. 1.5 of 3 seconds gives
            // 0.5.
            fillImage.fillAmount = (this.time / timeAmount);
            yield return null;
        }
        if (current == OnCompleted.plan) {
            laborerGameManager.OnPlanFinished();
        } else if (current == OnCompleted.level) {
            laborerGameManager.OnLevelFinished();
        }
    }

}
