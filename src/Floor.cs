/*
 * Attaches two public integers, x and y, to a floor object.
 */
using UnityEngine;

public class Floor : MonoBehaviour
{
   public int x,y;
}
