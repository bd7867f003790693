/*
 * When a collider tagged Masonry enters, hides its Image and pulls it toward the player each frame
 * by 5 × deltaTime of the remaining gap, until that object is deactivated.
 */
using System.Collections;
using UnityEngine;

public class Magnet : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Masonry")
        {
            collision.GetComponent<UnityEngine.UI.Image>().enabled = false;
            StartCoroutine(MagnetMasonry(collision, MonoSingleton<Player>.Instance.transform));
        }
    }

    private IEnumerator MagnetMasonry(Collider2D collision, Transform player)
    {
        while (collision.gameObject.activeSelf)
        {
            collision.transform.position = Vector3.Lerp(collision.transform.position, player.position, 5 * Time.deltaTime);
            yield return 0;
        }
    }
    private void OnDisable()
    {
    }
}
