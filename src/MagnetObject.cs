/*
 * On unspawn, it undoes what Player.DigMagnet switched: it re-enables the image, the collider and
 * the second child's image, and hides the first child.
 */
using UnityEngine;

public class MagnetObject : ReusableObject
{

    public override void OnSpawn()
    {

    }

    public override void OnUnSpawn()
    {
        GetComponent<UnityEngine.UI.Image>().enabled = true;
        GetComponent<Collider2D>().enabled = true;
        transform.GetChild(0).gameObject.SetActive(false);
        transform.GetChild(1).GetComponent<UnityEngine.UI.Image>().enabled = true;

    }
}
