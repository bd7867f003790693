using UnityEngine;

/// <summary>
/// Holds the English and Chinese object sets. Start and Update do nothing with them.
/// </summary>
public class Language : MonoBehaviour
{
    public GameObject[] EnglishGames;
    public GameObject[] ChineseGames;

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
