/*
 * Drives a weighted prize wheel: one prefab slot per Data entry is arranged around this object,
 * and a click picks a slot by weight and spins the wheel to it. Init builds and rotates the slots,
 * fills their image and text and sums the weights; OnClickLuckdraw resets the rotation, hides the
 * button and calls GetCheckedInt, which picks the index and starts the rotate coroutine that shows
 * the button again when it stops.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class Data
{
    public Sprite sprite;
    public string Explain;
    /// <summary>
    /// Relative weight, not a percent: weights 1, 3 and 1 give the middle slot 3 chances in 5.
    /// </summary>
    public int probability = 1;
}

public class Turntable : MonoBehaviour
{
    public GameObject prefab;
    public List<Data> datas;
    public Button but;
    List<GameObject> gameObjects;
    int Allprobability;
    float[] probabilityFloat;

    // Start is called before the first frame update
    void Start()
    {
        Init();
    }

    void Init()
    {
        gameObjects = new List<GameObject>();
        for (int i = 0; i < datas.Count; i++)
        {
            GameObject go = Instantiate(prefab);
            go.transform.parent = this.transform;
            go.transform.localPosition = Vector3.zero;
            gameObjects.Add(go);
        }
        if (datas.Count%2==0)
        {
            for (int i = 0; i < datas.Count; i++)
            {
                // Each slot turns back by 360 / count per index using integer division; an even
                // count adds half a slice, so 4 slots sit at -45, -135, -225 and -315 degrees.
                gameObjects[i].transform.eulerAngles -= new Vector3(0,0, 360/datas.Count)* i + new Vector3(0, 0, 180 / datas.Count);
            }
        }
        else
        {
            for (int i = 0; i < datas.Count; i++)
            {
                gameObjects[i].transform.eulerAngles -= new Vector3(0,0, 360/datas.Count)* i ;
            }
        }
       
        for (int i = 0; i < datas.Count; i++)
        {
            if (datas[i].sprite != null)
            {
                gameObjects[i].GetComponentInChildren<Image>().sprite = datas[i].sprite;
            }
            if (datas[i].Explain != null)
            {
                gameObjects[i].GetComponentInChildren<Text>().text = datas[i].Explain;
            }
        }
        for (int i = 0; i < datas.Count; i++)
        {
            Allprobability += datas[i].probability;
        }
        probabilityFloat = new float[datas.Count];
        for (int i = 0; i < datas.Count; i++)
        {
            // Normalised shares of the total; GetCheckedInt draws from the integer weights
            // directly.
            probabilityFloat[i] = (float)datas[i].probability / (float)Allprobability;
        }
    }
    int GetCheckedInt()
    {
        // The top of the range is excluded, so with weights 1, 3, 1 random is 0 to 4: 0 picks slot
        // 0, 1 to 3 pick slot 1, 4 picks slot 2.
        int random = Random.Range(0, Allprobability);
        int _Scope = 0;
        for (int i = 0; i < datas.Count; i++)
        {
            _Scope = _Scope + datas[i].probability;
            if (_Scope > random)
            {
                StartCoroutine(rotate(i));
                return i;
            }         
        }
        return 0;
    }
    IEnumerator rotate(int i)
    {
        float speed = 0;
        int cycleInt = 5;
        float Degrees = 0;
        while (true)
        {
            // Speeds up by 0.2 degrees per frame to about 15 until two thirds of the target, then
            // slows by 0.2 to a floor near 2; for 4 slots and index 2 the target is 1800 + 180 =
            // 1980, so slowing starts past 1320.
            if (Degrees > (cycleInt * 360 + i*360/(datas.Count))/ 3 * 2)
            {
                if (speed > 2)
                {
                    speed -= 0.2f;
                }
            }
            else
            {
                if (speed <= 15)
                {
                    speed += 0.2f;
                }                
            }
            Degrees += speed;
            this.transform.eulerAngles = new Vector3(0, 0, Degrees);

            if (Degrees > cycleInt * 360 + i * 360 / (datas.Count) )
            {
                break;

            }
            yield return null;
        }
        // Snaps to the exact target, since the last step usually passes it, then shows the button
        // again.
        this.transform.eulerAngles = new Vector3(0, 0, cycleInt * 360 + i * 360 / (datas.Count) );
        but.gameObject.SetActive(true);
        
    }

    public void OnClickLuckdraw()
    {
        this.transform.eulerAngles = Vector3.zero;
        but.gameObject.SetActive(false);
        int kj = GetCheckedInt();
        Debug.Log(kj);
    }


    // Update is called once per frame
    void Update()
    {
   
    }
}
