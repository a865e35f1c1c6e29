/*
 * Main-menu actions for UI events. Credits and Back play opposite animations on each listed button
 * and on the credits panel, and show or hide the back button. Play loads the game scene and Exit
 * quits. Small and Large tween the button's scale.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuButton : MonoBehaviour
{
    public List<GameObject> buttonList = new List<GameObject>();
    public GameObject credits;
    public GameObject back;
    public void Back()
    {
        for (int x = 0; x < buttonList.Count; x++)
        {
            buttonList[x].GetComponent<Animator>().Play("ButtonRight");
        }
        credits.GetComponent<Animator>().Play("CreditsUp");

        back.SetActive(false);
    }

    public void Credits()
    {
        credits.GetComponent<Animator>().Play("Credits");
        for (int x = 0; x < buttonList.Count; x++)
        {
            buttonList[x].GetComponent<Animator>().Play("ButtonLeft");
        }
        back.SetActive(true);
    }

    public void Play()
    {
        SceneManager.LoadScene("Prinodex");
    }

    public void Exit()
    {
        Application.Quit();
    }
    public void Small()
    {
        // Both scale tweens last 0.17 seconds with OutBack, so the button overshoots briefly
        // before settling at 1 or 1.1.
        transform.DOScale(1f, .17f).SetEase(Ease.OutBack);
    }
    public void Large()
    {
        transform.DOScale(1.1f, .17f).SetEase(Ease.OutBack);
    }

}
