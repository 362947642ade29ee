/*
 * Plays the accident flipbook, setting each sprite in turn for 0.05 seconds and leaving the last
 * one shown. Calling Show again restarts it from the first sprite.
 */
using UnityEngine;
using System.Collections;

public class WheelLoaderObstacle : MonoBehaviour
{

    public SpriteRenderer accident;
    public Sprite[] sprites;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Show()
    {
        StopAllCoroutines();
        StartCoroutine(ShowRoutine());
    }

    public IEnumerator ShowRoutine()
    {
        for (int i = 0; i < sprites.Length; i++)
        {
            accident.sprite = sprites[i];
            yield return new WaitForSeconds(0.05f);
        }
    }

}
