/*
 * Deactivates any object that enters this 2D trigger, unless it is tagged Floor, Player, Dig or
 * terrain.
 */
using UnityEngine;

public class Location : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag != Tag.Floor && collision.tag != Tag.Player&&collision.tag!=Tag.Dig
            &&collision.tag!=Tag.terrain)
        {
            collision.gameObject.SetActive(false);
            
        }
    }
}
