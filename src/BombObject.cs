/*
 * A pooled object that, once Bomb is called, hides its image and grows every frame until it hands
 * itself back to the pool. While in that state it deactivates floor objects it touches, and it
 * passes every trigger contact to the Player singleton.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BombObject : ReusableObject
{
   
    /// <summary>
    /// Makes Bomb start the growth only once per spawn; OnSpawn clears it.
    /// </summary>
    bool IsBomb;
    float i=1;   
    public override void OnSpawn()
    {
        IsBomb = false;
        GetComponent<UnityEngine.UI.Image>().enabled = true;
        transform.localScale =  Vector3.one;
        i = 1;
    }

    public override void OnUnSpawn()
    {
     

    }

    public void Bomb()
    {

        if (IsBomb)
        {
            return;
        }
        GetComponent<UnityEngine.UI.Image>().enabled = false;
        IsBomb = true;
        StartCoroutine(StartBomb());
    }

    IEnumerator StartBomb()
    {
        while (IsBomb)
        {
            // Scale starts at 1 and gains 0.2 per frame. It is 2.4 after seven frames and 2.6
            // after eight, the first value at or above 2.5.
            i += 0.2f;
            transform.localScale = Vector3.one * i;
            if (i>=2.5)
            {
                MonoSingleton<ObjectPool>.Instance.Unspawn(gameObject);
               
            }
            yield return null;
        }
    }
    private void OnTriggerEnter2D(Collider2D con)
    {
        if (con.tag == "Floor"&&IsBomb)
        {
            con.gameObject.SetActive(false);
        }
        MonoSingleton<Player>.Instance.PlayerTrigger(con);
    }
}
