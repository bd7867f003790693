/*
 * A pooled mineral with an ID and a price. Disabling it turns its Image back on, undoing Magnet's
 * hiding.
 */
using UnityEngine;
using UnityEngine.UI;

public class Masonry : ReusableObject
{
    public int ID;
    public int BuyPrice;
    public override void OnSpawn()
    {
    }

    public override void OnUnSpawn()
    {
    }

    private void OnDisable()
    {
        GetComponent<Image>().enabled = true;
    }
}
