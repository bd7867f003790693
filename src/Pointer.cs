/*
 * Moves a pointer back and forth across a bar, and its trigger takes the assistance level from the
 * name of the zone it touches. StartDig freezes the pointer, and StartPepoleMove adds that level's
 * bonus to DigData's meter and sets the move state. It then runs a coroutine that slides two
 * figures together while a background fades, and finally starts Player's game and hides the start
 * UI. OverPepole and AssisImageStart put the figures, images and alphas back for another round.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Pointer : MonoSingleton<Pointer>
{

    public float wight;
    private int isRight = 1;
    public Image BG2;

    public float speed;
    public int gradeNumber;
    private string grade;
    public bool isSpeed = true;
    public GameObject pepole1;
    public GameObject pepole2;

    public GameObject lvBut;

    public Image gradeDesImg;
    public Sprite[] spriteAssistances;
    private int assistance;

    public int Assistance
    {
        get { return assistance; }
        set { assistance = value; }
    }

    public GameObject assisImage;

    public Image[] PointerGar;

    void Update()
    {

        if (!isSpeed)
        {
            return;
        }
        // Vector3.left is -x, so with isRight at 1 the pointer moves right by speed each frame.
        // The sign flips at either edge, ±wight/2.
        transform.localPosition -= isRight * Vector3.left * speed;
        if (transform.localPosition.x >= wight / 2)
        {
            isRight *= -1;
        }
        if (transform.localPosition.x <= -wight / 2)
        {
            isRight *= -1;
        }
    }

    public void AssisImageChange()
    {
        // Indexed by the level itself, and element 0 is the sprite that AssisImageStart restores.
        gradeDesImg.sprite = spriteAssistances[Assistance];
    }
    public void AssisImageStart()
    {
        gradeDesImg.sprite = spriteAssistances[0];
        foreach (Image item in PointerGar)
        {
            item.color = new Color(1, 1, 1, 1);
        }
        gradeDesImg.transform.localScale = Vector3.zero;
    }

    IEnumerator AssisBig()
    {
        float i = 0;
        // Grows the label to scale 4 at 0.2 per frame, holds it for 0.5 s, then fades PointerGar
        // by 0.02 alpha per frame.
        while (i < 4)
        {
            i += 0.2f;
            gradeDesImg.transform.localScale = Vector3.one * i;
            yield return null;
        }
        yield return new WaitForSeconds(0.5f);
        float o = 1;
        while (o > 0)
        {
            o -= 0.02f;
            foreach (Image item in PointerGar)
            {
                item.color = new Color(1, 1, 1, o);
            }
            yield return null;
        }
    }

    public void StartDig()
    {
        // Ignores presses while a game is running or after the pointer has already stopped.
        // Clearing isSpeed also halts Update's movement.
        if (MonoSingleton<Player>.Instance.isGame)
        {
            return;
        }
        if (!isSpeed)
        {
            return;
        }
        isSpeed = false;
        StartPepoleMove();
    }
    public void StartPepoleMove()
    {
        AssisImageChange();
        lvBut.SetActive(false);
        // Levels are 1-based here, so level 5 reads index 4 and adds 15.
        MonoSingleton<DigData>.Instance.Percentage = MonoSingleton<DigData>.Instance.assistancePrcentage[Assistance-1];
        if (MonoSingleton<Sound>.Instance.isSet)
        {
            MonoSingleton<Sound>.Instance.OclickSet();
        }
        MonoSingleton<DigData>.Instance.pepoleState = PepoleState.move;
        StartCoroutine(StartPepole());
    }

    public void OverPepole()
    {
        AssisImageStart();
        pepole1.SetActive(true);
        pepole2.SetActive(true);
        lvBut.SetActive(true);
        pepole1.transform.localPosition += Vector3.right * 200;
        pepole2.transform.localPosition -= Vector3.right * 200;
    }

    private IEnumerator StartPepole()
    {
        yield return new WaitForSeconds(.5f);
        StartCoroutine(AssisBig());
        // Each frame closes the gap by 4 units, so a 400-unit gap takes 100 frames, the same time
        // BG2 takes to fade from full alpha at 0.01 per frame. The colour is then set exactly to
        // clear.
        while (pepole1.transform.localPosition.x > pepole2.transform.localPosition.x)
        {
            pepole1.transform.localPosition -= Vector3.right * 2;
            pepole2.transform.localPosition += Vector3.right * 2;
            BG2.color -= new Color(0, 0, 0, 0.01f);
            yield return null;
        }
        BG2.color = new Color(1,1,1,0);
        MonoSingleton<Player>.Instance.StartGame();
        pepole1.gameObject.SetActive(false);
        pepole2.gameObject.SetActive(false);
        MonoSingleton<DigData>.Instance.startUI.SetActive(false);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == Tag.Assistance)
        {
            // Zone objects must be named with an integer. Speed is the level plus 5, so zone 3
            // moves 8 units per frame.
            Assistance = int.Parse(collision.name);
            speed = Assistance*1+5;
        }
    }

 
}
